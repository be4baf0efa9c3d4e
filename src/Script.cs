using UnityEngine;

// The base of the game's scripts: component look-ups and prefab spawning they share.
public class Script : MonoBehaviour {
	/// <summary>
	/// That object's component of type T, or null.
	/// </summary>
	public static T GetComponentFrom<T>(GameObject go) where T : Component {
		return go.GetComponent<T>();
	}

	/// <summary>
	/// The hit collider's object's component of type T, or null when nothing was hit.
	/// </summary>
	public static T GetHitComponent<T>(RaycastHit hit) where T : Component {
		return hit.collider ? GetComponentFrom<T>(hit.collider.gameObject) : null;
	}

	/// <summary>
	/// The scene object named as the prefab, else a new instance of it under that name, so the
	/// next call finds it.
	/// </summary>
	public static GameObject InstantiateIfNotPresent(GameObject prefab) {
		GameObject present = GameObject.Find(prefab.name);
		if (present) {
			return present;
		}
		GameObject obj = (GameObject) Instantiate(prefab);
		obj.name = prefab.name;
		return obj;
	}
}
