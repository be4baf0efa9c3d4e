using UnityEngine;
using UnityTest;

// Generic button object: sends an "Activate" message to the target when something enters it.
public class Button : Script {
	public GameObject thingToActivate;
	public Script someRandomScript;

	/// <summary>
	/// Fires for any collider. RequireReceiver logs an error if the target has no Activate.
	/// </summary>
	void OnTriggerEnter (Collider c) {
		thingToActivate.SendMessage("Activate", null, SendMessageOptions.RequireReceiver);
	}
}
