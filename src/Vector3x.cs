using UnityEngine;

public static class Vector3x {
	/// <summary>
	/// A springy ease from start (t = 0) to end (t = 1), t clamped: it overshoots end and settles
	/// back in between.
	/// </summary>
	public static Vector3 Berp(Vector3 start, Vector3 end, float t) {
		t = Mathf.Clamp01(t);
		float f = 1 - (1 - t) * (1 - t) * Mathf.Cos(2.5f * Mathf.PI * t);
		return start + (end - start) * f;
	}
}
