/*
 * Plays and stops music clips through AudioController, treating every playing object in the
 * "music" category as current music. A timed clip is stopped later by Update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[System.Serializable]
public class musicHandlerV2 : MonoBehaviour
{
	public AudioController audioControllerScript;
	/// <summary>
	/// Stop time is in whole seconds of game time. A value of -1 means that no timed stop is
	/// pending.
	/// </summary>
	int timeOfMusicStop;
	public musicHandlerV2()
	{
		timeOfMusicStop = -1;
	}
	public virtual void Start()
	{
		playMusic("opening", 0, true);
	}
	public virtual void Update()
	{
		if(timeOfMusicStop > 0)
		{
			if(Time.time > timeOfMusicStop)
			{
				killCurrentMusic();
				timeOfMusicStop = -1;
			}
		}
	}
	public virtual void killCurrentMusic()
	{
		List<AudioObject>  playingAudioObjects = AudioController.GetPlayingAudioObjects(false);
		for (int i = 0; i < playingAudioObjects.Count; i++)
		{
			if(playingAudioObjects[i].category.Name == "music")
				playingAudioObjects[i].Stop();
		}
	}
	public virtual void playMusic( string loop, float duration, bool overide )
	{
		bool  canPlay = true;
		// Without override, any music already playing blocks the new clip.
		if(!overide)
		{
			List<AudioObject>  playingAudioObjects = AudioController.GetPlayingAudioObjects(false);
			for (int i = 0; i < playingAudioObjects.Count; i++)
			{
				if(playingAudioObjects[i].category.Name == "music")
					canPlay = false;
			}
		}
		if(canPlay)
		{
			killCurrentMusic();
			AudioController.Play(loop, new Vector3(0, 2, 0), transform);
			// The stop time is truncated: with Time.time at 12.7 and a duration of 5, 17.7 becomes
			// 17, so the clip stops at 17 seconds.
			if(duration > 0)
				timeOfMusicStop = (int) (Time.time + duration);
			else
				timeOfMusicStop = -1;
		}
	}
	public virtual void StopMusic( string loop )
	{
		List<AudioObject>  playingAudioObjects = AudioController.GetPlayingAudioObjects(false);
		for (int i = 0; i < playingAudioObjects.Count; i++)
		{
			// Stops only the music objects whose audioID matches loop and leaves other music
			// playing.
			if(playingAudioObjects[i].category.Name == "music" && playingAudioObjects[i].audioID == loop)
				playingAudioObjects[i].Stop();
		}
	}
}
