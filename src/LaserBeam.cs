/*
 * Each frame, this rebuilds a visible laser beam out of line segments. It destroys the old
 * segments and traces up to 100 units forward, passing through portals. The final hit then drives
 * enter and exit calls on laser switches. The spawned segments and the last switch hit persist
 * between frames so they can be cleared and compared.
 */
using System.Collections.Generic;
using UnityEngine;


public class LaserBeam : Script
{
	public LayerMask layerMask;
	public GameObject linePrefab;
	
	public float gap = 0.01f;
	
	List<GameObject> lineList = new List<GameObject>();
	LaserSwitch lastSwitch;
	
	void AddLine (Vector3 start, Vector3 end)
	{
		GameObject obj = (GameObject) Instantiate(linePrefab);
		lineList.Add(obj);
		
		LineRenderer line = GetComponentFrom<LineRenderer>(obj);
		line.SetPosition(0, start);
		line.SetPosition(1, end);
	}
	
	RaycastHit PortalRaycast (Vector3 start, Vector3 end)
	{
		Vector3 direction = end-start;
		float distance = direction.magnitude;
		
		RaycastHit hit;
		Physics.Raycast(start, direction, out hit, distance, layerMask);
		
		Collider c = hit.collider;
		if (c) {
			if (c.tag == "Portal") {
				Portal p = GetComponentFrom<Portal>(c.gameObject);	// Assume the exit portal has one
				p.alpha = 0.8f;
				p.exit.alpha = 0.8f;
				AddLine(start, hit.point);
				// The trace restarts on the exit side, nudged gap units past the hit along the
				// beam. The end point is mapped too, so the remaining length carries over.
				return PortalRaycast(p.ConvertPoint(hit.point + direction.normalized * gap), p.ConvertPoint(end));
			} else {
				AddLine(start, hit.point);
				return hit;
			}
		} else {
			AddLine(start, end);
		}
		// With no hit, the returned hit has a null collider, so GetHitTag gives null.
		return hit;
	}
	
	public static string GetHitTag(RaycastHit hit)
	{
		return hit.collider ? hit.collider.gameObject.tag : null;
	}

	public void Update ()
	{
		// Destroy beam visual
		foreach (GameObject obj in lineList) {
			Destroy(obj);
		}
		lineList.Clear();
		
		// Trace the beam and generate new visual beam
		RaycastHit hit = PortalRaycast(transform.position, transform.position + transform.forward * 100);
		
		// Handle switches
		LaserSwitch hitSwitch = GetHitComponent<LaserSwitch>(hit);
		
		// Enter and exit fire only when the hit switch changes, so a beam resting on one switch
		// triggers it once.
		if (hitSwitch != lastSwitch) {
			if (lastSwitch) {
				lastSwitch.OnBeamExit();
			}
			if (hitSwitch) {
				hitSwitch.OnBeamEnter();
			}
			lastSwitch = hitSwitch;
		}
	}
}
