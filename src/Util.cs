using System;
using UnityEngine;

public static class Util {
	/// <summary>
	/// Logs the message as an error and throws, so the game goes no further.
	/// </summary>
	public static void FatalError(string message) {
		Debug.LogError(message);
		throw new InvalidOperationException(message);
	}

	/// <summary>
	/// v less its part along normal.
	/// </summary>
	public static Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal) {
		Vector3 n = normal.normalized;
		return v - Vector3.Dot(v, n) * n;
	}
}
