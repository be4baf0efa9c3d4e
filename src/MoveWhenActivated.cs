using UnityEngine;
using UnityTest;

// once it receives an "Activate" message, moves the object from its start position
// by endPosition over timeToLerp seconds

public class MoveWhenActivated : Script {
	/// <summary>
	/// An offset from the start position, not an absolute target.
	/// </summary>
	public Vector3 endPosition;
	Vector3 startPosition;
	bool moving = false;
	float currentTime = 0f;
	public float timeToLerp = 3f;

	void Start() {
		startPosition = transform.position;
	}
	
	void Activate() {
		moving = true;
	}

	void Update() {
		if (moving) {
			currentTime += Time.deltaTime;
			// Lerp clamps t at 1, so the object stops at start + endPosition after timeToLerp
			// seconds.
			transform.position = Vector3.Lerp(startPosition, startPosition+endPosition,
			                                  currentTime/timeToLerp);
		}
	}
}
