/*
 * Paired portals that each render the view through their exit into a texture on a quad and move
 * objects that cross their plane to the exit. A portal is live only with an exit set while
 * enabled; SetExit and OnEnable/OnDisable switch its collider and tag to match. Objects with
 * TransportableMesh that enter get a duplicate at the exit mirroring their pose until they pass
 * the plane, when Teleport moves them and hands the duplicate role to the exit. PortalManager
 * supplies fading, the main camera position and culling masks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rotation and relative scale sent with the Teleported message to the moved object.
/// </summary>
public struct PortalChange {
	public Quaternion rot;
	public float scale;
	public PortalChange(Quaternion rot, float scale) {
		this.rot = rot;
		this.scale = scale;
	}
}

public class Portal : ToggleableScript {
	public Material materialProto;
	public Camera camera;
	public Portal exit;
	/// <summary>
	/// Side in pixels of the square render texture.
	/// </summary>
	public int textureSize = 32;
	/// <summary>
	/// Used as the half-size of the exit in the portal camera's frustum and in relativeScale.
	/// </summary>
	public float scale = 3;

	protected PortalManager manager;
	RenderTexture tex;
	Material mat;
	float _alpha = 0;
	

	/// <summary>
	/// Update, rendering and the trigger setup all depend on this.
	/// </summary>
	public bool isTeleporting {
		get { return exit && enabled; }
	}
	
	public float alpha {
		get { return _alpha; }
		set {
			_alpha = value;
			// Setting alpha writes the material colour scaled by the manager's global alpha, so
			// mat and manager must already exist.
			mat.color = new Color(1, 1, 1, alpha * manager.globalAlpha);
		}
	}
	
	/// <summary>
	/// Maps each object overlapping this portal to its duplicate at the exit.
	/// </summary>
	protected Dictionary<GameObject, GameObject> spanningObjects = new Dictionary<GameObject, GameObject>();
	
	public bool hasSpanningObjects {
		// True if either end of the link holds an object.
		get { return exit && (spanningObjects.Count != 0 || exit.spanningObjects.Count != 0); }
	}

	void MakeGeometry() {
		Mesh mesh = new Mesh();
		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = mesh;

		// A quad from -1 to 1 in x and y, UVs on its corners, split into two triangles.
		mesh.vertices = new Vector3[] {new Vector3(-1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0)};
		mesh.uv = new Vector2[] {new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0)};
		mesh.triangles = new int[] {0, 1, 2, 0, 2, 3};
	}
	
	/// <summary>
	/// manager and mat are set before SetExit, whose alpha reset needs both.
	/// </summary>
	public virtual void Start () {
		manager = PortalManager.i;
		
		MakeGeometry();
		
		// setup the texture and the camera:
		tex = new RenderTexture(textureSize, textureSize, 16);
		tex.isPowerOfTwo = true;
		tex.useMipMap = true;
		tex.Create();
		
		// The portal camera draws into the texture rather than the screen.
		camera.targetTexture = tex;

		mat = new Material(materialProto);

		// set the portal's texture to the camera texture:
		mat.mainTexture = tex;
		this.GetComponent<MeshRenderer>().material = mat;
		
		// update portal configuration:
		SetExit(exit);
	}

	public override void OnToggleOn (int tag) {
		enabled= true;
	}

	public override void OnToggleOff (int tag) {
		enabled = false;
	}

	public virtual void OnEnable() {
		ResetState();
	}
	
	public virtual void OnDisable() {
		ResetState();
		// Alpha drops to 0 so the portal fades in again when re-enabled.
		alpha = 0.0f;
	}
	
	Quaternion oneEighty = Quaternion.Euler(0, 180, 0);
	
	public Quaternion exitRotation {
		// Turned 180 degrees about y so arriving objects face out of the exit.
		get { return transform.rotation * oneEighty; }
	}
	
	// scale(exit) / scale(entry)
	public float relativeScale {
		// Example: exit scale 6 over this portal's 3 gives 2, so objects double in size.
		get { return exit.scale / scale; }
	}
	
	// converts a point on one portal's rotational plane to
	// a point on the other's given their rotation in space and exit scale:
	public Vector3 ConvertPoint(Vector3 point) {
		// Example: a point 1 unit from this portal's centre with relativeScale 2 lands 2 units
		// from the exit's centre, turned into the exit's flipped frame.
		Vector3 relPoint = (point - transform.position) * relativeScale;
		return exit.exitRotation *
			Quaternion.Inverse(transform.rotation) *
			relPoint + exit.transform.position;
	}
	
	public Quaternion portalRotation {
		get { return exit.exitRotation * Quaternion.Inverse(transform.rotation); }
	}
	
	// converts a rotation of an object on this portal's plane to a rotation
	// on the other portal's plane given their orientation in space:
	public Quaternion ConvertRotation(Quaternion rotation) {
		return portalRotation * rotation;
	}
	
	public bool IsBehindPortal(Vector3 point) {
		return IsBehindPortal(point, 0);
	}
	
	public bool IsBehindPortal(Vector3 point, float epsilon) {
		Vector3 normal = transform.forward;
		// True when the point lies along transform.forward from the plane, or up to epsilon on the
		// other side.
		return Vector3.Dot(normal, point) -
			Vector3.Dot(normal, transform.position) > -epsilon;
	}
	
	protected virtual void Teleport (GameObject obj, Vector3 pos, Quaternion rot) {
		// Linking the exit back lets the object return through it.
		exit.SetExit(this);
		RemoveSpanningObject(obj);
		Transform exitTransform = exit.AddSpanningObject(obj).transform;
		Transform t = obj.transform;
		float scale = relativeScale;
		
		exitTransform.position = t.position;
		exitTransform.rotation = t.rotation;
		exitTransform.localScale *= scale;
		
		// Stepping 0.01 against the exit's forward keeps the object where the exit's
		// IsBehindPortal is false, so it is not sent straight back.
		t.position = pos - exit.transform.forward * 0.01f;
		t.rotation = rot * t.rotation;
		t.localScale *= scale;
		
		// The object hears the rotation and scale; this portal's own listeners hear which object
		// moved.
		obj.SendMessage("Teleported", new PortalChange(rot, scale), SendMessageOptions.DontRequireReceiver);
		SendMessage("Teleported", obj, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Update () {
		if (!isTeleporting) {
			return;
		}
		
		// Fades toward 1 each frame while live.
		alpha = manager.FadeAlpha(alpha);
		if (hasSpanningObjects) {
			// Capped at 0.8 while anything spans either end.
			alpha = Mathf.Min(alpha, 0.8f);
		}
		
		// Iterates over a copy because Teleport removes entries.
		foreach (KeyValuePair<GameObject, GameObject> pair in new Dictionary<GameObject, GameObject>(spanningObjects)) {
			Transform obj = pair.Key.transform;
			if (IsBehindPortal(obj.position)) {
				Teleport (pair.Key, ConvertPoint(obj.position), portalRotation);
			} else {
				Transform dup = pair.Value.transform;
				dup.position = ConvertPoint(obj.position);
				dup.rotation = ConvertRotation(obj.rotation);
			}
		}
	}
	
	public void OnWillRenderObject() {
		if (!isTeleporting) {
			return;
		}
		
		PortalManager manager = PortalManager.i;
		Vector3 cameraPos = manager.cameraPos;

		// if behind portal plane, just don't do rendering:
		if (IsBehindPortal(cameraPos, 0.01f)) {
			return;
		}
		// The portal camera sits at the main camera's position mapped through the link, facing
		// along the exit.
		Vector3 pos = ConvertPoint(cameraPos);
		Quaternion rot = exit.exitRotation;

		camera.transform.position = pos;
		camera.transform.rotation = rot;
		
		// adjust near plane of rendering camera to avoid portal plane being
		// clipped (off-center frustum fitted to the exit portal)
		Vector3 procol = Quaternion.Inverse(rot) * (exit.transform.position - pos);
		float s = exit.scale;
		// Near plane sits 0.05 before the exit plane so nothing between camera and exit is drawn;
		// far plane is 100 beyond.
		float n = procol.z - 0.05f;
		float f = procol.z + 100;
		// lz scales the exit's edges at depth procol.z back to the near plane.
		float lz = n / procol.z;
		// Frustum edges are the exit's centre plus or minus s, so the view fits the exit exactly.
		float l = (procol.x - s) * lz;
		float r = (procol.x + s) * lz;
		float b = (procol.y - s) * lz;
		float t = (procol.y + s) * lz;
		
		// Terms of the standard OpenGL off-centre perspective matrix.
		float x = (2 * n) / (r - l);
		float y = (2 * n) / (t - b);
		float a = -(f + n)/(f - n);
		float c = (r + l)/(r - l);
		float d = (t + b)/(t - b);
		float e = (-2 * f * n)/(f - n);
		
		Matrix4x4 m = new Matrix4x4();
		m.SetRow(0, new Vector4(x, 0, c, 0));
		m.SetRow(1, new Vector4(0, y, d, 0));
		m.SetRow(2, new Vector4(0, 0, a, e));
		// This row sets w to -z, the OpenGL convention of looking down -z.
		m.SetRow(3, new Vector4(0, 0, -1, 0));
		
		camera.projectionMatrix = m;
		// The mask is chosen by nesting depth before it is raised.
		camera.cullingMask = manager.cullingMask;
		
		// Bracketing Render keeps the depth count right for portals drawn inside this render.
		manager.BeginPortalRender();
		camera.Render();
		manager.EndPortalRender();
	}
	
	protected GameObject AddSpanningObject (GameObject obj) {
		TransportableMesh tm = Script.GetComponentFrom<TransportableMesh>(obj);
		if (tm) {
			// A repeat entry returns the existing duplicate; objects without TransportableMesh
			// return null.
			if (!spanningObjects.ContainsKey(obj)) {
				GameObject clone = Instantiate(tm.meshParent) as GameObject;
				// Scaled by relativeScale to match the object's size at the exit.
				clone.transform.localScale = obj.transform.localScale * relativeScale;
				clone.name = "dup " + name;
				spanningObjects.Add(obj, clone);
				return clone;
			} else {
				return spanningObjects[obj];
			}
		} else {
			return null;
		}
	}
	
	public void OnTriggerEnter(Collider collider) {
		AddSpanningObject(collider.gameObject);
	}
	
	protected void RemoveSpanningObject(GameObject obj) {
		if (spanningObjects.ContainsKey(obj)) {
			Destroy(spanningObjects[obj]);
			spanningObjects.Remove(obj);
		}
	}
	
	public void OnTriggerExit(Collider collider) {
		RemoveSpanningObject(collider.gameObject);
	}

	void ResetState() {
		Collider collider = this.GetComponent<Collider>();
		if (collider) {
			// The collider is a trigger only while live, otherwise solid.
			collider.isTrigger = isTeleporting;
		}
		gameObject.tag = isTeleporting ? "Portal" : "Untagged";
	}
	
	public void SetExit(Portal exit) {
		bool old = isTeleporting;
		// Alpha restarts at 0 when the exit changes or the portal was not live, so a newly live
		// link fades in.
		if (this.exit != exit || !old) {
			alpha = 0;
		}
		this.exit = exit;
		
		ResetState();
	}
	
	/// <summary>
	/// Clears the current partners of both portals first, so no third portal is left pointing at
	/// either, then links a and b.
	/// </summary>
	public static void RetargetPortals(Portal a, Portal b) {
		if (a.exit) {
			a.exit.SetExit(null);
		}
		if (b.exit) {
			b.exit.SetExit(null);
		}
		a.SetExit(b);
		b.SetExit(a);
	}
}
