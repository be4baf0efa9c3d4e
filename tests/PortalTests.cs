/*
 * These xUnit tests build small scenes with the Scenes helpers, step the engine frame by frame and
 * assert on portal behaviour: carrying the player across a pair, the portal camera's view, fading,
 * multi-exit cycling, pit tracking and a moving platform. Each test starts from a fresh scene
 * through Scenes.Level or Engine.Reset. Scenes.Portal leaves exits unset, so a test pairs portals
 * with Link or assigns exits itself.
 */
using UnityEngine;
using Xunit;

public class PortalTests
{
	/// <summary>
	/// Makes a two-way pair: each portal's exit is the other one.
	/// </summary>
	static void Link(Portal a, Portal b)
	{
		a.exit = b;
		b.exit = a;
	}

	/// <summary>
	/// Gravity is off so the crate stays where it is placed, for example 0.3 in front of a portal's
	/// plane, instead of falling away.
	/// </summary>
	static GameObject Crate(Vector3 position)
	{
		GameObject crate = Scenes.Box("Crate", position, false, typeof(Rigidbody), typeof(TransportableMesh));
		crate.rigidbody.useGravity = false;
		crate.GetComponent<TransportableMesh>().meshParent = GameObject.Prefab("CrateMesh");
		return crate;
	}

	[Fact]
	public void CrossAPortal()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 0.5f, 0));
		Portal entry = Scenes.Portal<Portal>("Portal A", new Vector3(0, 3, 5), Quaternion.identity);
		Portal exit = Scenes.Portal<Portal>("Portal B", new Vector3(20, 5.5f, 5), Quaternion.Euler(0, 90, 0));
		exit.scale = 6;
		Link(entry, exit);
		MovePortal platform = Scenes.Make("Platform", new Vector3(0, 0, 30), typeof(MovePortal)).GetComponent<MovePortal>();
		// Disabled here so that the last assert can show that crossing A, which carries a
		// StartMovingPlatform, switched the platform on.
		platform.enabled = false;
		entry.gameObject.AddComponent<StartMovingPlatform>().target = platform;
		Probe probe = pc.GetComponent<Probe>();
		// The axis stays held for the whole loop; the player starts at z 0 and A stands at z 5.
		Input.SetAxis("Vertical", 1);

		bool duplicated = false;
		// Runs for at most 100 frames and stops at the first message the Probe hears, which should
		// be "Teleported".
		for (int i = 0; i < 100 && probe.heard.Count == 0; i++) {
			Engine.Step();
			GameObject dup = GameObject.Find("dup Portal A");
			// While the duplicate exists before the teleport, it must sit exactly where A maps the
			// player's position.
			if (dup && probe.heard.Count == 0) {
				Assert.Equal(entry.ConvertPoint(pc.transform.position), dup.transform.position);
				duplicated = true;
			}
		}
		Assert.True(duplicated);
		Assert.Contains("Teleported", probe.heard);

		// Out of B's front, at A's offset turned by the pair and doubled: y 0.5 - 3 becomes 5.5 - 5.
		Assert.False(exit.IsBehindPortal(probe.arrivedAt));
		Assert.Equal(0.5f, probe.arrivedAt.y, 3);
		Assert.Equal(5, probe.arrivedAt.z, 3);
		Assert.True(probe.arrivedAt.x > 19.6f);
		// Exit scale 6 over A's half-size 3 gives a factor of 2, which the player's localScale
		// also shows.
		Assert.Equal(2, probe.change.scale);
		Assert.Equal(new Vector3(2, 2, 2), pc.transform.localScale);
		Assert.Equal(new Vector3(-1, 0, 0), probe.change.rot * Vector3.forward);
		Assert.True(pc.rigidbody.velocity.x < -1);
		Assert.Equal(0, pc.rigidbody.velocity.z, 3);
		Assert.Equal(new Vector3(-1, 0, 0), pc.cameraController.inputRotation * Vector3.forward);
		Assert.Equal(20, pc.cameraController.distance);
		Assert.True(platform.enabled);
	}

	[Fact]
	public void PortalView()
	{
		PortalManager manager = Scenes.Level();
		// Distinct masks show which one the portal camera takes: it gets the recursive mask 1, and
		// so does the manager.
		manager.recursiveCullingMask = 1;
		manager.nonRecursiveCullingMask = 2;
		Portal a = Scenes.Portal<Portal>("A", Vector3.zero, Quaternion.identity);
		Portal b = Scenes.Portal<Portal>("B", new Vector3(10, 0, 0), Quaternion.identity);
		Link(a, b);
		GameObject eye = Scenes.Make("MainCamera", new Vector3(1, 0, -4), typeof(Camera));
		eye.tag = "MainCamera";
		Engine.Step();

		Transform view = a.camera.transform;
		// The eye's offset from A, (1, 0, -4), comes out at B with x and z negated, (-1, 0, 4),
		// and lands at (9, 0, 4) after adding B's (10, 0, 0). Forward +z turns the same way, to
		// -z.
		Assert.Equal(new Vector3(9, 0, 4), view.position);
		Assert.Equal(new Vector3(0, 0, -1), view.forward);
		// Fitted to B's square seen from 4 away and 1 off its centre: 2n/(r-l) = 4/3, (r+l)/(r-l) = -1/3.
		Matrix4x4 m = a.camera.projectionMatrix;
		Assert.Equal(4f / 3, m[0, 0], 4);
		Assert.Equal(-1f / 3, m[0, 2], 4);
		Assert.Equal(-1, m[3, 2]);
		Assert.Equal(1, a.camera.cullingMask);
		Assert.Equal(1, (int) manager.cullingMask);

		// Within 0.01 of the plane counts as behind it: nothing is rendered.
		eye.transform.position = new Vector3(1, 0, -0.005f);
		Engine.Step();
		// The unchanged position shows the camera was not moved this frame.
		Assert.Equal(new Vector3(9, 0, 4), view.position);
	}

	[Fact]
	public void PortalFades()
	{
		PortalManager manager = Scenes.Level();
		Portal a = Scenes.Portal<Portal>("A", Vector3.zero, Quaternion.identity);
		Link(a, Scenes.Portal<Portal>("B", new Vector3(10, 0, 0), Quaternion.identity));
		// After six frames with a linked pair, the global alpha is 0.4.
		Scenes.Steps(6);
		Assert.Equal(0.4f, manager.globalAlpha, 3);

		// The teleport followed by the first reset gives 0.48 after one frame. A second reset then
		// drops the alpha to 0.
		manager.PlayerTeleported();
		manager.ResetPortalAlpha();
		Engine.Step();
		Assert.Equal(0.48f, manager.globalAlpha, 3);
		manager.ResetPortalAlpha();
		Engine.Step();
		Assert.Equal(0, manager.globalAlpha);

		Scenes.Steps(20);
		Assert.Equal(1, a.alpha);
		// A crate just in front of A lowers A's own alpha from 1 to 0.8 within two frames.
		Crate(new Vector3(0, 0, -0.3f));
		Scenes.Steps(2);
		Assert.Equal(0.8f, a.alpha);
	}

	[Fact]
	public void MultiExitPortal()
	{
		Scenes.Level();
		MultiPortal multi = Scenes.Portal<MultiPortal>("Multi", Vector3.zero, Quaternion.identity);
		Portal b = Scenes.Portal<Portal>("B", new Vector3(10, 0, 0), Quaternion.identity);
		Portal c = Scenes.Portal<Portal>("C", new Vector3(20, 0, 0), Quaternion.identity);
		multi.exits = new Portal[] { b, c };
		multi.wait = 0.1f;
		Engine.Step();
		// The first frame picks the last exit and links it back. Five frames later the exit has
		// moved to b and c's backlink is cleared.
		Assert.Same(c, multi.exit);
		Assert.Same(multi, c.exit);
		Scenes.Steps(5);
		Assert.Same(b, multi.exit);
		Assert.Null(c.exit);

		// While the crate stays near the portal, the exit does not cycle away from b. Moving the
		// crate 30 away lets cycling resume.
		GameObject crate = Crate(new Vector3(0, 0, -0.3f));
		Scenes.Steps(7);
		Assert.Same(b, multi.exit);
		crate.transform.position = new Vector3(0, 0, -30);

		// Toggling index 0 off and index 1 on pins the exit to exits[1], which is c. Index -1
		// brings it back to b.
		multi.OnToggleOff(0);
		multi.OnToggleOn(1);
		Scenes.Steps(10);
		Assert.Same(c, multi.exit);

		multi.OnToggleOff(0);
		multi.OnToggleOn(-1);
		Engine.Step();
		Assert.Same(b, multi.exit);

		// A pin while still enabled and cycling holds too.
		multi.OnToggleOn(1);
		Engine.Step();
		Assert.Same(c, multi.exit);
		Scenes.Steps(5);
		Assert.Same(c, multi.exit);
	}

	[Fact]
	public void PitPortal()
	{
		Scenes.Level();
		PitPortal pit = Scenes.Portal<PitPortal>("Pit", new Vector3(0, -5, 0), Quaternion.Euler(90, 0, 0));
		Portal sky = Scenes.Portal<Portal>("Sky", new Vector3(0, 20, 0), Quaternion.Euler(90, 0, 0));
		Link(pit, sky);
		pit.delay = 0.1f;
		GameObject faller = Crate(new Vector3(3, -5.2f, 4));
		// The pit follows this transform. Within two frames the crate comes out above y 19, near
		// the Sky portal at y 20.
		pit.trackingSource = faller.transform;
		Scenes.Steps(2);

		Assert.True(faller.transform.position.y > 19);
		Assert.Same(pit, sky.exit);
		Engine.Step();
		Vector3 p = faller.transform.position;
		// The pit takes the faller's x and z and keeps its own y of -5. After five more frames
		// Sky's backlink is gone.
		Assert.Equal(new Vector3(p.x, -5, p.z), pit.transform.position);
		Scenes.Steps(5);
		Assert.Null(sky.exit);
	}

	[Fact]
	public void MovingPlatform()
	{
		Engine.Reset();
		MovePortal platform = Scenes.Make("Platform", Vector3.zero, typeof(MovePortal)).GetComponent<MovePortal>();
		platform.enabled = false;
		platform.endPos = new Vector3(0, 0, 10);
		platform.freq = 0.5f;
		GameObject starter = Scenes.Make("Starter", Vector3.zero, typeof(StartMovingPlatform));
		starter.GetComponent<StartMovingPlatform>().target = platform;
		Scenes.Steps(5);
		// Before the Teleported message arrives, the platform has no rigidbody and has not
		// started.
		Assert.Null(platform.rigidbody);

		// As the portal it sits on tells it.
		starter.SendMessage("Teleported", starter, SendMessageOptions.DontRequireReceiver);
		Scenes.Steps(11);
		// Berp overshoots endPos on the way out, through the rigidbody's velocity.
		Assert.True(platform.transform.position.z > 10);
		Assert.NotEqual(Vector3.zero, platform.rigidbody.velocity);
		Scenes.Steps(15);
		// The platform settles at 10 and later returns to 0.
		Assert.Equal(10, platform.transform.position.z, 3);
		Scenes.Steps(25);
		Assert.Equal(0, platform.transform.position.z, 3);
	}
}
