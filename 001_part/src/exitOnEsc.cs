/*
 * Quits the application when the Escape key is pressed.
 */
using UnityEngine;

[System.Serializable]
public class exitOnEsc : MonoBehaviour {

public void Start () {

}

public void Update () {
	if (Input.GetKeyDown(KeyCode.Escape)) {
		Application.Quit();
	}
}
}
