/*
 * Picks one clip at random and plays it at the main camera with the set volume.
 */
using System;

using UnityEngine;

[Serializable]
public class AudioCrumbSack
{
    public AudioClip[] clips;
    public float volume = 1;

    public void Play()
    {
        if (volume > 0 && clips != null && clips.Length > 0 && SoundFX.on)
        {
            // Integer Range excludes its upper bound, so the index stays within the array.
            AudioClip clip = clips[UnityEngine.Random.Range(0, clips.Length)];
            AudioSourcex.PlayClipAtTransform(clip, Camera.main.transform, volume);
        }
    }
}
