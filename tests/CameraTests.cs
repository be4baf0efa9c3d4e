using UnityEngine;
using Xunit;

public class CameraTests
{
	[Fact]
	public void OrbitCamera()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 0.5f, 0));
		SmoothMouseOrbit orbit = pc.cameraController;
		// Raycasts hit only boxes whose layer bit is in the mask, so the orbit sees only layer 8.
		orbit.layerMask = 1 << 8;
		Engine.Step();
		Assert.Equal(new Vector3(0, 0.5f, -10), orbit.transform.position);

		// The camera line through A goes on from B.
		Portal a = Scenes.Portal<Portal>("A", new Vector3(0, 0.5f, -5), Quaternion.Euler(0, 180, 0));
		Portal b = Scenes.Portal<Portal>("B", new Vector3(30, 0.5f, 0), Quaternion.identity);
		a.exit = b;
		b.exit = a;
		a.gameObject.layer = 8;
		Scenes.Steps(20);
		// Of the 10 units wanted behind the player, 5 reach A, so the other 5 run on from B's z of
		// 0 to -5.
		Assert.Equal(new Vector3(30, 0.5f, -5), orbit.transform.position);

		// Looking away from the portal again resets the portals' fade.
		a.transform.position = new Vector3(0, 0.5f, -50);
		Scenes.Steps(2);
		Assert.Equal(new Vector3(0, 0.5f, -10), orbit.transform.position);
		Assert.Equal(0, PortalManager.i.globalAlpha);

		Input.SetAxis("Mouse X", 1);
		Input.SetAxis("Mouse Y", -10);
		Engine.Step();
		Assert.False(Screen.lockCursor);
		Assert.Equal(0, orbit.transform.eulerAngles.y, 3);

		Input.SetButton("Fire1", true);
		Scenes.Steps(5);
		Assert.True(Screen.lockCursor);
		// Mouse X of 1 held for 5 steps turns the yaw 25 degrees, and Mouse Y of -10 pushes the
		// pitch to its yMaxLimit clamp.
		Assert.Equal(25, orbit.transform.eulerAngles.y, 3);
		Assert.Equal(orbit.yMaxLimit, orbit.transform.eulerAngles.x, 3);
	}

	[Fact]
	public void FollowCamera()
	{
		Engine.Reset();
		GameObject target = Scenes.Make("Target", Vector3.zero);
		SmoothFollowClampedRotation follow = Scenes.Make("Follow", new Vector3(0, 0, -10), typeof(SmoothFollowClampedRotation)).GetComponent<SmoothFollowClampedRotation>();
		follow.target = target.transform;
		follow.layerMask = 1;
		Engine.Step();
		// Behind the target, a tenth of the way up to its height.
		Assert.Equal(new Vector3(0, 0.5f, -10), follow.transform.position);

		GameObject wall = Scenes.Box("Wall", new Vector3(0, 0, -5), false);
		Engine.Step();
		Assert.Equal(-4.5f, follow.transform.position.z, 3);

		Object.Destroy(wall);
		target.transform.position = new Vector3(30, 0, 0);
		Engine.Step();
		Assert.Equal(20, follow.transform.position.magnitude, 3);
	}
}
