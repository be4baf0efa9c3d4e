/*
 * Builds a whole level by hand before the first frame: two managers, one material shared with the
 * portals, a floor box, a player whose controller and orbit camera rig point at each other, and
 * two portals whose exits point at each other. The components added here are awakened during the
 * first Engine.Step, which also calls Start on the enabled behaviours. The loop then runs 150
 * steps and prints the player's position on every 25th.
 */
using UnityEngine;

// Does the engine's part for one small level: builds it from the game's classes on the Unity
// stand-in, holds Vertical and steps it, so the player walks across the floor and through a portal.
public static class Program
{
	static Portal MakePortal(string name, Vector3 position, Material material)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.transform.localScale = new Vector3(3, 3, 1);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.1f);
		GameObject view = new GameObject(name + " camera");
		view.transform.parent = go.transform;
		Portal portal = go.AddComponent<Portal>();
		portal.camera = view.AddComponent<Camera>();
		portal.materialProto = material;
		return portal;
	}

	public static void Main()
	{
		Application.LoadLevel("Level1");

		Material material = new Material();
		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("PortalManager").AddComponent<PortalManager>().portalMaterial = material;

		GameObject floor = new GameObject("Floor");
		floor.transform.position = new Vector3(4, -0.5f, 0);
		floor.transform.localScale = new Vector3(40, 1, 60);
		floor.AddComponent<BoxCollider>();

		GameObject player = new GameObject("Player");
		player.transform.position = new Vector3(0, 0.5f, 0);
		player.AddComponent<Player>();
		PlayerController controller = player.AddComponent<PlayerController>();
		player.AddComponent<BoxCollider>();
		player.AddComponent<TransportableMesh>().meshParent = GameObject.Prefab("PlayerMesh");

		GameObject rig = new GameObject("CameraRig");
		GameObject eye = new GameObject("MainCamera");
		eye.tag = "MainCamera";
		eye.transform.parent = rig.transform;
		eye.AddComponent<Camera>();
		SmoothMouseOrbit orbit = rig.AddComponent<SmoothMouseOrbit>();
		orbit.camera = eye.transform;
		orbit.playerController = controller;
		controller.cameraController = orbit;

		Portal entry = MakePortal("Portal A", new Vector3(0, 3, 5), material);
		Portal exit = MakePortal("Portal B", new Vector3(8, 3, 5), material);
		// The portals are linked both ways, so either one leads to the other.
		entry.exit = exit;
		exit.exit = entry;

		Input.SetAxis("Vertical", 1);
		// The loop runs 150 steps, and frames 25, 50, 75, 100, 125 and 150 print, six lines in
		// all.
		for (int frame = 1; frame <= 150; frame++) {
			Engine.Step();
			if (frame % 25 == 0) {
				System.Console.WriteLine("frame " + frame + ": player at " + player.transform.position);
			}
		}
	}
}
