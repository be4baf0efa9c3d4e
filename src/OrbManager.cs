/*
 * Singleton that sums the orb values passed to Pickup and draws the total as a top-left label.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class OrbManager : SingletonScript<OrbManager> {
	int orbCount = 0;

	public void Pickup(GameObject go, int orbValue) {
		orbCount += orbValue;
	}

	public void OnGUI() {
		GUI.Label(new Rect(10, 10, 100, 20), "Orbs: " + orbCount);
	}
}
