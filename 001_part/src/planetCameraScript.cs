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
	/// <summary>
	/// Recomputed every frame, so the viewport follows window resizes.
	/// </summary>
	public virtual void Update()
	{
		Vector2  halfscreen1 = new Vector2(Screen.width/2, Screen.height/2);
		Vector2 boxSize1 = new Vector2(0, 0);
		if(fillsWidth)
			boxSize1 = new Vector2(Screen.width, cameraBox.y);
		else
			boxSize1 = new Vector2(cameraBox.x, cameraBox.y);
		// Centres the box on the screen plus an offset; for example a 1920-wide screen with a
		// 400-high box and no offset spans y 340..740 at 1080 high.
		cameraScript.pixelRect = new Rect(halfscreen1.x + positionRelativeToCenter.x - boxSize1.x/2, halfscreen1.y + positionRelativeToCenter.y - boxSize1.y/2, boxSize1.x, boxSize1.y);
	}
}
