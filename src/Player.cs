/*
 * Holds the single player and remembers its spawn point. On death it moves the player back to the
 * game manager's current waypoint, or else to that spawn point, and resets the camera orbit and
 * velocity.
 */
using UnityEngine;


public class Player : SingletonScript<Player>
{
	Vector3 startPosition;

	void Start ()
	{
		startPosition = transform.position;
	}
	
	void Update ()
	{
		Debug.DrawLine(transform.position, transform.position + transform.forward * 3);
	}
	
	public void Death ()
	{
		Component waypoint = SingletonScript<GameManager>.i.currentWaypoint;
		if (waypoint) {
			GameObject wpGo = waypoint.gameObject;
			transform.position = wpGo.transform.position;
			FindObjectOfType<SmoothMouseOrbit>().resetRotation(wpGo.transform.rotation);
		} else {
			transform.position = startPosition;
			FindObjectOfType<SmoothMouseOrbit>().resetRotation();
		}
		// Zeroing velocity stops motion from before death carrying over after the respawn.
		gameObject.rigidbody.velocity = Vector3.zero;
	}
	
	public static bool IsPlayer(GameObject go)
	{
		return go == SingletonScript<Player>.i.gameObject;
	}
}
