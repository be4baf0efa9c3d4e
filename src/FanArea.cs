/*
 * Adds this area's wind vector to an entering PlayerController's wind and subtracts it on exit, so
 * overlapping fans sum their winds.
 */
using UnityEngine;
using UnityTest;

public class FanArea : Script {
	public Vector3 wind;
	
	PlayerController GetPlayerController(Collider collider) {
		return GetComponentFrom<PlayerController>(collider.gameObject);
	}
	
	public void OnTriggerEnter(Collider collider) {
		PlayerController pc = GetPlayerController(collider);
		// Colliders without a PlayerController are ignored.
		if (pc) {
			pc.wind += wind;
		}
	}

	public void OnTriggerExit(Collider collider) {
		PlayerController pc = GetPlayerController(collider);
		if (pc) {
			pc.wind -= wind;
		}
	}
}
