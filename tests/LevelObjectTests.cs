using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LevelObjectTests
{
	[Fact]
	public void ButtonAndDoor()
	{
		Engine.Reset();
		GameObject door = Scenes.Make("Door", new Vector3(5, 0, 0), typeof(MoveWhenActivated));
		door.GetComponent<MoveWhenActivated>().endPosition = new Vector3(0, 3, 0);
		door.GetComponent<MoveWhenActivated>().timeToLerp = 0.5f;
		Scenes.Box("Button", Vector3.zero, true, typeof(Button)).GetComponent<Button>().thingToActivate = door;
		Scenes.Steps(3);
		Assert.Equal(new Vector3(5, 0, 0), door.transform.position);

		Scenes.Box("Crate", new Vector3(0, 0.5f, 0), false, typeof(Rigidbody)).rigidbody.useGravity = false;
		Scenes.Steps(10);
		// 10 steps are 0.2 s of the 0.5 s timeToLerp, so the door is 0.4 of the way from (5, 0, 0)
		// to (5, 3, 0), at y 1.2.
		Assert.Equal(new Vector3(5, 3 * 0.2f / 0.5f, 0), door.transform.position);
		Scenes.Steps(30);
		// After 0.8 s in all the lerp is over and the door rests at (5, 3, 0).
		Assert.Equal(new Vector3(5, 3, 0), door.transform.position);
	}

	[Fact]
	public void Orbs()
	{
		PlayerController pc = Scenes.Player(new Vector3(0, 0.5f, 0));
		Scenes.Make("OrbManager", Vector3.zero, typeof(OrbManager));
		GameObject orb = Scenes.Box("Orb", new Vector3(0, 0.5f, 0), true, typeof(OrbPickup));
		orb.GetComponent<OrbPickup>().orbValue = 3;
		orb.GetComponent<OrbPickup>().unpickupableTime = 0.1f;
		Engine.Step();
		// One step on the orb, 0.02 s, is within unpickupableTime, so the orb stays.
		Assert.True(orb);
		Assert.Contains("Orbs: 0", GUI.labels);

		pc.transform.position = new Vector3(5, 0.5f, 0);
		Scenes.Steps(5);
		pc.transform.position = new Vector3(0, 0.5f, 0);
		Engine.Step();
		// By now 7 steps, 0.14 s, have passed, beyond the 0.1 s, so touching the orb takes it and
		// adds its value of 3.
		Assert.False(orb);
		Assert.Contains("Orbs: 3", GUI.labels);

		GameObject goodie = GameObject.Prefab("Goodie");
		goodie.AddComponent<Rigidbody>().isKinematic = true;
		GameObject boom = Scenes.Box("Boom", new Vector3(20, 0.5f, 0), true, typeof(OrbExplosion));
		boom.GetComponent<OrbExplosion>().goodiePrefab = goodie;
		boom.GetComponent<OrbExplosion>().count = 4;
		pc.transform.position = new Vector3(20, 0.5f, 0);
		Engine.Step();
		Assert.False(boom);
		Rigidbody[] thrown = Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "Goodie(Clone)").ToArray();
		Assert.Equal(4, thrown.Length);
		// All 4 clones are thrown upward at 7 and made non-kinematic, though the prefab was
		// kinematic.
		Assert.All(thrown, r => Assert.Equal(7, r.velocity.y));
		Assert.All(thrown, r => Assert.False(r.isKinematic));

		GameObject spinner = Scenes.Make("Spinner", new Vector3(0, 5, 0), typeof(RotateAndBob));
		spinner.AddComponent<Rigidbody>().isKinematic = true;
		GameObject loose = Scenes.Make("Loose", new Vector3(3, 5, 0), typeof(RotateAndBob));
		loose.AddComponent<Rigidbody>().useGravity = false;
		Engine.Step();
		Quaternion spun = spinner.transform.rotation, still = loose.transform.rotation;
		Engine.Step();
		float now = Time.realtimeSinceStartup - Time.deltaTime;
		// The kinematic spinner bobs as 5 + sin(t / 0.5) + 0.5, where t is realtimeSinceStartup
		// one deltaTime back, and keeps turning.
		Assert.Equal(5 + Mathf.Sin(now / 0.5f) + 0.5f, spinner.transform.position.y, 4);
		Assert.NotEqual(spun.eulerAngles, spinner.transform.rotation.eulerAngles);
		// The non-kinematic body neither turns nor moves, and without gravity it stays at (3, 5,
		// 0).
		Assert.Equal(still.eulerAngles, loose.transform.rotation.eulerAngles);
		Assert.Equal(new Vector3(3, 5, 0), loose.transform.position);
	}

	[Fact]
	public void LevelProgression()
	{
		Engine.Reset();
		Application.LoadLevel("1-2");
		ProgressManager progress = Scenes.Make("Progress", Vector3.zero, typeof(ProgressManager)).GetComponent<ProgressManager>();
		progress.levels = new Level[] {
			new Level { name = "Intro", sceneNames = new string[] { "0-1" } },
			new Level { name = "World 1", sceneNames = new string[] { "1-1", "1-2", "1-3" } },
			new Level { name = "World 2", sceneNames = new string[] { "2-1" } },
		};
		// Kept by DontDestroyOnLoad, the progress object survives the loads that follow, while the
		// goal is destroyed by them.
		Object.DontDestroyOnLoad(progress.gameObject);
		GameObject player = Scenes.Box("Player", new Vector3(10, 0, 0), false, typeof(Player), typeof(Rigidbody));
		player.rigidbody.useGravity = false;
		GameObject goal = Scenes.Box("Goal", Vector3.zero, true, typeof(TriggerLevelComplete));
		Engine.Step();
		Assert.Equal("1-2", Application.loadedLevelName);

		player.transform.position = Vector3.zero;
		Engine.Step();
		// Reaching the goal from 1-2 loads the next scene of World 1.
		Assert.Equal("1-3", Application.loadedLevelName);
		Assert.False(goal);

		// A level's last scene moves on to the next level; the last level's, to the first.
		progress.PuzzleCompleted();
		Assert.Equal("2-1", Application.loadedLevelName);
		progress.PuzzleCompleted();
		Assert.Equal("0-1", Application.loadedLevelName);
	}

	[Fact]
	public void Managers()
	{
		Engine.Reset();
		GameObject orbs = GameObject.Prefab("OrbManager");
		orbs.AddComponent<OrbManager>();
		GameObject games = GameObject.Prefab("GameManager");
		games.AddComponent<GameManager>();
		GameManager present = Scenes.Make("GameManager", Vector3.zero, typeof(GameManager)).GetComponent<GameManager>();
		PersistManager persist = Scenes.Make("PersistManager", Vector3.zero, typeof(PersistManager)).GetComponent<PersistManager>();
		persist.requiredManagerPrefabs = new GameObject[] { orbs, games };
		Engine.Step();

		OrbManager made = SingletonScript<OrbManager>.i;
		Assert.Equal("OrbManager", made.name);
		// The made OrbManager keeps the prefab's name, without (Clone), and is parented to the
		// PersistManager.
		Assert.Same(persist.transform, made.transform.parent);
		// The GameManager already in the scene stays the one instance; a second would make i
		// throw, as the second OrbManager at the end shows.
		Assert.Same(present, SingletonScript<GameManager>.i);

		Application.LoadLevel("Next");
		Engine.Step();
		Assert.True(made);
		Assert.True(present);
		Scenes.Make("Second", Vector3.zero, typeof(OrbManager));
		Assert.Throws<InvalidOperationException>(() => SingletonScript<OrbManager>.i);
	}
}
