/*
 * Rigidbody character controller that, each physics step, classifies the player as grounded,
 * gliding or in freefall. It then applies gravity, followed by either ground movement or glide
 * steering, and finally copies the camera's rotation and handles jumps. Velocity is split into a
 * component along transform.up and a part in the plane perpendicular to it. Ground contact comes
 * from collision callbacks, wind from FanArea, and Teleported turns velocity and camera when a
 * portal moves the player.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[AddComponentMenu("Controls/Sidestepping Character Controller")]
public class PlayerController : Script {
	public SmoothMouseOrbit cameraController;

	public float moveSpeed = 7f;
	public float speedSmoothing = 0.2f;
	public float gravityAccel = 20;
	public float jumpAccel = 100;
	public float glidingDrag = 0.3f;
	public float horizontalGlidingDrag = 0.3f;
	public Vector3 wind;
	public float minGlideForward = 0.3f;
	public float maxGlideForward = 1.3f;
	public float glidingSlideScale = 0.5f;
	
	float jumpTimeout = 0.15f;		// if your button hits the ground in 150ms, jump
	/// <summary>
	/// Starting at negative infinity, no jump can fire before the first press.
	/// </summary>
	float lastJumpButtonTime = Mathf.NegativeInfinity;
	Vector3 moveDirection = new Vector3();
	float currentSpeed = 0f;
	/// <summary>
	/// Colliders currently giving ground contact; the player stays Grounded while any remain.
	/// </summary>
	ArrayList groundingObjects = new ArrayList();
	
	Rigidbody rb;
	
	void Start() {
		rb = GetComponent<Rigidbody>();
		// Infinite inertia stops physics from turning the body, so rotation comes only from
		// ApplyRotation.
		rb.inertiaTensor = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
		rb.useConeFriction = true;
	}
	
	public enum FallingState {
		Gliding,
		Grounded,
		Freefall
	};
	
	/// <summary>
	/// Starts as Gliding; the first FixedUpdate reclassifies it unless a collision has grounded it.
	/// </summary>
	public FallingState fallingState = FallingState.Gliding;
	
	public void OnCollisionEnter(Collision c) {
		foreach (ContactPoint cp in c.contacts) {
			// only upward-facing contacts that aren't pickups count as ground
			if (Vector3.Dot(cp.normal, transform.up) > 0.1f && c.collider.gameObject.tag != "Pickup") {
				fallingState = FallingState.Grounded;
				// A collider touching at several contacts is stored once.
				if (!groundingObjects.Contains(c.collider)) {
					groundingObjects.Add(c.collider);
				}
			}
		}
	}

	public void OnCollisionExit(Collision c) {
		if (groundingObjects.Contains(c.collider)) {
			groundingObjects.Remove(c.collider);
			// Leaving one ground collider keeps Grounded if others remain, otherwise switches to
			// Freefall.
			fallingState = groundingObjects.Count != 0 ? FallingState.Grounded : FallingState.Freefall;
		}
	}
	
	void FixedUpdate() {
		// Grounded is left only through OnCollisionExit. In the air, gliding needs Jump held and a
		// velocity along up more than 0.1 below the wind's; e.g. -3 with no wind glides.
		if (fallingState != FallingState.Grounded) {
			if (Vector3.Dot(rb.velocity - wind, transform.up) < -0.1f && Input.GetButton("Jump")) {
				if (fallingState != FallingState.Gliding) {
					// GlidingStarted is sent only on the transition into gliding.
					this.SendMessage("GlidingStarted", SendMessageOptions.DontRequireReceiver);
				}
				fallingState = FallingState.Gliding;
			} else {
				fallingState = FallingState.Freefall;
			}

		}
		// Gravity comes first, so the movement methods below see and keep or damp its effect on
		// the up component.
		ApplyGravity();
		if (fallingState == FallingState.Gliding) {
			ApplyGlidingMovement();
		} else {
			ApplyMovement();
		}
		
		ApplyRotation();
		ApplyJump();
	}

	void OnDrawGizmos() {
		if (fallingState == FallingState.Grounded) {
			Gizmos.DrawIcon(transform.position, "Down.psd");
		} else if (fallingState == FallingState.Gliding) {
			Gizmos.DrawIcon(transform.position, "flagIcon.psd");
		}
	}
	
	// the velocity along the plane of the current "downward" direction (transform.up)
	public float downward {
		get {
			return Vector3.Dot(rb.velocity, transform.up);
		}
	}
	
	/// <summary>
	/// Raw axes give unsmoothed input; horizontal maps to local x, vertical to local z.
	/// </summary>
	public Vector3 inputVector {
		get {
			// Arrow keys
			float v = Input.GetAxisRaw("Vertical");
			float h = Input.GetAxisRaw("Horizontal");
			
			return new Vector3(h, 0, v);
		}
	}
	
	// Move the player depending on the state
	public void ApplyMovement() {
		// Input is turned to world space by the player's rotation; its length is kept for the
		// speed below.
		Vector3 normIV = transform.TransformDirection(inputVector);
		
		Debug.DrawLine(transform.position, transform.position + normIV*3.0f, Color.blue);
		// The last nonzero direction is kept, so with no input the player coasts along it while
		// currentSpeed decays.
		if (normIV != Vector3.zero) {
			moveDirection = normIV;
		}
		moveDirection = Util.ProjectOntoPlane(moveDirection, transform.up);

		// Example: full diagonal input has length about 1.41, capped to 1, so the target is
		// moveSpeed, 7 by default.
		float targetSpeed = Mathf.Min(normIV.magnitude, 1.0f) * moveSpeed;
		// Closes speedSmoothing of the gap each step: from 0 toward 7 at 0.2 gives 1.4, then 2.52.
		currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, speedSmoothing);

		// Only the in-plane part is replaced; the up component, gravity included, is kept.
		rb.velocity = moveDirection * currentSpeed + downward * transform.up;
	}
	
	public void ApplyGlidingMovement() {
		Vector3 normIV = inputVector;
		// I do sideways at a handicap:
		normIV.x = normIV.x * glidingSlideScale;
		// remap z:-1 to 1 to say minGlideForward to maxGlideForward:
		normIV.z = Mathf.Lerp(minGlideForward, maxGlideForward, (normIV.z+1)/2);
		
		Vector3 horizontalVelocity = Util.ProjectOntoPlane(rb.velocity, transform.up);
		// Target in-plane velocity is the remapped input plus the wind's in-plane part; no forward
		// input maps z to 0.8 with the defaults.
		Vector3 idealVelocity = transform.TransformDirection(normIV) + Util.ProjectOntoPlane(wind, transform.up);
		// horizontalGlidingDrag is the fraction of the gap closed each step.
		Vector3 newHorizontalVelocity = Vector3.Lerp(horizontalVelocity, idealVelocity,
		                                             horizontalGlidingDrag);

		float currDownward = downward;
		float idealDownward = Vector3.Dot(wind, transform.up);
		// Along up, velocity is pulled toward the wind's up component; with no wind and 0.3, a
		// speed of -10 after gravity becomes -7.
		float newDownward = Mathf.Lerp (currDownward, idealDownward, glidingDrag);
	
		rb.velocity = newHorizontalVelocity + newDownward * transform.up;
	}
	
	/// <summary>
	/// Called by Portal.Teleport: velocity, stored move direction and camera are turned by the
	/// portal rotation, and camera distance is scaled by the size change.
	/// </summary>
	public void Teleported(PortalChange change) {
		SingletonScript<PortalManager>.i.PlayerTeleported();
		rb.velocity = change.rot * rb.velocity;
		moveDirection = change.rot * moveDirection;
		cameraController.TeleportRotation(change.rot);
		cameraController.distance *= change.scale;
	}
	
	public void ApplyRotation() {
		// The body's rotation is taken whole from the camera controller.
		transform.rotation = cameraController.inputRotation;
	}		
	
	public void ApplyGravity() {
		rb.velocity -= gravityAccel * transform.up;
	}
	
	/// <summary>
	/// Jump state from the previous step, used to spot the press edge.
	/// </summary>
	bool cachedJumpState = false;
	
	public void ApplyJump() {
		bool doJump = Input.GetButton("Jump");
		// Only a fresh press stamps the time, so holding Jump does not refresh it.
		if (doJump && !cachedJumpState) {
			lastJumpButtonTime = Time.time;
		}
		cachedJumpState = doJump;
		
		// must be grounded and now within jumpTimeout of the button press
		if (fallingState != FallingState.Grounded) {
			return;
		}
		// A press up to jumpTimeout before or while grounded jumps: pressed at 5.00, landing at
		// 5.10 jumps, at 5.20 does not.
		if (Time.time < lastJumpButtonTime + jumpTimeout) {
			rb.velocity += jumpAccel * transform.up;
			// Moving the stamp into the past makes one press give one jump.
			lastJumpButtonTime = -10;
			BroadcastMessage("DidJump", SendMessageOptions.DontRequireReceiver);
		}
	}
}
