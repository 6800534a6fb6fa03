/*
 * Tracks objects inside this trigger and forwards each enter and exit to every Ability in
 * itemCheckers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour {

	public List<GameObject> collidedObjects;
	public List<Ability> itemCheckers;

	void OnTriggerEnter(Collider col){
		// The Contains check lists each object once, so a single exit's Remove clears it.
		if(!collidedObjects.Contains(col.gameObject)){
			collidedObjects.Add(col.gameObject);
		}

		for(int a=0;a<itemCheckers.Count;a++){
			itemCheckers[a].CheckItem(col.gameObject);
		}
	}

	void OnTriggerExit(Collider col){
		collidedObjects.Remove(col.gameObject);

		for(int a=0;a<itemCheckers.Count;a++){
			itemCheckers[a].UncheckItem(col.gameObject);
		}
	}
}
