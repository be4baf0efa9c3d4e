/*
 * Singleton that keeps the waypoint most recently passed to EnteredWaypoint; Start does nothing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Resources = UnityEngine.Resources;

// Tracks the game state.

public class GameManager : SingletonScript<GameManager> {
	public Waypoint currentWaypoint;
	
	public void Start() {
	}
	
	public void EnteredWaypoint(Waypoint waypoint) {
		currentWaypoint = waypoint;
	}
}
