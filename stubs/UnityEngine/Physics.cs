// A stand-in for Unity's engine: bodies, box colliders and the raycast. Not Unity itself; Engine
// moves the bodies and sends the contacts.
using System;

namespace UnityEngine
{
	public enum CollisionFlags { None = 0, CollidedBelow = 4 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 inertiaTensor = Vector3.one;
		public float mass = 1;
		public bool useGravity = true;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public bool useConeFriction;

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	// Oriented and scaled by its transform.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 worldCenter {
			get { return transform.position + transform.rotation * Vector3.Scale(center, transform.localScale); }
		}

		internal Vector3 halfSize {
			get { Vector3 s = Vector3.Scale(size, transform.localScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
		}

		// Half the axis-aligned box around the oriented one.
		internal Vector3 worldExtents {
			get {
				Quaternion r = transform.rotation;
				Vector3 h = halfSize, e = Vector3.zero;
				foreach (Vector3 axis in new[] { r * new Vector3(h.x, 0, 0), r * new Vector3(0, h.y, 0), r * new Vector3(0, 0, h.z) }) {
					e += new Vector3(Math.Abs(axis.x), Math.Abs(axis.y), Math.Abs(axis.z));
				}
				return e;
			}
		}

		// Distance along the unit direction to the box, or -1 when missed or the origin is inside.
		internal float Intersect(Vector3 origin, Vector3 direction) {
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - worldCenter), d = inverse * direction, h = halfSize;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) {
					if (Math.Abs(o[i]) > h[i]) {
						return -1;
					}
					continue;
				}
				float a = (-h[i] - o[i]) / d[i], b = (h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		// The nearest box in the mask within maxDistance; a box holding the origin is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			foreach (BoxCollider box in Scene.Live<BoxCollider>()) {
				float distance = box.Intersect(origin, dir);
				if ((layerMask & 1 << box.gameObject.layer) != 0 && distance >= 0 && distance <= maxDistance
				    && (!hit.collider || distance < hit.distance)) {
					hit = new RaycastHit { collider = box, point = origin + dir * distance, distance = distance };
				}
			}
			return hit.collider;
		}
	}
}
