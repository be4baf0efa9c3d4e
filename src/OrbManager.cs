using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Singleton that OrbPickup reports each collected orb to.
/// </summary>
public class OrbManager : SingletonScript<OrbManager> {
	public void Pickup(GameObject go, int orbValue) {

	}

	public void OnGUI() {

	}
}
