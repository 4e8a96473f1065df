using UnityEngine;

public partial class cameraTakePhoto : MonoBehaviour {
	public CaptureAndSave captureObjectScript;

	bool hasFocus;
	GameObject returnScreen;

	public GameObject cursorPivot;
	public GameObject viewFinder;
	public Camera viewFinderCam;
	public GameObject[] cursorParts;
	
	public Texture2D viewFinderTex;
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		// Only active while hasFocus, which SetupScreen sets and TakePhoto clears.
		if (hasFocus) {
			bool runButtonPressed = Input.GetButton("test");
			if (GvrController.State == GvrConnectionState.Connected) {
				
				// A connected Daydream controller's click overrides the test button.
				runButtonPressed = GvrController.ClickButton;
			}
			if (runButtonPressed) {
				TakePhoto();
			}
		}
	}
}
