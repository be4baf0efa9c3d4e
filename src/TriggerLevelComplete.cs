/*
 * Marks the puzzle complete in ProgressManager when the player enters this trigger.
 */
using UnityEngine;

public class TriggerLevelComplete : Script {

    public void OnTriggerEnter(Collider c)
    {
        if (Player.IsPlayer(c.gameObject))
        {
            SingletonScript<ProgressManager>.i.PuzzleCompleted();
        }
    }
}
