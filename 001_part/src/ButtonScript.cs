/*
 * Styles a UI button and backs its events. Start tints the top and bottom images with colour and,
 * when localizeString is set, points the text at a localisation term; the remaining public methods
 * set the cursor's tooltip and play the click sound.
 */
using UnityEngine;

public class buttonScript : MonoBehaviour {
	public Color colour;
	public bool isTextButton;
	public GameObject bottomObject;
	public GameObject topObject;
	public GameObject textObject;
	public GameObject iconObject;
	public string localizeString;
	public int localizeVariantCount;
	public AudioController audioControllerScript;
	public cursorScript cursorScriptRef;
	public string clickAudioString = "GUI_Button_Proceed";
	
	// Use this for initialization
	public void Start () {
		UpdateContents();
		if (!string.IsNullOrEmpty(localizeString)) {
			ChangeText(localizeString, localizeVariantCount);
		}
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void UpdateContents() {
		if (topObject == null) {
		} else {
			topObject.GetComponent<UnityEngine.UI.Image>().color = colour;
		}
		if (bottomObject == null) {
		} else {
			// The bottom image takes colour's RGB but keeps its own alpha, so a half-transparent
			// bottom stays half-transparent.
			float oldAlpha = bottomObject.GetComponent<UnityEngine.UI.Image>().color.a;
			bottomObject.GetComponent<UnityEngine.UI.Image>().color = colour;
			bottomObject.GetComponent<UnityEngine.UI.Image>().color = new Color(bottomObject.GetComponent<UnityEngine.UI.Image>().color.r, bottomObject.GetComponent<UnityEngine.UI.Image>().color.g, bottomObject.GetComponent<UnityEngine.UI.Image>().color.b, oldAlpha);
		}
	}
	
	public void ChangeText(string termString, int locCount) {
		if (textObject) {
			// With locCount above zero a random variant is used: term "Play" with 3 gives Play0,
			// Play1 or Play2, since integer Random.Range excludes its maximum.
			if (locCount > 0) {
				int randSpot = Random.Range(0, locCount);
				textObject.GetComponent<I2.Loc.Localize>().SetTerm(termString + randSpot,termString + randSpot);
			} else {
				textObject.GetComponent<I2.Loc.Localize>().SetTerm(termString,termString);
			}
		}
	}
	
	public void TooltipShow(int IDint) {
		// Offsets the ID by 150, e.g. 2 becomes 152; TooltipHide sets -1.
		cursorScriptRef.currentTooltip = IDint + 150;
	}
	
	public void TooltipHide() {
		cursorScriptRef.currentTooltip = -1;
	}
	
	public void ClickSound () {
		AudioController.Play(clickAudioString , new Vector3(0,2,2), audioControllerScript.gameObject.transform);
	}
}
