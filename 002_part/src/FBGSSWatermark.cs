using UnityEngine;

/// <summary>
/// handles the rendering of the SS watermark, used in FBGSS. Will only render when FBGSS takes in its Screenshot.
/// </summary>
public class FBGSSWatermark : MonoBehaviour {
	public Texture2D Image;
	public Vector2 Offset;

	/// <summary>
	/// Image is required; OnGUI reads its size without a null check.
	/// </summary>
	void Start() {
		if (Image == null) {
			Debug.LogError ("FBGSSWatermark: Not all variables linked up in inspector", this.gameObject);
		}
			
	}

	void OnGUI() {

		//draw the image in the lower right corner of the screen.
		if (ELVEVIOPreviewController.AwaitingSS) {
			// Offset is added to the bottom-right corner, so negative values move the image up and
			// left from the screen edge.
			GUI.DrawTexture(new Rect(Screen.width + Offset.x - Image.width, Screen.height + Offset.y - Image.height, Image.width, Image.height), Image);
		}
	}
}
