/*
 * Moves a platform back and forth between two positions on a repeating cycle.
 */
using UnityEngine;

public class MovePortal : MovingPlatform
{
	public Vector3 startPos, endPos;
	public float freq;
	float startTime;
	// Use this for initialization
	public void Start ()
	{
		Debug.Log("starting platform");
		InitPlatform();
		startTime = Time.time;
	}
	
	public void FixedUpdate ()
	{
		// For example, with freq = 2 the PingPong parameter reaches 1 after 2 s and returns to 0
		// at 4 s.
		MoveTo(Vector3x.Berp(startPos, endPos, Mathf.PingPong((Time.fixedTime-startTime)/freq, 1)));
	}
}
