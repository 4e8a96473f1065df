using UnityEngine;

/// <summary>
/// Tracks one finger; FingerID -1 means no finger is held.
/// </summary>
public class ELVEVIOVirtualJoystick {
	public Vector2 Origin, FingerPos;
	public int Radius = 100;
	public float ActiveRatio = 0;
	public int FingerID = -1;

	//starts the joystick at point start
	public void FingerStart(Vector2 start, int fingerId) {
		Origin = start;
		FingerPos = start;
		FingerID = fingerId;
	}

	//moves the joystick if the fingerId matches
	public void FingerMove(Vector2 newPos, int fingerId) {
		if (FingerID == fingerId) {
			FingerPos = newPos;
			float dist = Vector2.Distance(Origin, FingerPos);
			
			// The origin is dragged along behind the finger so it never lies more than Radius
			// away; GetRatio therefore tops out at 1.
			if (dist > Radius) {
				Vector2 dir = Origin-FingerPos;
				dir.Normalize();
				Origin = FingerPos + dir * Radius;
			}
		}
	}

	//ends the joystick if the fingerId matches.
	public void FingerEnd(int fingerId) {
		if (FingerID == fingerId) {
			FingerID = -1;
			FingerPos = Vector2.zero;
			Origin = Vector2.zero;
		}
	}

	//is the joystick currently invoked?
	public bool IsActive() {
		// ActiveRatio acts as a dead zone, e.g. 0.2 with Radius 100 needs a 20 pixel drag.
		return FingerID != -1 && GetRatio() >= ActiveRatio;
	}

	public float GetRatio() {
		return Vector2.Distance(FingerPos, Origin) / Radius;
	}

	public void GetOutput(out Vector2 dir, out float ratio) {
		// When the finger sits on the origin the direction normalizes to zero.
		dir = (FingerPos - Origin).normalized;
		ratio = GetRatio();
	}
}
