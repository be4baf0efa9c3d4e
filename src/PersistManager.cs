using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;

// manager that spawns other gameobjects if they're not present in the hierarchy

public class PersistManager : SingletonScript<PersistManager> {
	public GameObject[] requiredManagerPrefabs;
	
	/// <summary>
	/// Survives scene loads and parents each required manager under itself, so those managers
	/// persist too.
	/// </summary>
	public void Awake() {
		DontDestroyOnLoad(this);
		foreach (GameObject go in requiredManagerPrefabs) {
			GameObject obj = InstantiateIfNotPresent(go);
			obj.transform.parent = transform;
		}
	}
}
