using UnityEngine;

/// <summary>
/// helper class used for calling TakeScreenshot() function in the preview controller, after
/// a button is pressed
/// </summary>
public class FBGSS : ELVEVIOAnchoredButton {
	/// <summary>
	/// Must be assigned in the inspector; ButtonPressed uses it without a null check.
	/// </summary>
	public ELVEVIOPreviewController Previewer;

	protected override void Start () {
		base.Start();

		if (Previewer == null) {
			Debug.LogError (" : Previewer not linked up", this.gameObject);
		}
	}

	protected override void ButtonPressed () {
		// The screenshot runs as a coroutine on the previewer, so it keeps going after this
		// button's frame.
		Previewer.StartCoroutine(Previewer.TakeScreenshot());
	}
}
