using System;
using System.Collections.Generic;
using UnityEngine;

// Hears the messages the game sends to an object.
public class Probe : MonoBehaviour
{
	public List<string> heard = new List<string>();
	public PortalChange change;
	public Vector3 arrivedAt;

	void DidJump() { heard.Add("DidJump"); }
	void GlidingStarted() { heard.Add("GlidingStarted"); }

	void Teleported(PortalChange change)
	{
		heard.Add("Teleported");
		this.change = change;
		arrivedAt = transform.position;
	}
}

// Builds the small scenes the tests step, from the game's own classes.
static class Scenes
{
	public static GameObject Make(string name, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		foreach (Type type in components) {
			go.AddComponent(type);
		}
		return go;
	}

	public static GameObject Box(string name, Vector3 position, bool trigger, params Type[] components)
	{
		GameObject go = Make(name, position, components);
		go.AddComponent<BoxCollider>().isTrigger = trigger;
		return go;
	}

	// A fresh scene with the game and portal managers.
	public static PortalManager Level()
	{
		Engine.Reset();
		Make("GameManager", Vector3.zero, typeof(GameManager));
		PortalManager manager = Make("PortalManager", Vector3.zero, typeof(PortalManager)).GetComponent<PortalManager>();
		manager.portalMaterial = new Material();
		return manager;
	}

	// Adds a floor and the player (with a Probe) under an orbit camera.
	public static PlayerController Player(Vector3 position)
	{
		Level();
		Box("Floor", new Vector3(0, -0.5f, 0), false).transform.localScale = new Vector3(100, 1, 100);
		GameObject player = Box("Player", position, false, typeof(Player), typeof(PlayerController), typeof(Probe), typeof(TransportableMesh));
		player.GetComponent<TransportableMesh>().meshParent = GameObject.Prefab("PlayerMesh");
		GameObject eye = Make("MainCamera", Vector3.zero, typeof(Camera));
		eye.tag = "MainCamera";
		SmoothMouseOrbit orbit = Make("CameraRig", Vector3.zero, typeof(SmoothMouseOrbit)).GetComponent<SmoothMouseOrbit>();
		eye.transform.parent = orbit.transform;
		orbit.camera = eye.transform;
		PlayerController controller = player.GetComponent<PlayerController>();
		orbit.playerController = controller;
		controller.cameraController = orbit;
		return controller;
	}

	// A teleporting portal of half-size 3 (its scale), as the game's levels set one up.
	public static T Portal<T>(string name, Vector3 position, Quaternion rotation) where T : Portal
	{
		GameObject go = Box(name, position, false, typeof(MeshFilter), typeof(MeshRenderer), typeof(T));
		go.transform.rotation = rotation;
		go.transform.localScale = new Vector3(3, 3, 1);
		go.GetComponent<BoxCollider>().size = new Vector3(2, 2, 0.1f);
		T portal = go.GetComponent<T>();
		portal.camera = Make(name + " camera", position, typeof(Camera)).GetComponent<Camera>();
		portal.materialProto = new Material();
		return portal;
	}

	public static void Steps(int frames)
	{
		for (int i = 0; i < frames; i++) {
			Engine.Step();
		}
	}
}
