using UnityEngine;
using Steamworks;

public class timerPulse : MonoBehaviour {
	public AudioController audioControllerScript;

	// Use this for initialization
	public virtual void Start () {
	
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	/// <summary>
	/// Plays the timer alert at this object's position, parented under the audio controller's
	/// transform.
	/// </summary>
	public virtual void Bing()
	{
		AudioController.Play("Gameplay_GUI_Timer_Alert",transform.position,audioControllerScript.gameObject.transform);
	}
}
