/*
 * Plays a named sound through the AudioController. It plays at Start unless the sound waits for
 * interaction; it then plays when PlaySound is called, attached to parentObject if one is set,
 * otherwise at audioPosition under the AudioController object.
 */
using UnityEngine;

[System.Serializable]
public class cutsceneAudio : MonoBehaviour {

	public string audioString;
	public GameObject parentObject;
	public Vector3 audioPosition;
	public bool waitsForInteraction;
	private AudioController audioControllerScript;
	
	public void Start () {
	
		// Requires a scene object named "AudioController" carrying that component.
		audioControllerScript = (AudioController)GameObject.Find("AudioController").GetComponent(typeof(AudioController));
		if(waitsForInteraction == false)
		{
			PlaySound();
		}
		
	}

	public void KillSound()
	{
		// Stops by name, so every playing instance of that sound name is affected.
		AudioController.Stop(audioString);
	}
	
	public void PlaySound()
	{
		if(parentObject == null)
		{
			AudioController.Play(audioString,audioPosition,((audioControllerScript.gameObject.transform)),1f,0,0.17f);
		}
		else
		{
			AudioController.Play(audioString,parentObject.transform.position,parentObject.transform,1f,0,0.17f);
		}
	}
	
	public void Update () {
	
	}
}
