using UnityEngine;
using UnityTest;

// Platform driven through its rigidbody: MoveTo sets the velocity needed to reach
// a position within one physics step.
public class MovingPlatform : Script {
	
	public void InitPlatform() {
		gameObject.AddComponent(typeof(Rigidbody));
		// Infinite mass and inertia keep collisions from pushing or spinning the platform.
		rigidbody.inertiaTensor = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
		rigidbody.mass = float.PositiveInfinity;
		rigidbody.useGravity = false;
	}
	
	public void MoveTo(Vector3 pos) {
		// For example, 0.1 units away with a 0.02 step gives 5 units/s.
		rigidbody.velocity = (pos - rigidbody.position) / Time.fixedDeltaTime;
	}
}
