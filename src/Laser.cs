/*
 * Gives its object a rigidbody that can only spin about its vertical axis, and keeps that body
 * awake every physics step.
 */
using UnityEngine;


public class Laser : Script
{
	void InitBody ()
	{
		float mass = 10;
		
		float x = transform.localScale.x;
		float z = transform.localScale.z;
		float inertia = mass/12*(x*x + z*z);
		
		gameObject.AddComponent(typeof(Rigidbody));
		// Infinite X and Z inertia leave only yaw. Infinite mass keeps collisions from pushing it.
		rigidbody.inertiaTensor = new Vector3(Mathf.Infinity, inertia, Mathf.Infinity);
		rigidbody.mass = Mathf.Infinity;
		rigidbody.useGravity = false;
		rigidbody.angularDrag = 10;
	}
	
	public void	Start ()
	{
		InitBody();
	}
	
	public void FixedUpdate ()
	{
		rigidbody.WakeUp();
	}
}
