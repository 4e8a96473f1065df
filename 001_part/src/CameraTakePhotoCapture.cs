using UnityEngine;

/// <summary>
/// The camera screen's photo: SetupScreen takes focus and shows the viewfinder, TakePhoto saves the
/// viewfinder's picture through CaptureAndSave and hands back to the screen it came from.
/// </summary>
public partial class cameraTakePhoto : MonoBehaviour {
	public void SetupScreen (GameObject previousScreen) {
		returnScreen = previousScreen;
		hasFocus = true;
		viewFinder.SetActive(true);
		foreach (GameObject part in cursorParts) {
			part.SetActive(true);
		}
	}

	public void TakePhoto () {
		hasFocus = false;
		captureObjectScript.SaveTextureToGallery(viewFinderTex);
		viewFinder.SetActive(false);
		foreach (GameObject part in cursorParts) {
			part.SetActive(false);
		}
		GetComponent<UIpanel>().transitionOut();
		returnScreen.GetComponent<UIpanel>().transitionIn();
	}
}
