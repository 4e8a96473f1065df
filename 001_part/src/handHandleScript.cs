/*
 * Drives a pair of first-person arms from GvrController. Each Update copies the controller
 * orientation into testOrient, eases the body yaw and each shoulder, elbow and hand toward a pose
 * built from it, and aims the primary hand at cursorObject while its hose is active. GvrSettings
 * handedness picks the primary index, and a change during play moves the hose to the new side. The
 * SetUpHandsForAnimation coroutine sets isAnimating, which suspends that tracking during a shared
 * capsule clip, and ends by restoring interaction mode through AnimationComplete.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class handHandleScript : MonoBehaviour {
	public GameObject cutsceneObject;
	/// <summary>
	/// 0 means right-handed and 1 any other setting, as set by SetPrimaryHand. It indexes hands,
	/// hoses, buttonPresses, tubeGlows, lightGlows, shoulders and elbows, so each of these arrays
	/// needs an entry for both values.
	/// </summary>
	public int primaryHand = 0;
	public GameObject[] hands; 
	public bool test;
	/// <summary>
	/// Receives the controller orientation at the start of each Update; its local Euler angles then
	/// supply body yaw, arm pitch and hand roll for every pose.
	/// </summary>
	public GameObject testOrient; 
	public GameObject cameraObject; 
	/// <summary>
	/// True from the start of SetUpHandsForAnimation until SetUpHandsForInteraction clears it;
	/// while it is set, Update skips arm tracking but still moves the HUD.
	/// </summary>
	public bool isAnimating;
	public GameObject capsuleObject;
	public GameObject handHUDcanvas;
	public GameObject puppeteerObject;
	public GameObject[] hoses;
	public GameObject cursorObject;
	public GameObject[] buttonPresses;
	public GameObject[] tubeGlows; 
	public GameObject[] lightGlows; 
	/// <summary>
	/// Latches the AppButton state so the glow and press scales change only on press and release,
	/// not every frame.
	/// </summary>
	public bool buttonDown;
	public float xSpin, ySpin, zSpin;
	public bool playingGesture;
	public GameObject[] shoulders;
	public GameObject[] elbows;
	public float[] armLengths;
	AudioController audioControllerScript; 

	public virtual void SetPrimaryHand () {
		if (GvrSettings.Handedness == GvrSettings.UserPrefsHandedness.Right)
			primaryHand = 0; 
		else primaryHand = 1;
	}

	// Use this for initialization
	public virtual void Start () {
		GameObject audioControllerObject = GameObject.Find ("AudioController"); 
		audioControllerScript = (AudioController)audioControllerObject.GetComponent (typeof(AudioController)); 
		cutsceneObject = GameObject.Find ("pan_Cutscene"); 
		((cutsceneHandler)cutsceneObject.GetComponent (typeof(cutsceneHandler))).handHandlerObject = this.gameObject; 

	 	SetPrimaryHand (); 

		SetUpHandsForInteraction (primaryHand);

		// The loop runs over hands.Length, so hoses must have at least as many entries as hands.
		for (var i = 0; i < hands.Length; i++) {
			hoses [i].SetActive (false);
		}
	}
	
	/// <summary>
	/// Puts the primary hand in the hose-holding loop and hides the button-press model, then waits
	/// one frame before activating the hose; an active hose is what switches Update into aiming
	/// mode for that hand.
	/// </summary>
	public virtual IEnumerator DrawHose() {
		SetPrimaryHand (); 

		((Animator)hands [primaryHand].GetComponent(typeof(Animator))).Play ("holdingHoseLoop"); 
		buttonPresses [primaryHand].transform.localScale = Vector3.zero; 
		buttonDown = false;

		yield return null;

		hoses [primaryHand].SetActive (true);
	}

	public virtual void ShowHud() {
		((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).Show (); 
	}

	public virtual void HideHud() {
		((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).Hide (); 
	}

	/// <summary>
	/// Clears both sides whichever hand was primary.
	/// </summary>
	public virtual void HolsterHose() {
		hoses [0].SetActive (false);
		hoses [1].SetActive (false);
		((Animator)hands [0].GetComponent(typeof(Animator))).Play ("idle"); 
		((Animator)hands [1].GetComponent(typeof(Animator))).Play ("idle"); 
	}

	/// <summary>
	/// Clears isAnimating, so Update resumes tracking, and snaps this object to the controller's
	/// pitch and yaw with no roll and no easing.
	/// </summary>
	public virtual void SetUpHandsForInteraction(int newPrimaryHand) {
		isAnimating = false; 

		primaryHand = newPrimaryHand; 
		this.transform.localRotation = Quaternion.identity; 
		
		this.transform.Rotate (new Vector3 (testOrient.transform.localEulerAngles.x, testOrient.transform.localEulerAngles.y, 0));

		// Only the primary index acts: hand 0 anchors the score container on pivot x 1 at x -84,
		// hand 1 on pivot x 0 at x 55.
		for (var i = 0; i < hands.Length; i++) {
			if (i == primaryHand) {
				if (i == 0) {
					Vector2 newPivot = ((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).pivot;
					newPivot.x = 1;
					((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).pivot = newPivot;
					Vector2 newPosition = ((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).anchoredPosition;
					newPosition.x = -84;
					((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).anchoredPosition = newPosition;
				} else {
					Vector2 newPivot = ((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).pivot;
					newPivot.x = 0;
					((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).pivot = newPivot;
					Vector2 newPosition = ((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).anchoredPosition;
					newPosition.x = 55;
					((RectTransform)((handHUDscript)handHUDcanvas.GetComponent (typeof(handHUDscript))).scoreContainer.GetComponent (typeof(RectTransform))).anchoredPosition = newPosition;
				}
			}
		}
	}

	/// <summary>
	/// Holds playingGesture for the clip length listed for each known name. An unrecognised name
	/// leaves the wait at zero, so the flag clears almost at once while the Animators still get
	/// that name.
	/// </summary>
	public virtual IEnumerator PlayGesture(string animString) {
		playingGesture = true; 
		
		float time = 0; 
		
		if (animString == "shakeFist")
			time = 1.967f; 
		if (animString == "jazzHand")
			time = 3.633f; 
		if (animString == "pointForward")
			time = 1.967f; 
		if (animString == "thumbsDown")
			time = 2.367f; 
		if (animString == "thumbsUp")
			time = 2.367f; 
		if (animString == "wave")
			time = 2.633f; 
		
		for (var i = 0; i < hands.Length; i++) {
			((Animator)hands [i].GetComponent(typeof(Animator))).Play (animString); 
		}
		
		yield return new WaitForSeconds (time);
		
		playingGesture = false; 
	}
	
	/// <summary>
	/// Works in three phases of scaled time: 0.6 s to bring the hands forward and turn the body to
	/// startingRotation, then durationOfAnim plus 0.15 s for the clip, then 0.45 s to return. For
	/// example, durationOfAnim 2 takes 3.2 s before AnimationComplete.
	/// </summary>
	public virtual IEnumerator SetUpHandsForAnimation(float startingRotation, string triggerName, float durationOfAnim) {
		float timeTaken = 0.3f;
		isAnimating = true; 
		
		for (var i = 0; i < hands.Length; i++) {
			
			Vector3 startingRotHand = hands [i].transform.localEulerAngles;
			Vector3 startingPosHand = hands [i].transform.localPosition; 
			
			hands [i].transform.localRotation = Quaternion.identity; 
			// Mirrored ready pose: hand 0 gets x 0.5 and roll 45 degrees, hand 1 gets x -0.5 and
			// roll -45.
			hands [i].transform.localPosition = new Vector3 ((i*2-1)*-0.5f, -0.2f, 0.33f);
			hands [i].transform.Rotate (new Vector3 (0, 0, (i*2-1)*-45));
			
			// RotateFrom and MoveFrom jump the hand back to the recorded values and ease it to the
			// pose just set, so it does not visibly snap.
			iTween.RotateFrom(hands [i], iTween.Hash ("rotation", startingRotHand,
			                                          "time", timeTaken,
			                                          "delay", 0,
			                                          "islocal", true,
			                                          "easetype", "easeInOutQuad"));
			
			iTween.MoveFrom(hands[i], iTween.Hash ("position", startingPosHand,
			                                       "time", timeTaken,
			                                       "delay", 0,
			                                       "islocal", true,
			                                       "easetype", "easeInOutQuad"));
			
			
			hands [i].transform.parent = this.transform; 
		}
		
		Vector3 startingRotI = this.transform.localEulerAngles;
		
		
		this.transform.localRotation = Quaternion.identity; 
		this.transform.Rotate (new Vector3 (0, startingRotation, 0)); 
		
		iTween.RotateFrom (this.gameObject, iTween.Hash ("rotation", startingRotI,
		                                                 "time", timeTaken,
		                                                 "delay", 0,
		                                                 "islocal", true,
		                                                 "easetype", "easeInOutQuad"));
		
		
		yield return new WaitForSeconds (timeTaken * 2);
		
		
		
		// The capsule Animator, its sound and both hand Animators all use triggerName, so the same
		// clip name must exist on each.
		capsuleObject = GameObject.Find ("CapsuleInterior_Rig_EXPORT");
		
		((Animator)capsuleObject.GetComponent(typeof(Animator))).Play (triggerName);
		
		AudioController.Play ("CapsuleInterior_" + triggerName, this.transform.forward, transform); 

		for (var i = 0; i < hands.Length; i ++) {
			hands [i].transform.localPosition = new Vector3 (0, -2.26f, 0);
			hands [i].transform.localRotation = Quaternion.identity; 
			hands [i].transform.Rotate (new Vector3 (0, startingRotation, 0)); 
			
			((Animator)hands [i].GetComponent(typeof(Animator))).Play (triggerName); 
			
			// Unparented hands keep their world placement during the clip, so the body's later
			// turn back does not carry them along.
			hands [i].transform.parent = null;
		}
		
		yield return new WaitForSeconds (durationOfAnim + timeTaken * 0.5f);
		
		((Animator)capsuleObject.GetComponent(typeof(Animator))).Play ("idle"); 

		Vector3 startingRotationOfCameraObject = this.transform.localEulerAngles;
		this.transform.localRotation = Quaternion.identity; 
		this.transform.Rotate (new Vector3 (testOrient.transform.localEulerAngles.x, testOrient.transform.localEulerAngles.y, 0)); 
		
		iTween.RotateFrom (this.gameObject, iTween.Hash ("rotation", startingRotationOfCameraObject,
		                                                 "time", timeTaken,
		                                                 "delay", 0,
		                                                 "islocal", true,
		                                                 "easetype", "easeInOutQuad"));
		
		
		for (var i = 0; i < hands.Length; i++) {
			((Animator)hands [i].GetComponent(typeof(Animator))).Play ("idle"); 
			
			hands [i].transform.localRotation = Quaternion.identity; 
			// Builds a rest pose with x 0.55 or -0.55 and records it, then places the hand at (0,
			// 0, 8) with the controller's roll. The From tweens therefore ease from the rest pose
			// to that forward spot before the hand goes back under its elbow.
			hands [i].transform.localPosition = new Vector3 ((i*2-1)*-0.55f, -0.2f, 0.33f);
			hands [i].transform.Rotate (new Vector3 (0, 0, (i*2-1)*-45));
			
			Vector3 startingRotH = hands [i].transform.localEulerAngles;
			Vector3 startingPosH = hands [i].transform.localPosition; 
			
			
			hands [i].transform.localPosition = new Vector3 (0, 0, 8);
			
			
			hands [i].transform.localRotation = Quaternion.identity; 
			hands [i].transform.Rotate (Vector3.forward * testOrient.transform.localEulerAngles.z);
			
			iTween.RotateFrom(hands [i], iTween.Hash ("rotation", startingRotH,
			                                          "time", timeTaken,
			                                          "delay", 0,
			                                          "islocal", true,
			                                          "easetype", "easeInOutQuad"));
			
			iTween.MoveFrom(hands[i], iTween.Hash ("position", startingPosH,
			                                       "time", timeTaken,
			                                       "delay", 0,
			                                       "islocal", true,
			                                       "easetype", "easeInOutQuad"));
			
			
			hands [i].transform.parent = elbows [i].transform; 
		}
		
		yield return new WaitForSeconds (timeTaken * 1.5f);
		
		AnimationComplete (); 
	}

	public virtual void AnimationComplete() {
		SetUpHandsForInteraction (primaryHand);
	}

	// Update is called once per frame
	public virtual void Update () {
		// previousHand is read before SetPrimaryHand refreshes the index, so a handedness change
		// is caught in the same frame.
		int previousHand = primaryHand;
		SetPrimaryHand (); 

		testOrient.transform.rotation = GvrController.Orientation; 
		if (!isAnimating)	{
			if (previousHand != primaryHand) {
				// If the old side held the hose, the hose is holstered and drawn again on the new
				// primary hand; otherwise only the orientation and HUD layout are reset.
				if (hoses [previousHand].activeSelf) {
					HolsterHose (); 
					SetUpHandsForInteraction (primaryHand);
					
					StartCoroutine(DrawHose ());
				} else {
					SetUpHandsForInteraction (primaryHand);
				}
			}
			
			// Each transform is reset, given its target from scratch, then blended from its stored
			// value. The factor 15*deltaTime/timeScale cancels time scaling, so at 60 fps each
			// frame moves about 0.25 of the way even while time is slowed.
			Quaternion rot = this.transform.localRotation;
			this.transform.localRotation = Quaternion.identity; 
			
			float yRot = testOrient.transform.localEulerAngles.y; 
			float xRot = testOrient.transform.localEulerAngles.x;
			float zRot = testOrient.transform.localEulerAngles.z;
			
			this.transform.Rotate (new Vector3 (0, yRot, 0));
			
			this.transform.localRotation = Quaternion.Lerp (rot, this.transform.localRotation, 15*Time.deltaTime/Time.timeScale); 
			
			for (var i = 0; i < hands.Length; i ++) {
				Quaternion rotHand = hands [i].transform.localRotation;
				Vector3 posHand = hands [i].transform.localPosition;
				
				Quaternion rotElbow = elbows [i].transform.localRotation;
				Vector3 posElbow = elbows [i].transform.localPosition; 

				Quaternion rotShoulder = shoulders[i].transform.localRotation;
				Vector3 posShoulder = shoulders[i].transform.localPosition; 

				shoulders[i].transform.localRotation = Quaternion.identity; 
				elbows [i].transform.localRotation = Quaternion.identity; 
				hands [i].transform.localRotation = Quaternion.identity; 
				
				// The else branches bind like this. The primary hand aims at cursorObject when its
				// hose is active, and otherwise follows pitch with roll zRot. The other hand
				// follows pitch with roll -zRot during a gesture, and otherwise holds its elbow at
				// 60 degrees.
				if (i == primaryHand) 
				if (hoses[primaryHand].activeSelf) {
					hands[primaryHand].transform.LookAt(cursorObject.transform); 
					hands [primaryHand].transform.Rotate (Vector3.forward * testOrient.transform.localEulerAngles.z); 
					if (GvrController.AppButton) {
						if (!buttonDown) {
							buttonPresses[primaryHand].transform.localScale = new Vector3 (0.02604314f, 0.02604314f, 0.02604314f);
							tubeGlows[primaryHand].transform.localScale = new Vector3 (0.09f, 0.09f, 0.09f);
							lightGlows[primaryHand].transform.localScale = new Vector3 (0.15f, 0.15f, 0.15f);
							buttonDown = true; 
						}
					} else {
						if (buttonDown) {
							tubeGlows[primaryHand].transform.localScale = Vector3.zero;
							lightGlows[primaryHand].transform.localScale = Vector3.zero;
							buttonPresses[primaryHand].transform.localScale = Vector3.zero;
							buttonDown = false; 
						}
					}
				} else {
					// An Euler x above 270 is an upward tilt. It becomes a negative angle spread
					// over the joints: at x 330, signedXRot is -30, giving shoulder -4.5, elbow
					// -27 and hand -3. Any other pitch goes wholly to the shoulder.
					if (xRot > 270) {
						float signedXRot = (360-xRot)*-1; 
						shoulders [i].transform.Rotate (new Vector3 (signedXRot * 0.15f, 0, 0)); 
						elbows [i].transform.Rotate (new Vector3 (signedXRot * 0.9f, 0, 0)); 
						hands [i].transform.Rotate (new Vector3 (signedXRot * 0.1f, 0, 0)); 
					} else shoulders[i].transform.Rotate(new Vector3(xRot, 0, 0)); 
					hands [i].transform.Rotate (new Vector3 (0, 0, zRot)); 
				} else if (playingGesture) {
					if (xRot > 270) {
						float signedXRot = (360-xRot)*-1; 
						shoulders [i].transform.Rotate (new Vector3 (signedXRot * 0.15f, 0, 0)); 
						elbows [i].transform.Rotate (new Vector3 (signedXRot * 0.9f, 0, 0)); 
						hands [i].transform.Rotate (new Vector3 (signedXRot * 0.1f, 0, 0)); 
					} else shoulders[i].transform.Rotate(new Vector3(xRot, 0, 0)); 
					hands [i].transform.Rotate (new Vector3 (0, 0, -zRot)); 
				} else {
					elbows[i].transform.localRotation = Quaternion.identity; 
					elbows [i].transform.Rotate (new Vector3 (60, 0, 0)); 
				}
				
				hands [i].transform.localRotation = Quaternion.Lerp (rotHand, hands [i].transform.localRotation, 15*Time.deltaTime/Time.timeScale); 
				hands [i].transform.localPosition = Vector3.Lerp (posHand, hands [i].transform.localPosition, 3*Time.deltaTime/Time.timeScale); 
				
				elbows [i].transform.localRotation = Quaternion.Lerp (rotElbow, elbows [i].transform.localRotation, 15*Time.deltaTime/Time.timeScale); 
				elbows [i].transform.localPosition = Vector3.Lerp (posElbow, elbows [i].transform.localPosition, 3*Time.deltaTime/Time.timeScale); 
				
				shoulders[i].transform.localRotation = Quaternion.Lerp (rotShoulder, shoulders[i].transform.localRotation, 15*Time.deltaTime/Time.timeScale); 
				shoulders[i].transform.localPosition = Vector3.Lerp (posShoulder, shoulders[i].transform.localPosition, 3*Time.deltaTime/Time.timeScale); 
			}
		}

		// Runs even while animating. The HUD copies the primary hand's world rotation and
		// position, then adds the spin, with +ySpin and -zSpin for hand 0 and the reverse signs
		// for hand 1.
		handHUDcanvas.transform.localRotation = hands [primaryHand].transform.rotation;
		handHUDcanvas.transform.Rotate (new Vector3 (xSpin, (primaryHand*2-1)*-ySpin, (primaryHand*2-1)*zSpin));
		handHUDcanvas.transform.localPosition = hands [primaryHand].transform.position;
	}

	public virtual void Main () {
	}
}
