using UnityEngine;

/// <summary>
/// sets the preview models camera to different positions, uses ELVEVIORange panel.
/// </summary>
public class ELVEVIOViewSelector : ELVEVIORangePanel {
	public ELVEVIOPreviewController ModelPreviewer;

	protected override void Start() {
		// Six views, indexes 0 to 5; set before base.Start so the range panel starts with it.
		MaxIndex = 5;

		base.Start();

		if (ModelPreviewer == null)	{
			Debug.LogError("ELVEVIOViewSelector: Preview controller not linked up in inspector", this.gameObject);
		}
	}

	protected override string GetBodyText() {
		string viewText = "CAMERA\n";
		// Label follows the previewer's current view, not CurIndex, so it shows where the camera
		// really is.
		switch(ModelPreviewer.CurView) {
		case ELVEVIOViews.Default:
			viewText += "Free Roaming";
			break;
		case ELVEVIOViews.IsoLeft:
			viewText += "Fixed Isometric Left";
			break;
		case ELVEVIOViews.IsoRight:
			viewText += "Fixed Isometric Right";
			break;
		case ELVEVIOViews.ObliqueFront:
			viewText += "Fixed Oblique Front";
			break;
		case ELVEVIOViews.ObliqueRear:
			viewText += "Fixed Oblique Rear";
			break;
		case ELVEVIOViews.ThirdPerson:
			viewText += "Free Third Person";
			break;
		}

		return viewText;
	}

	protected override void ChangeIndexTo (int newIndex) {
		base.ChangeIndexTo(newIndex);

		//go to a new camera location now
		switch (CurIndex) {
		case (int)ELVEVIOViews.Default:
			ModelPreviewer.MoveCameraToFree();
			break;
		case (int)ELVEVIOViews.ThirdPerson:
			ModelPreviewer.MoveToThirdPerson();
			break;
		case (int)ELVEVIOViews.IsoLeft:
			ModelPreviewer.MoveToIsometric(true);
			break;
		case (int)ELVEVIOViews.ObliqueFront:
			ModelPreviewer.MoveToOblique(true);
			break;
		case (int)ELVEVIOViews.IsoRight:
			ModelPreviewer.MoveToIsometric(false);
			break;
		case (int)ELVEVIOViews.ObliqueRear:
			ModelPreviewer.MoveToOblique(false);
			break;
		}
	}
}

/// <summary>
/// Default doesn't do any centering. Same as free floating camera.
/// ThirdPerson keeps the camera offset in the same direction, but centers it to the model origin
/// IsoLeft is an isometric view, with the camera positioned down to the left.
/// ObliqueFront is an oblique view, positioned dead in front of the model.
/// IsoRight is an isometric view, with the camera positioned down to the right.
/// ObliqueRear is an oblique view, positioned behind from the model.
/// </summary>
[System.FlagsAttribute]
public enum ELVEVIOViews {
	Default			= 0x00,
	ThirdPerson 	= 0x01,
	IsoLeft			= 0x02,
	ObliqueFront	= 0x03,
	IsoRight		= 0x04,
	ObliqueRear		= 0x05,
	Isometric		= 0x07
};
