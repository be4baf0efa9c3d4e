// A stand-in for Unity's engine: the frame loop and plain box physics that the host (the example
// and the tests) drives, one Step a frame. Not Unity itself; no Unity name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		const float epsilon = 1e-4f;

		class Contact
		{
			internal bool trigger;
			internal Vector3 normal;
		}

		// Touching pairs, keyed in scene order, and how each touched.
		static Dictionary<KeyValuePair<BoxCollider, BoxCollider>, Contact> contacts = new Dictionary<KeyValuePair<BoxCollider, BoxCollider>, Contact>();

		// Empties the scene and sets time, input, cursor, level name and the recorded lists back.
		public static void Reset() {
			foreach (GameObject go in Scene.objects) {
				Object.Destroy(go);
			}
			Scene.objects.Clear();
			Scene.pending.Clear();
			Scene.invokes.Clear();
			Scene.coroutines.Clear();
			Scene.timedDestroys.Clear();
			Scene.frame = 0;
			contacts.Clear();
			Time.time = Time.fixedTime = Time.realtimeSinceStartup = 0;
			Input.axes.Clear();
			Input.buttons.Clear();
			Screen.lockCursor = false;
			Application.loadedLevelName = null;
			Gizmos.icons.Clear();
			GUI.labels.Clear();
		}

		// One frame.
		public static void Step() {
			Scene.inFrame = true;
			Scene.frame++;
			try {
				foreach (Component c in Scene.pending.ToArray()) {
					Scene.pending.Remove(c);
					if (c) {
						Scene.Awaken(c);
					}
				}
				foreach (Behaviour b in Scene.Live<Behaviour>().Where(b => !b.started && b.awake).ToArray()) {
					if (b && b.enabled) {
						b.started = true;
						Scene.Call(b, "Start");
					}
				}

				// FixedUpdate and the physics run exactly once per Step, unlike Unity, which runs
				// them as many times as fixed time steps fit into the elapsed time, possibly zero
				// or several.
				Send("FixedUpdate");
				Simulate();

				Send("Update");
				RunInvokes();
				foreach (Coroutine c in Scene.coroutines.ToArray()) {
					if (c.frame < Scene.frame && Time.time >= c.resumeAt - epsilon) {
						Scene.Resume(c);
					}
				}
				Send("LateUpdate");

				if (Camera.main) {
					// OnWillRenderObject goes to every object with a Renderer once per Step
					// whenever a main camera exists, unlike Unity, which sends it only to objects
					// a camera is about to render, once per camera.
					Scene.SendMessage(Scene.live.Where(go => go.GetComponent<Renderer>()), "OnWillRenderObject", null, SendMessageOptions.DontRequireReceiver);
				}
				GUI.labels.Clear();
				Send("OnGUI");

				foreach (KeyValuePair<float, Object> d in Scene.timedDestroys.ToArray()) {
					if (Time.time >= d.Key - epsilon) {
						Scene.timedDestroys.Remove(d);
						Object.Destroy(d.Value);
					}
				}
				foreach (GameObject go in Scene.objects.Where(go => !go).ToArray()) {
					Scene.objects.Remove(go);
					if (go.transform.parent) {
						go.transform.parent.children.Remove(go.transform);
					}
				}
			} finally {
				Scene.inFrame = false;
				Time.time += Time.deltaTime;
				Time.fixedTime += Time.fixedDeltaTime;
				Time.realtimeSinceStartup += Time.deltaTime;
			}
		}

		// To every enabled, started behaviour; each pass walks a copy and skips what went meanwhile.
		static void Send(string message) {
			foreach (Behaviour b in Scene.Live<Behaviour>().ToArray()) {
				if (b && b.enabled && b.started) {
					Scene.Call(b, message);
				}
			}
		}

		static void RunInvokes() {
			foreach (Invocation i in Scene.invokes.ToArray()) {
				if (!i.owner) {
					Scene.invokes.Remove(i);
				} else if (Time.time >= i.due - epsilon) {
					if (i.repeat < 0) {
						Scene.invokes.Remove(i);
					} else {
						i.due += i.repeat;
					}
					Scene.Call(i.owner, i.method);
				}
			}
		}

		static bool Moves(Rigidbody body) {
			return body && !body.isKinematic;
		}

		// Moves the bodies, then finds the touching boxes, pushes bodies out of solid ones and
		// sends Enter and Exit to both objects.
		static void Simulate() {
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody body in Scene.Live<Rigidbody>().ToArray()) {
				if (Moves(body)) {
					if (body.useGravity) {
						body.velocity += Physics.gravity * dt;
					}
					body.transform.position += body.velocity * dt;
					body.transform.rotation = Quaternion.FromRotationVector(body.angularVelocity * dt) * body.transform.rotation;
				}
			}

			var touching = new Dictionary<KeyValuePair<BoxCollider, BoxCollider>, Contact>();
			BoxCollider[] boxes = Scene.Live<BoxCollider>().ToArray();
			for (int i = 0; i < boxes.Length; i++) {
				for (int j = i + 1; j < boxes.Length; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody ra = a.rigidbody, rb = b.rigidbody;
					if (a.gameObject == b.gameObject || (!ra && !rb)) {
						continue;
					}
					Vector3 d = a.worldCenter - b.worldCenter, overlap = a.worldExtents + b.worldExtents;
					int axis = 0;
					for (int k = 0; k < 3; k++) {
						overlap[k] -= Mathf.Abs(d[k]);
						if (overlap[k] < overlap[axis]) {
							axis = k;
						}
					}
					if (overlap.x < -0.001f || overlap.y < -0.001f || overlap.z < -0.001f) {
						continue;
					}
					Vector3 normal = Vector3.zero;
					normal[axis] = d[axis] < 0 ? -1 : 1;
					var key = new KeyValuePair<BoxCollider, BoxCollider>(a, b);
					Contact contact;
					if (!contacts.TryGetValue(key, out contact)) {
						contact = new Contact { trigger = a.isTrigger || b.isTrigger };
					}
					contact.normal = normal;
					touching[key] = contact;
					if (!contact.trigger) {
						float depth = Mathf.Max(overlap[axis], 0);
						// Only a moving body against a non-moving one is pushed apart; two moving
						// bodies stay overlapped, unlike Unity's solver, which separates them.
						if (Moves(ra) && !Moves(rb)) {
							PushOut(ra, normal, depth);
						} else if (Moves(rb) && !Moves(ra)) {
							PushOut(rb, -normal, depth);
						}
					}
				}
			}

			var exits = contacts.Where(p => !touching.ContainsKey(p.Key)).ToArray();
			var enters = touching.Where(p => !contacts.ContainsKey(p.Key)).ToArray();
			contacts = touching;
			foreach (var p in exits) {
				Notify(p.Key.Key, p.Key.Value, p.Value, "Exit");
			}
			foreach (var p in enters) {
				Notify(p.Key.Key, p.Key.Value, p.Value, "Enter");
			}
		}

		// Moves the body out along the normal and takes away its velocity into the box.
		static void PushOut(Rigidbody body, Vector3 normal, float depth) {
			body.transform.position += normal * depth;
			float into = Vector3.Dot(body.velocity, normal);
			if (into < 0) {
				body.velocity -= normal * into;
			}
		}

		static void Notify(BoxCollider a, BoxCollider b, Contact contact, string phase) {
			if (contact.trigger) {
				a.gameObject.SendMessage("OnTrigger" + phase, b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTrigger" + phase, a, SendMessageOptions.DontRequireReceiver);
			} else {
				a.gameObject.SendMessage("OnCollision" + phase, Hit(b, contact.normal), SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollision" + phase, Hit(a, -contact.normal), SendMessageOptions.DontRequireReceiver);
			}
		}

		static Collision Hit(Collider other, Vector3 normal) {
			return new Collision { collider = other, contacts = new[] { new ContactPoint { normal = normal } } };
		}
	}
}
