using UnityEngine;

public static class AudioSourcex {
	/// <summary>
	/// Plays the clip through an AudioSource on a new object placed at the transform and under it,
	/// which goes once the clip has played.
	/// </summary>
	public static void PlayClipAtTransform(AudioClip clip, Transform transform, float volume) {
		GameObject go = new GameObject("One shot audio");
		go.transform.position = transform.position;
		go.transform.parent = transform;
		AudioSource source = (AudioSource) go.AddComponent(typeof(AudioSource));
		source.clip = clip;
		source.volume = volume;
		source.Play();
		Object.Destroy(go, clip.length);
	}

	public static void PlayCrumbAtTransform(AudioCrumb crumb, Transform transform) {
		PlayClipAtTransform(crumb.clip, transform, crumb.volume);
	}
}
