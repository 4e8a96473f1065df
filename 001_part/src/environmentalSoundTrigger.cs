/*
 * Plays audioString at a randomly chosen entry of locations, waiting a random delay from
 * delayRange between plays.
 */
using UnityEngine;

[System.Serializable]
public class environmentalSoundTrigger : MonoBehaviour {

private AudioController audioControllerScript;
public string audioString;
public Vector2 delayRange;
public Vector3[] locations;

private float nextFireTime;

public void Start() {
	GameObject audioController = GameObject.Find("AudioController");
	audioControllerScript = audioController.GetComponent(typeof(AudioController)) as AudioController;
}

public void Update () {
	if(Time.time > nextFireTime) {
		// nextFireTime starts at 0, so the first sound plays on the first Update; delayRange (2,
		// 5) then waits between 2 and 5 seconds.
		nextFireTime = Time.time + Random.Range(delayRange.x, delayRange.y);
		AudioController.Play(audioString, locations[Random.Range(0, locations.Length)], audioControllerScript.gameObject.transform);
	}
}
}
