/*
 * Sends the player a Death message when it enters this trigger; any other entering object is
 * destroyed.
 */
using UnityEngine;
using UnityTest;

public class DeathTrigger : Script {
	void OnTriggerEnter (Collider c) {
		if (Player.IsPlayer(c.gameObject)) {
			SingletonScript<Player>.i.gameObject.SendMessage("Death", null, SendMessageOptions.RequireReceiver);
		} else {
			Destroy(c.gameObject);
		}
	}
}
