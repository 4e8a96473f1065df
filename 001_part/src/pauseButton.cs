/*
 * Toggles the game between frozen and normal speed and swaps the icon to match: the play sprite
 * while paused, the pause sprite while running.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class pauseButton : MonoBehaviour
{
	public Sprite playImage;
	public Sprite pauseImage;
	public GameObject iconObject;
	
	public virtual void Start()
	{
		
	}
	public virtual void Update()
	{
	}
	public virtual void Press()
	{
		// Only a scale of exactly 1 counts as running. Any other value, such as 0.001, is treated
		// as paused and resumes at 1.
		if(Time.timeScale == 1){
			Time.timeScale = 0;
			((Image)iconObject.GetComponent(typeof(Image))).sprite = playImage;
		}else{
			Time.timeScale = 1;
			((Image)iconObject.GetComponent(typeof(Image))).sprite = pauseImage;
		}
	}
}
