/*
 * Serializable color pair, black to white by default, whose random property blends the two ends at
 * a random fraction through Colorx.Slerp.
 */
using System;

using UnityEngine;

[Serializable]
public class Gradient
{
    public Color min;
    public Color max;

    public Gradient()
    {
        min = Color.black;
        max = Color.white;
    }

    public Gradient(Color min, Color max)
    {
        this.min = min;
        this.max = max;
    }

    public Color random
    {
        get 
        {
            return Colorx.Slerp(min, max, UnityEngine.Random.value);
        }
    }
}
