/*
 * Orb only the player can collect, and only once unpickupableTime seconds have passed since
 * spawning; collecting destroys it and credits orbValue.
 */
using UnityEngine;

public class OrbPickup : Pickup {
	float spawnTime;
	public int orbValue = 1;
	public float unpickupableTime = 2f;

	public void Start() {
		spawnTime = Time.time;
	}
	
	public void OnTriggerEnter(Collider c) {
		if (c.gameObject != SingletonScript<Player>.i.gameObject) {
			return;
		}

		// Example: with the default 2 s, an orb spawned at t=10 cannot be taken before t=12.
		if (Time.time - spawnTime < unpickupableTime) {
			return;
		}
		base.OnTriggerEnter(c);
		SingletonScript<OrbManager>.i.Pickup(gameObject, orbValue);
	}
	
	public void OnCollisionEnter(Collision col) {
		// Solid collisions take the same path as trigger entry.
		OnTriggerEnter(col.collider);
	}
}
