// A stand-in for Unity's engine: cameras, materials, meshes, renderers, particles and audio.
// Not Unity itself: no pixels are drawn and no sound is played; the values are only kept.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
		public Matrix4x4 projectionMatrix;
		public int cullingMask = -1;

		// The first enabled camera on an object tagged "MainCamera".
		public static Camera main {
			get { return Scene.Live<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		/// <summary>
		/// Draws nothing here, unlike Unity, which renders the camera's view.
		/// </summary>
		public void Render() { }
	}

	public class Texture : Object { }

	public class RenderTexture : Texture
	{
		public bool isPowerOfTwo, useMipMap;
		/// <summary>
		/// The size is dropped and Create allocates nothing yet returns true; Unity keeps the size
		/// and allocates the texture on Create.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { }
		public bool Create() { return true; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source) {
			color = source.color;
			mainTexture = source.mainTexture;
		}

		// No shader reads it here.
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public struct Particle
	{
		public Vector3 position, velocity;
		public float size, energy;
		public Color color;
	}

	public class ParticleEmitter : Component
	{
		public List<Particle> particles { get; } = new List<Particle>();

		public void Emit(Vector3 position, Vector3 velocity, float size, float energy, Color color) {
			particles.Add(new Particle { position = position, velocity = velocity, size = size, energy = energy, color = color });
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		float playedAt = float.NegativeInfinity;

		public void Play() { playedAt = Time.time; }

		public bool isPlaying {
			get { return clip != null && Time.time < playedAt + clip.length; }
		}
	}
}
