/*
 * Keeps this object's local height equal to the assigned terrain transform's local height, each
 * frame.
 */
using UnityEngine;

public class FollowTerrain : MonoBehaviour {

	public Transform terrain;
	void Update () {
        if (terrain) {
		    Vector3 pos;
		    pos = transform.localPosition;
		    pos.y = terrain.localPosition.y;
		    transform.localPosition = pos;
        }
	}
}
