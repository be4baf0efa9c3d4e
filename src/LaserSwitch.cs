/*
 * Relays beam enter and exit to every target as toggle-on or toggle-off, passing this switch's
 * toggleTag each time.
 */
using UnityEngine;


public class LaserSwitch : Script
{
	public ToggleableScript[] targets;
	public int toggleTag;

	public void OnBeamEnter ()
	{
		Debug.Log("Beam Enter");
		foreach (ToggleableScript target in targets) {
			target.OnToggleOn(toggleTag);
		}
	}
	
	public void OnBeamExit ()
	{
		Debug.Log("Beam Exit");
		foreach (ToggleableScript target in targets) {
			target.OnToggleOff(toggleTag);
		}
	}
}
