using UnityEngine;

public class MultiPortal : Portal {
	public Portal[] exits;
	public float wait;
	public int index;
	public bool rotate = true;

	public Portal currentExit {
		get { return exits[index]; }
	}

	/// <summary>
	/// A negative tag resumes cycling through the exits. Any other tag stops cycling and pins the
	/// exit at that index. An enabled portal is disabled first, so OnEnable applies the new mode.
	/// </summary>
	public override void OnToggleOn (int tag) {
		if (tag < 0) {
			rotate = true;
		} else {
			rotate = false;
			index = tag;
		}
		enabled = false;
		base.OnToggleOn (tag);
	}


	public override void OnEnable() {
		Debug.Log("OnEnable");
		base.OnEnable();
		if (rotate) {
			InvokeRepeating("RotatePortals", 0, wait);
		} else {
			Invoke("Retarget", 0);
		}
	}
	
	public override void OnDisable() {
		base.OnDisable();
		CancelInvoke();
	}
	
	/// <summary>
	/// Keeps the current exit while anything spans either side, so an object is never cut off
	/// mid-crossing.
	/// </summary>
	void RotatePortals() {
		if (hasSpanningObjects) {
			return;
		}
		index = (index+1) % exits.Length;
		Retarget();
	}
	
	void Retarget() {
		RetargetPortals(this, currentExit);
	}
}
