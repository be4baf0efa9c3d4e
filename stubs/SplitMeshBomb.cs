// A stand-in for the outside SplitMeshBomb script (not the real one), written from what
// ExplosionScheduler calls: it cuts its object's mesh into one piece per triangle and, once
// prepared, swaps the object for debris that physics throws about.
using System.Collections.Generic;
using UnityEngine;

public class SplitMeshBomb : MonoBehaviour
{
	List<Mesh> pieces;

	public void PrepareToBreakUp()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		pieces = new List<Mesh>();
		for (int i = 0; i + 2 < mesh.triangles.Length; i += 3) {
			Mesh piece = new Mesh();
			piece.vertices = new Vector3[] { mesh.vertices[mesh.triangles[i]], mesh.vertices[mesh.triangles[i + 1]], mesh.vertices[mesh.triangles[i + 2]] };
			piece.triangles = new int[] { 0, 1, 2 };
			pieces.Add(piece);
		}
	}

	public void BreakUpWhenReady()
	{
		if (pieces == null) {
			return;
		}
		Renderer renderer = GetComponent<Renderer>();
		foreach (Mesh piece in pieces) {
			GameObject debris = new GameObject(name + " debris");
			debris.transform.position = transform.position;
			debris.transform.rotation = transform.rotation;
			debris.transform.localScale = transform.localScale;
			((MeshFilter)debris.AddComponent(typeof(MeshFilter))).mesh = piece;
			((MeshRenderer)debris.AddComponent(typeof(MeshRenderer))).material = renderer ? renderer.material : null;
			debris.AddComponent(typeof(Rigidbody));
		}
		Destroy(gameObject);
	}
}
