/*
 * Portal that follows trackingSource horizontally while keeping its own height. After each
 * teleport, once delay seconds have passed, it clears its exit's exit, which Teleport had just
 * pointed back at this portal.
 */
using UnityEngine;
using System.Collections;

public class PitPortal : Portal {
	
	public Transform trackingSource;
	public float delay;
	
	public override void Update () {
		// track position:
		Vector3 pos = trackingSource.position;
		// Only x and z are copied from the source.
		pos.y = transform.position.y;
		transform.position = pos;
		
		base.Update();
	}
	
	protected override void Teleport (GameObject obj, Vector3 pos, Quaternion rot) {
		base.Teleport (obj, pos, rot);
		StartCoroutine (DisconnectAfterDelay ());
	}
	
	IEnumerator DisconnectAfterDelay () {
		yield return new WaitForSeconds(delay);
		exit.SetExit(null);
	}
}
