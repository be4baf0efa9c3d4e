/*
 * Destroys its own object when any collider enters its trigger.
 */
using UnityEngine;

public class Pickup : Script {
	public void OnTriggerEnter(Collider c) {
		Destroy(gameObject);
	}
}
