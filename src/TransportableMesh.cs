using UnityEngine;

/** The MeshFilters in this hierarchy will be duplicated to the other portal. The root transform
  * of this object will be the object that is transformed to the other portal. Mark objects as
  * static if the MeshFilters found wouldn't need to be changed during gameplay (name changes are
  * fine). This makes the game go a bit faster. MeshFilters that are *imported directly* as part of
  * the scene (i.e., artist modification to imported .blend/.max/etc file) will not be duplicated
  * even if not static; the runtime mesh copying destroys normals and UVs. Also, animated meshes
  * need to be explicitly sent a message per animation frame (since Unity bakes out animation
  * into the meshes). */
public class TransportableMesh : Script {
	/// <summary>
	/// This root is instantiated as the duplicate at the other portal, scaled by the carried
	/// object's scale times the relative scale.
	/// </summary>
	public GameObject meshParent;
}
