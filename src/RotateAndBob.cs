using System;
using UnityEngine;
using Random = UnityEngine.Random;

// for the little orbs that fly around the player:
public class RotateAndBob : MonoBehaviour {
	public Vector3 rotation = Vector3.up;
	Vector3 initialPosition;
	public Vector3 bobVector = Vector3.up;
	public float bobFrequency = 0.5f;
	float lastTime;

	void Start() {
		// random-ize the starting rotation so the orbs don't all face the same way:
		transform.Rotate(Random.value * 360 * bobVector.normalized);
		initialPosition = transform.position;
	}
	
	void Update () {
		// Skipped while physics drives the object.
		if (rigidbody != null && !rigidbody.isKinematic) {
			return;
		}
		
		// Uses real time, so spin and bob ignore Time.timeScale. lastTime starts at 0, so the
		// first frame rotates by the whole time since startup.
		float now = Time.realtimeSinceStartup;
		transform.Rotate(rotation * (now - lastTime));
		
		// Offset ranges from -0.5 to 1.5 times bobVector around the start position.
		transform.position = initialPosition + Mathf.Sin(Time.realtimeSinceStartup/bobFrequency) * bobVector
			+ bobVector * 0.5f;
		lastTime = now;
	}
}
