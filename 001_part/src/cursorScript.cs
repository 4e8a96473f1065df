/*
 * Runs the pointer and tooltip for a curved VR canvas every frame. A tooltip index change starts a
 * grow or shrink animation of the tooltip panel. The click state comes from the Daydream
 * controller when connected, otherwise from the "test" button, and is handed to CurvedUI. The app
 * button toggles pause. This object is turned toward the controller's orientation, or the camera's
 * rotation, and its forward ray becomes the canvas's controller ray.
 */
using UnityEngine;
using CurvedUI;

using I2.Loc;
using UnityEngine.UI;

[System.Serializable]
public class cursorScript : MonoBehaviour
{
	public GameObject controllerPivot;
	public GameObject cameraObject;
	public GameObject primaryCanvasObject;
	public GameObject cursorObject;
	private CurvedUISettings primaryCanvasSettings;

	public Ray myRay;

	//keyboard when no gvr active
	public bool spacePressed;

	private RectTransform pointerRect;

	private RectTransform tooltipContainerRect;
	public GameObject tooltipContainer;
	public Localize tooltipText;
	public Text tooltipTextBox;
	public Image tooltipContainerImage;

	/// <summary>
	/// -1 means no tooltip. Other values index the Tooltips list.
	/// </summary>
	public int currentTooltip = -1;
	public int lastTooltip;
	/// <summary>
	/// Entries 0 to 149 are mod names and the additional tooltips follow, e.g. index 152 is
	/// additionalTooltips[2].
	/// </summary>
	private UnityScript.Lang.Array Tooltips;
	public string[] additionalTooltips;
	/// <summary>
	/// -1 shrinks, 1 grows, 0 idles.
	/// </summary>
	private int tooltipScaleChange;

	public pauseScreen PauseScreen;

	public void Start()
	{
		primaryCanvasSettings = (CurvedUISettings)primaryCanvasObject.GetComponent(typeof(CurvedUISettings));
		pointerRect = (RectTransform)cursorObject.GetComponent(typeof(RectTransform));

		tooltipContainerRect = (RectTransform)tooltipContainer.GetComponent(typeof(RectTransform));
		tooltipContainerImage =(Image) tooltipContainer.GetComponent(typeof(Image));

		UpdateTooltips();
	}
	public void UpdateTooltips()
	{
		Tooltips = new UnityScript.Lang.Array();
		for (int i = 0; i < 150; i++)
		{
			// The text is read back from tooltipTextBox right after SetTerm, so this relies on
			// Localize writing the translation into that box at once.
			tooltipText.SetTerm("UI_MOD_NAME_"+i,"UI_MOD_NAME_"+i);
			Tooltips.Push(tooltipTextBox.text); 
		}
		for (int i = 0; i < additionalTooltips.Length; i++)
		{
			tooltipText.SetTerm(additionalTooltips[i],additionalTooltips[i]);
			Tooltips.Push(tooltipTextBox.text); 
		}
	}


	public void HideToolTip()
	{
		tooltipScaleChange = -1;
		Color textColour = tooltipTextBox.color;
		textColour.a = 0;
		tooltipTextBox.color = textColour;
	}

	public void ShowToolTip()
	{
		// currentTooltip must be below the list's length, 150 plus the additional tooltips.
		tooltipTextBox.text = (string)Tooltips[currentTooltip];
		tooltipScaleChange = 1;
	}

	public void Update()
	{
		// Show or hide runs only on the frame the index changes, because lastTooltip is updated at
		// the end of Update.
		if(lastTooltip == currentTooltip)
		{

		}
		else
		{
			if(currentTooltip == -1)
			{
				HideToolTip();
			}
			else
			{
				ShowToolTip();
			}
		}

		if(tooltipScaleChange == -1)
		{
			if(tooltipContainerRect.sizeDelta.y > 0)
			{
				Vector2 containerSize = tooltipContainerRect.sizeDelta;
				// deltaTime divided by timeScale recovers unscaled time, so the panel keeps its
				// speed when the game is slowed. At 640 per second, the full 64 height takes a
				// tenth of a second.
				containerSize.y = tooltipContainerRect.sizeDelta.y - 640 * (Time.deltaTime / Time.timeScale);
				tooltipContainerRect.sizeDelta = containerSize;
				Color containerColour = tooltipContainerImage.color;
				containerColour.a = tooltipContainerImage.color.a - 10 * (Time.deltaTime / Time.timeScale);
				tooltipContainerImage.color = containerColour;
			}
			else
			{
				// Clamps at 0 so the last step cannot leave a negative height.
				Vector2 containerSize = tooltipContainerRect.sizeDelta;
				containerSize.y = 0;
				tooltipContainerRect.sizeDelta = containerSize;
				tooltipScaleChange = 0;
				Color containerColour = tooltipContainerImage.color;
				containerColour.a = 0;
				tooltipContainerImage.color = containerColour;
			}
		}
		else if(tooltipScaleChange == 1)
		{
			if(tooltipContainerRect.sizeDelta.y < 64)
			{
				Vector2 containerSize = tooltipContainerRect.sizeDelta;
				containerSize.y = tooltipContainerRect.sizeDelta.y + 640 * (Time.deltaTime / Time.timeScale);
				tooltipContainerRect.sizeDelta = containerSize;
				Color containerColour = tooltipContainerImage.color;
				containerColour.a = tooltipContainerImage.color.a + 10 * (Time.deltaTime / Time.timeScale);
				tooltipContainerImage.color = containerColour;
			}
			else
			{
				Vector2 containerSize = tooltipContainerRect.sizeDelta;
				containerSize.y = 64;
				tooltipContainerRect.sizeDelta = containerSize;
				tooltipScaleChange = 0;
				// Text becomes visible only once the panel is fully open. HideToolTip clears it at
				// once when shrinking.
				Color textColour = tooltipTextBox.color;
				textColour.a = 1;
				tooltipTextBox.color = textColour;
				Color containerColour = tooltipContainerImage.color;
				containerColour.a = 1;
				tooltipContainerImage.color = containerColour;
			}
		}
		lastTooltip = currentTooltip;

		spacePressed = Input.GetButton("test");

		if(GvrController.State == GvrConnectionState.Connected)
		{
			// If a controller is connected, set the active device for ClickButton checks.
			CurvedUIInputModule.CustomRayButtonPressed = GvrController.ClickButton;

			if (GvrController.AppButtonDown)
			{

				if(PauseScreen.IsPaused)
				{
					PauseScreen.UnPause();
				}
				else
				{
					PauseScreen.Pause();
				}
			}
			
		}
		else
		{
			// Without a controller, holding the "test" button acts as the click.
			CurvedUIInputModule.CustomRayButtonPressed = spacePressed;
		}

		if(Application.isEditor && Input.GetButtonDown("app"))
		{
			if(PauseScreen.IsPaused)
			{
				PauseScreen.UnPause();
			}
			else
			{
				PauseScreen.Pause();
			}
		}

		if(CurvedUIInputModule.CustomRayButtonPressed)
		{
			// The pointer grows from 15 to 60 while the click is held.
			pointerRect.sizeDelta = new Vector3(60,60,1);
		}
		else
		{
			pointerRect.sizeDelta = new Vector3(15,15,1);
		}

		Quaternion targetRotation = Quaternion.identity;

		if(GvrController.State == GvrConnectionState.Connected)
		{
			targetRotation = GvrController.Orientation;
		}
		else
		{
			targetRotation = cameraObject.transform.rotation;
		}

		// The lerp starts from the pivot's rotation, not this object's. At 60 fps with timeScale
		// 1, t is 0.5, and values above 1 snap straight to the target.
		this.transform.rotation = Quaternion.Lerp(controllerPivot.transform.rotation,targetRotation,30 * Time.deltaTime / Time.timeScale);
		this.transform.localPosition = cameraObject.transform.position;

		// CurvedUI reads this ray for pointer hits on the canvas.
		myRay = new Ray(this.transform.position,this.transform.forward);
		primaryCanvasSettings.CustomControllerRay = myRay;

		if(GvrController.ClickButtonDown)
		{

		}



	}

}
