/*
 * Plays the clip at the main camera through AudioSourcex, skipped when volume is zero, clip
 * missing or sound off.
 */
using System;

using UnityEngine;

[Serializable]
public class AudioCrumb
{
    public AudioClip clip;
    public float volume = 1;

    public void Play()
    {
        if (volume > 0 && clip != null && SoundFX.on)
        {        
            AudioSourcex.PlayCrumbAtTransform(this, Camera.main.transform);
        }
    }
}
