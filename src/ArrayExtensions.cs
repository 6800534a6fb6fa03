/*
 * Random-selection helpers for arrays, plus a lookup of a transform's children. Both RandomArray
 * overloads draw through RandomItem and use Contains to reject items already picked.
 */
using UnityEngine;

public static class ArrayExtensions {

	public static T RandomItem <T> (this T[] array) {
		return array [Random.Range (0, array.Length)];
	}
	/// <summary>
	/// Draws count items. Repeats are rejected only when count is below the source length, so the
	/// retry loop always has unused items left: 3 of 5 gives distinct items, while 5 of 5 may
	/// repeat.
	/// </summary>
	public static T[] RandomArray<T> (this T[] array, int count) {
		T[] newArray = new T[count];

		for (int i = 0; i < count; i++) {
			if(count < array.Length) {
				T item = array.RandomItem ();

				while (newArray.Contains(item)) {
					item = array.RandomItem ();
				}

				newArray [i] = item;
			} else {
				newArray [i] = array.RandomItem ();
			}
		}

		return newArray;
	}
	/// <summary>
	/// Same as the overload above, except that canRepeat true skips the rejection even when count
	/// is small.
	/// </summary>
	public static T[] RandomArray<T> (this T[] array, int count, bool canRepeat) {
		T[] newArray = new T[count];

		for (int i = 0; i < count; i++) {
			if(count < array.Length) {
				T item = array.RandomItem ();

				if(canRepeat == false) {
					while (newArray.Contains(item)) {
						item = array.RandomItem ();
					}
				}

				newArray [i] = item;
			} else {
				newArray [i] = array.RandomItem ();
			}
		}

		return newArray;
	}
	/// <summary>
	/// Null slots are skipped, so a null obj is never found.
	/// </summary>
	public static bool Contains<T> (this T[] array, T obj) {
		for (int i = 0; i < array.Length; i++) {
			if (array [i] != null && array [i].Equals (obj)) {
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Child index 0 is left out, so a transform with five children yields four.
	/// </summary>
	public static Transform[] Childs (this Transform transform) {
		Transform[] childs = new Transform[transform.childCount - 1];
		for (int i = 1; i < transform.childCount; i++) {
			childs [i-1] = transform.GetChild (i);
		}
		return childs;
	}
}
