/*
 * Turns drag events on a board point into calls on its prototypeBoard. dragStart disables the
 * board, shows targets and slows time. drag blocks pausing and updates the aim line.
 * InteractionEnd allows pausing again, re-enables the board, places the reflect, hides the targets
 * and speeds time back up. Start must run first, because it caches the Button and board script
 * that every handler uses.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.
using UnityEngine.Events;
using UnityEngine.EventSystems;

[System.Serializable]
public class gridPoint : MonoBehaviour {
	public GameObject boardObject; 
	public bool edgeLeft = true, edgeRight = true, edgeTop = true, edgeBottom = true, disabled;
	private Button button; 
	private prototypeBoard boardScript; 

	// Use this for initialization
	public virtual void Start () {
		button = GetComponent<Button> (); 
		boardScript = (prototypeBoard)boardObject.GetComponent (typeof(prototypeBoard));
	}
	
	// Update is called once per frame
	public virtual void Update () {

	}

	public virtual void interactionStart() {
	}

	public virtual void EnablePoint() {
		disabled = false; 
		foreach(Transform child in transform) {
			child.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Sets disabled, which makes all three drag handlers return early, and hides every direct
	/// child; EnablePoint reverses both.
	/// </summary>
	public virtual void DisablePoint() {
		disabled = true; 
		foreach(Transform child in transform) {
			child.gameObject.SetActive (false);
		}
	}

	public virtual void dragStart() {
		if (((puppeteer)boardScript.puppeteerObject.GetComponent (typeof(puppeteer))).PauseMenu.IsPaused || disabled)
			return;
		// Each handler acts only when the cached Button is interactable and the pause menu is not
		// paused.
		if (button.interactable) {
				boardScript.disableBoard (this.gameObject);
				boardScript.ShowTargets (this.gameObject);
				boardScript.SlowTime (this.gameObject);
		}
	}

	public virtual void InteractionEnd() {
		if (boardScript.puppeteerScript.PauseMenu.IsPaused || disabled)
			return; 
		if (button.interactable) {
			print ("Drag end" + (int) Time.timeSinceLevelLoad);
			boardScript.puppeteerScript.PauseMenu.CanPause = true; 
				boardScript.enableBoard ();
				boardScript.PlaceReflect ();
				boardScript.HideTargets ();
				boardScript.SpeedTime (); 
		}
	}

	public virtual void drag() {
		if (boardScript.puppeteerScript.PauseMenu.IsPaused || disabled)
			return;
		if (button.interactable) {
			boardScript.puppeteerScript.PauseMenu.CanPause = false; 
			boardScript.aimLineUpdate ();
		}
	}

	public virtual void Main () {
	}
}
