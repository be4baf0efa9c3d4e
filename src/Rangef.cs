using System;

using UnityEngine;

[Serializable]
public class Rangef
{
    public float min;
    public float max;

    public Rangef(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    /// <summary>
    /// Every read rolls a new value between min and max.
    /// </summary>
    public float random
    {
        get
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}
