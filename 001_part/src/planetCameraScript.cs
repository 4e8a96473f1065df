/*
 * Resizes this camera's viewport every frame to a box centred on the screen, shifted by
 * positionRelativeToCenter. The box is either full width or cameraBox wide.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class planetCameraScript : MonoBehaviour
{
	public bool fillsWidth;
	public Vector2 cameraBox;
	public Vector2 positionRelativeToCenter;
	Camera cameraScript;
	
	public planetCameraScript()
	{
		fillsWidth = true;
	}
	public virtual void Start()
	{
		cameraScript = GetComponent<Camera>();
	}
	public virtual void Update()
	{
		// Integer division comes first, so a width of 1921 gives 960.
		Vector2  halfScreen = new Vector2(Screen.width/2, Screen.height/2);
		Vector2 boxSize = new Vector2(0, 0);
		if(fillsWidth)
			boxSize = new Vector2(Screen.width, cameraBox.y);
		else
			boxSize = new Vector2(cameraBox.x, cameraBox.y);
		// For a 1920×1080 screen, with fillsWidth on, cameraBox.y 400 and offset (0, 100), the
		// rect is x 0, y 440, width 1920, height 400.
		cameraScript.pixelRect = new Rect(halfScreen.x + positionRelativeToCenter.x - boxSize.x/2, halfScreen.y + positionRelativeToCenter.y - boxSize.y/2, boxSize.x, boxSize.y);
	}
}
