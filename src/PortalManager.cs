/*
 * Singleton shared by all portals that fades a global portal alpha, holding it at 0 on frames when
 * ResetPortalAlpha is called without the player teleporting. It also shifts portalMaterial's
 * offset matrix randomly each frame and counts nested portal renders to pick culling masks.
 */
using UnityEngine;

public class PortalManager : SingletonScript<PortalManager> {
	public Material portalMaterial;
	
	// how long it takes for portals to fade in:
	public float fadeTime = 0.25f;
	
	int recursion = 0;
	public int maxRecursion = 1;
	public LayerMask recursiveCullingMask;
	public LayerMask nonRecursiveCullingMask;
	
	bool needsReset = true;
	float alpha = 1;
	bool playerDidTeleport = false;
	
	static Vector3 uniformScale = Vector3.one;
	
	public float globalAlpha {
		get { return alpha; }
	}
	
	// call each frame that the player teleports:
	public void PlayerTeleported() {
		playerDidTeleport = true;
		// Marks this frame as a teleport frame and cancels any reset already requested for it.
		needsReset = false;
	}
	
	public void ResetPortalAlpha() {
		if (!playerDidTeleport) {
			needsReset = true;
		}
	}
	
	public float FadeAlpha(float alpha) {
		// Example: fadeTime 0.25 at 60 fps adds about 0.067 a frame, reaching 1 in 15 frames.
		return Mathf.Clamp01(alpha + Time.deltaTime / fadeTime);
	}
	
	public void LateUpdate() {
		// randomize the next render:
		Vector3 offset = new Vector3(Random.value, Random.value, 0);
		portalMaterial.SetMatrix("_Offset", Matrix4x4.TRS(offset, Quaternion.identity, uniformScale));
		
		// update the alpha, continue to reset it:
		if (needsReset) {
			alpha = 0;
		} else {
			alpha = FadeAlpha(alpha);
		}
		
		needsReset = false;
		// Both flags cover one frame only.
		playerDidTeleport = false;
	}
	
	public Vector3 cameraPos {
		get { return Camera.main.transform.position; }
	}
	
	public void BeginPortalRender() {
		++recursion;
	}
	
	public void EndPortalRender() {
		--recursion;
	}
	
	public LayerMask cullingMask {
		// With maxRecursion 1, a portal drawn at top level uses the recursive mask, while one
		// drawn inside another portal's render uses the non-recursive mask.
		get { return recursion == maxRecursion ? nonRecursiveCullingMask : recursiveCullingMask; }
	}
}
