using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the items in the animal's reach, as the player's trigger reports them.
/// </summary>
public class Ability : MonoBehaviour {

	public List<GameObject> items;

	public void CheckItem (GameObject item) {
		if (!items.Contains (item)) {
			items.Add (item);
		}
	}

	public void UncheckItem (GameObject item) {
		items.Remove (item);
	}
}
