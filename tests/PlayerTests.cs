using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void Walk()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 0.5f, 0));
		pc.cameraController.transform.rotation = Quaternion.Euler(0, 90, 0);
		Input.SetAxis("Vertical", 1);
		Scenes.Steps(10);

		Rigidbody rb = pc.rigidbody;
		Assert.Equal(PlayerController.FallingState.Grounded, pc.fallingState);
		// Along the camera's yaw (+x), speed eased toward moveSpeed by 0.2 a step.
		Assert.Equal(7 * (1 - (float)System.Math.Pow(0.8, 10)), rb.velocity.x, 3);
		Assert.Equal(0, rb.velocity.z, 3);
		Assert.Equal(0.5f, pc.transform.position.y, 3);
		Assert.True(pc.transform.position.x > 0.5f);
	}

	[Fact]
	public void Jump()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 0.5f, 0));
		Scenes.Steps(3);
		Input.SetButton("Jump", true);
		Engine.Step();

		// jumpAccel less the controller's and the body's gravity for the step.
		Assert.Equal(100 - 20 - 9.81f * 0.02f, pc.rigidbody.velocity.y, 3);
		Assert.True(pc.transform.position.y > 0.5f);
		Assert.Equal(PlayerController.FallingState.Freefall, pc.fallingState);
		Assert.Contains("DidJump", pc.GetComponent<Probe>().heard);
	}

	[Fact]
	public void JumpPressedJustBeforeLandingStillJumps()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 1.2f, 0));
		Input.SetButton("Jump", true);
		Scenes.Steps(2);
		Assert.Equal(PlayerController.FallingState.Grounded, pc.fallingState);

		Engine.Step();
		Assert.True(pc.rigidbody.velocity.y > 70);
		Assert.Contains("DidJump", pc.GetComponent<Probe>().heard);
	}

	[Fact]
	public void GlideInTheWind()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 50, 0));
		pc.wind = new Vector3(0, -2, 0);
		Input.SetButton("Jump", true);
		Scenes.Steps(3);
		float before = pc.rigidbody.velocity.y;
		Engine.Step();

		Assert.Equal(PlayerController.FallingState.Gliding, pc.fallingState);
		Assert.Single(pc.GetComponent<Probe>().heard, "GlidingStarted");
		// After gravity, the downward speed closes glidingDrag of the gap to the wind's vertical part.
		Assert.Equal(Mathf.Lerp(before - 20, -2, 0.3f) - 9.81f * 0.02f, pc.rigidbody.velocity.y, 3);
	}

	[Fact]
	public void Fans()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 0.5f, 0));
		GameObject up = Scenes.Box("Up fan", new Vector3(0, 1, 0), true, typeof(FanArea));
		GameObject side = Scenes.Box("Side fan", new Vector3(0, 1, 0), true, typeof(FanArea));
		up.GetComponent<FanArea>().wind = new Vector3(0, 5, 0);
		side.GetComponent<FanArea>().wind = new Vector3(2, 0, 0);
		Engine.Step();
		Assert.Equal(new Vector3(2, 5, 0), pc.wind);

		up.transform.position = new Vector3(0, 30, 0);
		Engine.Step();
		Assert.Equal(new Vector3(2, 0, 0), pc.wind);
	}

	[Fact]
	public void DeathAndRespawn()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 0.5f, 0));
		// A pit in the air, so the player falls into it.
		Scenes.Box("Pit", new Vector3(20, 5, 0), true, typeof(DeathTrigger));
		GameObject waypoint = Scenes.Box("Waypoint", new Vector3(10, 0.5f, 0), true, typeof(Waypoint));
		waypoint.transform.rotation = Quaternion.Euler(10, 90, 0);
		Engine.Step();

		// With no waypoint: back to the start, facing the start.
		pc.transform.position = new Vector3(20, 5, 0);
		Engine.Step();
		Assert.Equal(new Vector3(0, 0.5f, 0), pc.transform.position);
		Assert.Equal(Vector3.zero, pc.rigidbody.velocity);

		pc.transform.position = new Vector3(10, 0.5f, 0);
		Engine.Step();
		pc.transform.position = new Vector3(20, 5, 0);
		Scenes.Steps(2);
		Assert.Equal(10, pc.transform.position.x, 1);
		// The orbit takes the waypoint's yaw, and its pitch plus resetDegrees.
		Vector3 orbit = pc.cameraController.transform.eulerAngles;
		Assert.Equal(90, orbit.y, 2);
		Assert.Equal(10 + SmoothMouseOrbit.resetDegrees, orbit.x, 2);

		GameObject crate = Scenes.Box("Crate", new Vector3(20, 5, 0), false, typeof(Rigidbody));
		Engine.Step();
		Assert.False(crate);
	}

	[Fact]
	public void RotatingController()
	{
		Engine.Reset();
		RotatingPlayerController rpc = Scenes.Make("Rover", Vector3.zero, typeof(RotatingPlayerController)).GetComponent<RotatingPlayerController>();
		Input.SetAxis("Vertical", 1);
		Input.SetAxis("Horizontal", 1);
		Engine.Step();
		Rigidbody rb = rpc.rigidbody;
		Assert.Equal(7 * 0.2f, rb.velocity.z, 3);
		Assert.Equal(0, rb.velocity.x, 3);
		Assert.Equal(new Vector3(0, 300 * Mathf.Deg2Rad, 0), rb.angularVelocity);
		Assert.NotEqual(0, rpc.transform.eulerAngles.y);

		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		Engine.Step();
		// Coasting: the last direction decays by moveDamping, the turn by turnDamping.
		Assert.Equal(7 * 0.2f * 0.9f, rb.velocity.z, 3);
		Assert.Equal(300 * Mathf.Deg2Rad * 0.8f, rb.angularVelocity.y, 3);
		// Off any floor it keeps falling under gravity.
		Assert.Equal(2 * Physics.gravity.y * Time.fixedDeltaTime, rb.velocity.y, 3);
	}
}
