/*
 * Hides a ship at start by shrinking it to zero scale. After warpInTime seconds it plays a warp
 * sound once, restores the saved scale, and tweens in from a pose ten times wider and shifted 100
 * units along its right axis. From then on, every frame spins two spinner objects in opposite
 * directions and orbits the ship around a fixed point.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.Audio;

public class shipAnimation : MonoBehaviour {

	public GameObject Spinner1;
	public GameObject Spinner2;
	public float warpInTime;
	private float startTime;
	private bool hasWarped;
	private Vector3 startingScale;
	private AudioController audioControllerScript;
	// Use this for initialization
	public virtual void Start () {
		var audioController = GameObject.Find("AudioController");
		audioControllerScript = audioController.GetComponent(typeof(AudioController)) as AudioController;
		startTime = Time.time;
		startingScale = transform.localScale;
		
		transform.localScale = new Vector3(0,0);
	}
	
	// Update is called once per frame
	public virtual void Update () {
	
		// Time.time minus startTime counts seconds since Start, so a warpInTime of 3 keeps the
		// ship invisible for its first three seconds.
		if(Time.time - startTime > warpInTime)
		{
			if(!hasWarped)
			{
				AudioController.Play("ShipInterior_WarpDrive_End_L",transform.position,audioControllerScript.gameObject.transform,1,0,0.17f);
				// The scale is restored before ScaleFrom so that the tween ends at the original
				// size instead of at zero.
				transform.localScale = startingScale;
				iTween.ScaleFrom(gameObject, iTween.Hash("scale", new Vector3(startingScale.x*10, startingScale.y, startingScale.z), "time"	, 1f, "delay", 0, "islocal", true, "easetype", "easeInQuad"));
				iTween.MoveFrom(gameObject, iTween.Hash("position", transform.localPosition + transform.right*100, "time", 1f, "delay", 0, "islocal", true, "easetype", "easeInQuad"));
				// hasWarped makes the sound and tweens run only once, while spinning and orbiting
				// continue every frame.
				hasWarped = true;
			}
			Spinner1.transform.Rotate(new Vector3(Time.deltaTime*10,0,0));
			Spinner2.transform.Rotate(new Vector3(-Time.deltaTime*10,0,0));
			transform.RotateAround(new Vector3(-16,0,0),Vector3.up, Time.deltaTime*2.6f);
		}
	}
}
