/*
 * Runs a laser through a linked portal pair onto a switch box and checks the beam's line segments,
 * that the switch enables a disabled target only while it is hit, and the laser body's inertia and
 * gravity.
 */
using UnityEngine;
using Xunit;

public class LaserTests
{
	[Fact]
	public void LaserAndSwitches()
	{
		Scenes.Level();
		Portal a = Scenes.Portal<Portal>("A", new Vector3(0, 0, 5), Quaternion.identity);
		Portal b = Scenes.Portal<Portal>("B", new Vector3(10, 0, 5), Quaternion.identity);
		a.exit = b;
		b.exit = a;
		Portal target = Scenes.Portal<Portal>("Target", new Vector3(30, 0, 0), Quaternion.identity);
		target.enabled = false;
		GameObject laser = Scenes.Make("Laser", Vector3.zero, typeof(Laser), typeof(LaserBeam));
		LaserBeam beam = laser.GetComponent<LaserBeam>();
		beam.layerMask = 1;
		beam.linePrefab = GameObject.Prefab("Line");
		beam.linePrefab.AddComponent<LineRenderer>();
		GameObject button = Scenes.Box("Switch", new Vector3(10, 0, 0), false, typeof(LaserSwitch));
		button.GetComponent<LaserSwitch>().targets = new ToggleableScript[] { target };
		Scenes.Steps(2);

		// One segment to A's face, one on from B's side to the switch.
		LineRenderer[] lines = Object.FindObjectsOfType<LineRenderer>();
		Assert.Equal(2, lines.Length);
		// The beam stops 0.05 short of A at z 5, then leaves B heading back along -z and ends on
		// the switch box at z 0.5.
		Assert.Equal(new Vector3(0, 0, 4.95f), lines[0].GetPosition(1));
		Assert.Equal(new Vector3(10, 0, 5.04f), lines[1].GetPosition(0));
		Assert.Equal(new Vector3(10, 0, 0.5f), lines[1].GetPosition(1));
		Assert.True(target.enabled);

		button.transform.position = new Vector3(50, 0, 0);
		Engine.Step();
		Assert.False(target.enabled);

		Rigidbody body = laser.rigidbody;
		Assert.Equal(float.PositiveInfinity, body.inertiaTensor.x);
		// Infinite inertia about x and z leaves the body free to turn only about y.
		Assert.Equal(10f / 12 * 2, body.inertiaTensor.y, 4);
		Assert.Equal(float.PositiveInfinity, body.inertiaTensor.z);
		Assert.False(body.useGravity);
	}
}
