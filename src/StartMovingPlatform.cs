/*
 * When anything is teleported, this enables the target MovePortal, letting its updates run.
 */
using UnityEngine;


public class StartMovingPlatform : Script
{
	public MovePortal target;

	public void Teleported (GameObject obj)
	{
		target.enabled = true;
	}
}
