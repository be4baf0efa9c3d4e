/*
 * Tells GameManager this waypoint was entered when the singleton Player's object touches it.
 */
using UnityEngine;

public class Waypoint : Script
{
    void OnTriggerEnter(Collider c)
    {
        if(c.gameObject == SingletonScript<Player>.i.gameObject)
        {
            SingletonScript<GameManager>.i.EnteredWaypoint(this);
        }
    }
}
