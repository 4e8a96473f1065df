/*
 * Pause overlay: it opens its own UIpanel, fades out the puppeteer's current panel and slows time.
 * UnPause reverses each of these steps. IsPaused guards both calls, so repeated calls change
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class pauseScreen : MonoBehaviour
{
	public GameObject Capsule;
	public bool IsPaused;
	public float TimescaleOnReturn;
	public bool CanReturnMuseum;
	public bool CanPause;
	public puppeteer PuppeteerScript;
	public GameObject MuseumButton;
	public cursorScript CursorScript;
	UIpanel UIPanel;
	
	public virtual void Start()
	{
		Capsule.SetActive(false);
		UIPanel = ((UIpanel)GetComponent(typeof(UIpanel)));
	}
	public virtual void Update()
	{
	}
	public virtual void PauseButton()
	{
		if(!IsPaused)
			Pause();
		else
			UnPause();
	}
	public virtual void Pause()
	{
		// Without this guard a second Pause would save 0.001 as the speed to return to, and the
		// game would stay slowed after unpausing.
		if(IsPaused || !CanPause)
			return;
		UIPanel.transitionInFast();
		IsPaused = true;
		Capsule.SetActive(true);
		// The previous time scale is saved so that UnPause can restore it, instead of forcing it
		// to 1.
		TimescaleOnReturn = Time.timeScale;
		Time.timeScale = 0.001f;
		MuseumButton.SetActive(CanReturnMuseum);
		PuppeteerScript.CurrentPanel.transitionAlphaOut();
		CursorScript.HideToolTip();
	}
	public virtual void UnPause()
	{
		if(!IsPaused)
			return;
		IsPaused = false;
		Capsule.SetActive(false);
		UIPanel.transitionOut();
		PuppeteerScript.CurrentPanel.transitionAlphaIn();
		Time.timeScale = TimescaleOnReturn;
		CursorScript.HideToolTip();
	}
	public virtual void ReturnToMuseum()
	{
		// Unpausing first restores the time scale before the puppeteer takes every panel out.
		UnPause();
		PuppeteerScript.AllTransitionOut();
		CursorScript.HideToolTip();
	}
}
