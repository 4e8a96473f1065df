/*
 * Plays looping music through an AudioMixer and swaps the ambient loop to match the environment
 * reported by surfaceGenerator. Environment 1 uses loop 4 on channel "music4", and environment 2
 * uses loop 1 on "music1". Start begins both loops with their channels muted. Each frame, once the
 * current track has stopped, Update compares the environment with the remembered location and, on
 * a change, fades the old channel out and brings the new one up. Fades run through iTween, which
 * calls the musicNFade methods by name.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


[System.Serializable]
public class musicHandler : MonoBehaviour
{
	public AudioSource[] musicLoops;
	public UnityEngine.Audio.AudioMixer mixer;

	private int currentTrack;

	public GameObject surfaceGeneratorObject;
	public GameObject puppeteerObject;

	private surfaceGenerator surfaceGeneratorScript;
	private puppeteer puppeteerScript;

	private float surfaceGradient;
	private int currentLocation;
	


	// Use this for initialization
	public virtual void Start()
	{
		currentTrack = 0;

		surfaceGeneratorScript = surfaceGeneratorObject.GetComponent<surfaceGenerator>();
		puppeteerScript = puppeteerObject.GetComponent<puppeteer>();
		
		musicLoops[1].Play();
		musicLoops[4].Play();
		// -80 dB is used as silence; PlayCorrectAmbient checks for it with <= -80.
		mixer.SetFloat("music1",-80);
		mixer.SetFloat("music3",-80);
		mixer.SetFloat("music4",-80);




	}


	public virtual void KillAmbientMusic()
	{
		// Stops running tweens so an earlier fade stops writing to the channel while this one
		// ramps it down over 10 seconds.
		iTween.Stop(gameObject);

		float currentVolume = 0f;

		if (currentLocation == 1)
		{
			mixer.GetFloat("music4", out currentVolume);
			iTween.ValueTo(gameObject, iTween.Hash("to", -80, "from", currentVolume, "time", 10f, "delay", 0, "onupdate", "music4Fade"));
		}
		if (currentLocation == 2)
		{
			mixer.GetFloat("music1", out currentVolume);
			iTween.ValueTo(gameObject, iTween.Hash("to", -80, "from", currentVolume, "time", 10f, "delay", 0, "onupdate", "music1Fade"));
		}
	}

	public virtual void PlayCorrectAmbient(bool shouldRestart)
	{
		float currentVolume = 0f;

		currentLocation = surfaceGeneratorScript.currentEnvironment;

		if (currentLocation == 1)
		{
			mixer.GetFloat("music4", out currentVolume);

			// A silent channel being restarted plays from the start at 0 dB. Otherwise it ramps
			// from its current level, such as -30, up to 0 over 2 seconds.
			if (currentVolume <= -80 && shouldRestart)
			{
				musicLoops[4].Play();
				mixer.SetFloat("music4", 0);
			}
			else
			{
				iTween.ValueTo(gameObject, iTween.Hash("to", 0, "from", currentVolume, "time", 2f, "delay", 0, "onupdate", "music4Fade"));
			}
		}
		if (currentLocation == 2)
		{
			mixer.GetFloat("music1", out currentVolume);

			if (currentVolume <= -80 && shouldRestart)
			{
				musicLoops[1].Play();
				mixer.SetFloat("music1", 0);
			}
			else
			{
				iTween.ValueTo(gameObject, iTween.Hash("to", 0, "from", currentVolume, "time", 2f, "delay", 0, "onupdate", "music1Fade"));
			}
		}
	}

	// Update is called once per frame
	public virtual void Update()
	{
		if (musicLoops[currentTrack].isPlaying)
			return;

		if (currentLocation == surfaceGeneratorScript.currentEnvironment)
			return;

		iTween.Stop(gameObject);
		KillAmbientMusic();
		PlayCorrectAmbient(true);
	}

	public virtual void TriggerPunchTrack(int trackNo)
	{
		if (musicLoops[currentTrack].isPlaying)
			return;

		iTween.Stop(gameObject);

		KillAmbientMusic();

		musicLoops[trackNo].Play();

		currentTrack = trackNo;
		// -1 matches no environment, so once the punch track ends, Update chooses the ambient loop
		// again.
		currentLocation = -1;
	}

	public virtual void UpdateSurfaceGradient(float newAmount, float timeToBlend)
	{

	}

	/// <summary>
	/// iTween's "onupdate" calls this by its name string, so renaming it stops the fades.
	/// </summary>
	public virtual void music1Fade(float newValue)
	{
		mixer.SetFloat("music1", newValue);
	}

	public virtual void music3Fade(float newValue)
	{
		mixer.SetFloat("music3", newValue);
	}

	public virtual void music4Fade(float newValue)
	{
		mixer.SetFloat("music4", newValue);
	}

}
