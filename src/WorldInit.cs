/*
 * Spawns the configured prefabs on scene load, then destroys its own object in Start, which
 * triggers an optional lightmap restore. The static list outlives scene loads and records the
 * persistent prefab assets themselves, so a later WorldInit skips any that were already spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldInit : MonoBehaviour {

	public static List<GameObject> instantiatedObjects;

	public bool restoreLightmaps;

	public GameObject[] prefabs;
	public GameObject[] dontDestroyOnLoadPrefabs;
	public GameObject[] randomSpawn;

	// Use this for initialization
	void Awake () {

		if (instantiatedObjects == null) {
			instantiatedObjects = new List<GameObject>();
		}

		for (int i = 0; i < dontDestroyOnLoadPrefabs.Length; i++) {
			if(!instantiatedObjects.Contains(dontDestroyOnLoadPrefabs[i])) {
				GameObject go = GameObject.Instantiate (dontDestroyOnLoadPrefabs [i]);
				DontDestroyOnLoad (go);
				// The asset is recorded, not the clone, because the check above compares against
				// the assets.
				instantiatedObjects.Add (dontDestroyOnLoadPrefabs [i]);
			}
		}

		for (int i = 0; i < prefabs.Length; i++) {
			if(prefabs[i] != null) {
				GameObject.Instantiate (prefabs [i]);
			}
		}

		if (randomSpawn != null && randomSpawn.Length > 0) {
			// Only one entry of randomSpawn is spawned, chosen by RandomItem.
			GameObject prefab = randomSpawn.RandomItem ();
			if (prefab != null) {
				GameObject.Instantiate (prefab);
			}
		}
	}

	bool Contains(int[] array, int number) {

		for (int i = 0; i < array.Length; i++) {
			if( array[i] == number )
				return true;
		}
		return false;
	}


	void Start () {
		// Removing the object here makes OnDestroy, and with it the lightmap restore, run right
		// after setup.
		Destroy (gameObject);
	}

	void Update () { }

	void OnDestroy () {

		if (restoreLightmaps) {
			LightmapParams.RestoreAll (false, false);
		}

	}
}
