/*
 * Gives a creature a side number and finds its abilities among its components.
 */
using UnityEngine;

public class Animal : MonoBehaviour {

	public int side;

	public T GetAbility<T> () where T : Ability {
		return GetComponent<T> ();
	}
}
