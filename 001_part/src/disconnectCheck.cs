/*
 * Shows the capsule object while the controller state is Disconnected or Error and hides it
 * otherwise.
 */
using UnityEngine;

[System.Serializable]
public class disconnectCheck : MonoBehaviour {
public GvrController controller;	
private bool disconnected;
public GameObject capsule;

// Use this for initialization
public void Start () {
	if (!controller) {
		// Falls back to finding GvrControllerMain in the scene; the checks below read the static
		// GvrController.State.
		controller = GameObject.Find("GvrControllerMain").GetComponent(typeof(GvrController)) as GvrController;
	}
	capsule.SetActive(false);
	disconnected = false;
}

// Update is called once per frame
public void Update () {
	// The disconnected flag makes each SetActive call happen only when the state changes.
	if (!disconnected && (GvrController.State == GvrConnectionState.Disconnected || 
	    GvrController.State == GvrConnectionState.Error)) {
	    	disconnected = true;
			capsule.SetActive(true);
		}

	if (disconnected && (GvrController.State != GvrConnectionState.Disconnected && 
				        GvrController.State != GvrConnectionState.Error)) {
		disconnected = false;
		capsule.SetActive(false);
		}
	}
}
