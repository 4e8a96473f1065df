/*
 * Palette button that plays a click sound, shows a tooltip while hovered, and changes the colour
 * or sprite of its surface Image.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class paletteButton : MonoBehaviour
{
	public GameObject surface;
	public AudioController audioControllerScript;
	public string clickAudioString;
	
	public int tooltipInt;
	public cursorScript cursorScriptLink;
	public paletteButton()
	{
		clickAudioString = "GUI_Button_Proceed";
	}
	public virtual void ClickSound()
	{
		// The sound plays at an offset from the audio controller object's transform, not from this
		// button.
		AudioController.Play(clickAudioString, new Vector3(0, 2, 2), audioControllerScript.gameObject.transform);
	}
	public virtual void Start()
	{
	}
	public virtual void OnHover()
	{
		cursorScriptLink.currentTooltip = tooltipInt;
	}
	public virtual void OnUnHover()
	{
		// -1 is the tooltip index that means no tooltip is shown.
		cursorScriptLink.currentTooltip = -1;
	}
	public virtual void SetColour( Color newColour )
	{
		((Image)surface.GetComponent(typeof(Image))).color = newColour;
	}
	public virtual void SetImage( Sprite newImage )
	{
		((Image)surface.GetComponent(typeof(Image))).sprite = newImage;
	}
}
