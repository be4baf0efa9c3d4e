/*
 * Abstract base requiring subclasses to handle toggling on and off with a tag.
 */
using UnityEngine;

public abstract class ToggleableScript : Script
{
    public abstract void OnToggleOn(int tag);
    public abstract void OnToggleOff(int tag);
}
