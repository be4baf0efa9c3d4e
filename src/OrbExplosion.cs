/*
 * On any trigger entry, spawns count goodie prefabs at random offsets around itself, throws them
 * upward, then destroys itself through Pickup.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class OrbExplosion : Pickup {
	public GameObject goodiePrefab;
	public int count = 5;
	public float boomForce = 4;

	public void OnTriggerEnter(Collider c) {
		for (int i = 0; i < count; i++) {
			Vector3 vel = new Vector3(Random.Range(-boomForce, boomForce), Random.Range(-boomForce, boomForce),
			                          Random.Range(-boomForce, boomForce));

			GameObject go = Instantiate(goodiePrefab, transform.position + vel, transform.rotation) as GameObject;
			go.rigidbody.isKinematic = false;
			// The random offset is reused as the horizontal velocity, but vertical speed is fixed
			// at 7, so every goodie goes up.
			vel.y = 7f;
			go.rigidbody.velocity = vel;
		}
		base.OnTriggerEnter(c);
	}
}
