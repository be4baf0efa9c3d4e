using UnityEngine;
using Xunit;

public class EffectTests
{
	[Fact]
	public void SoundCrumbs()
	{
		Engine.Reset();
		GameObject eye = Scenes.Make("MainCamera", new Vector3(1, 2, 3), typeof(Camera));
		eye.tag = "MainCamera";
		AudioClip clip = new AudioClip(), other = new AudioClip();
		new AudioCrumb { clip = clip, volume = 0.5f }.Play();
		AudioSource source = Assert.Single(Object.FindObjectsOfType<AudioSource>());
		Assert.Same(clip, source.clip);
		Assert.Equal(0.5f, source.volume);
		Assert.True(source.isPlaying);
		Assert.Same(eye.transform, source.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), source.transform.position);

		// Zero volume, a null clip and sound switched off each make no source, so one source still
		// exists after all three.
		new AudioCrumb { clip = clip, volume = 0 }.Play();
		new AudioCrumb { clip = null }.Play();
		// Restores the static flag even if Play throws, so later tests keep sound on.
		try {
			SoundFX.on = false;
			new AudioCrumb { clip = clip }.Play();
		} finally {
			SoundFX.on = true;
		}
		Assert.Single(Object.FindObjectsOfType<AudioSource>());

		new AudioCrumbSack { clips = new AudioClip[] { clip, other }, volume = 0.7f }.Play();
		AudioSource[] sources = Object.FindObjectsOfType<AudioSource>();
		Assert.Equal(2, sources.Length);
		// The sack's source plays one of its two clips at its 0.7 volume.
		Assert.Contains(sources[1].clip, new AudioClip[] { clip, other });
		Assert.Equal(0.7f, sources[1].volume);
	}

	[Fact]
	public void ParticleRing()
	{
		Engine.Reset();
		EmitParticleRing ring = Scenes.Make("Ring", Vector3.zero, typeof(EmitParticleRing)).GetComponent<EmitParticleRing>();
		Engine.Step();
		var particles = ring.particleEmitter.particles;
		// Every particle sits in the z 0 plane at radius 0.9 to 1.1, with size 0.9 to 1.1 and
		// energy 1 to 3.
		Assert.InRange(particles.Count, 10, 19);
		foreach (Particle p in particles) {
			Assert.InRange(p.position.magnitude, 0.9f - 1e-4f, 1.1f + 1e-4f);
			Assert.Equal(0, p.position.z);
			Assert.InRange(p.size, 0.9f, 1.1f);
			Assert.InRange(p.energy, 1, 3);
			// Between black and white, so grey.
			Assert.InRange(p.color.r, 0, 1);
			Assert.Equal(p.color.r, p.color.g, 4);
			Assert.Equal(p.color.r, p.color.b, 4);
		}
	}

	[Fact]
	public void ColorSlerpGoesThroughHue()
	{
		// Halfway from red to blue through hue is magenta, (1, 0, 1), where a straight RGB lerp
		// would give (0.5, 0, 0.5).
		Color mid = Colorx.Slerp(Color.red, Color.blue, 0.5f);
		Assert.Equal(1, mid.r, 4);
		Assert.Equal(0, mid.g, 4);
		Assert.Equal(1, mid.b, 4);
	}

	[Fact]
	public void Explosion()
	{
		Engine.Reset();
		GameObject pile = Scenes.Make("Pile", Vector3.zero);
		GameObject rock = Scenes.Make("Rock", new Vector3(2, 0, 0), typeof(MeshFilter), typeof(MeshRenderer), typeof(SplitMeshBomb), typeof(ExplosionScheduler));
		rock.transform.parent = pile.transform;
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { Vector3.zero, Vector3.up, Vector3.one, Vector3.forward };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		rock.GetComponent<MeshFilter>().mesh = mesh;
		Material material = new Material();
		rock.GetComponent<MeshRenderer>().material = material;
		ExplosionScheduler scheduler = rock.GetComponent<ExplosionScheduler>();
		scheduler.m_InitialDelay = 0.1f;
		scheduler.m_HugeExplosionPrefab = GameObject.Prefab("Huge explosion");
		// 3 steps of 0.02 s are 0.06 s, short of the 0.1 s initial delay; after 5 more, 0.16 s in
		// all, the rock is gone.
		Scenes.Steps(3);
		Assert.True(rock);

		Scenes.Steps(5);
		Assert.False(rock);
		Assert.Null(rock.transform.parent);
		MeshFilter[] debris = Object.FindObjectsOfType<MeshFilter>();
		Assert.Equal(2, debris.Length);
		// The two triangles become two debris pieces, each with a rigidbody and the rock's own
		// material instance.
		Assert.All(debris, d => Assert.NotNull(d.rigidbody));
		Assert.All(debris, d => Assert.Same(material, d.GetComponent<MeshRenderer>().material));
		Assert.Equal(new Vector3(2, 0, 0), GameObject.Find("Huge explosion(Clone)").transform.position);
	}

	[Fact]
	public void EditorIcons()
	{
		Engine.Reset();
		GameObject flag = Scenes.Make("Flag", Vector3.zero, typeof(DrawGizmo));
		flag.GetComponent<DrawGizmo>().gizmoName = "flag";
		PlayerController pc = Scenes.Make("Player", Vector3.zero, typeof(PlayerController)).GetComponent<PlayerController>();
		// As the editor does.
		flag.SendMessage("OnDrawGizmos", null, SendMessageOptions.DontRequireReceiver);
		pc.SendMessage("OnDrawGizmos", SendMessageOptions.DontRequireReceiver);
		pc.fallingState = PlayerController.FallingState.Grounded;
		pc.SendMessage("OnDrawGizmos", SendMessageOptions.DontRequireReceiver);
		// The flag's icon is its gizmoName plus .psd; the player's icon changes with fallingState,
		// to Down.psd once Grounded.
		Assert.Equal(new string[] { "flag.psd", "flagIcon.psd", "Down.psd" }, Gizmos.icons);
	}
}
