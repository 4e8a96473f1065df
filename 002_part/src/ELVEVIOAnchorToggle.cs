/// <summary>
/// Draws the anchored button in the ToggleEnabledSkin style while IsPressed is set, otherwise in
/// SkinAsset.
/// </summary>
public abstract class ELVEVIOAnchorToggle : ELVEVIOAnchoredButton
{
	public string ToggleEnabledSkin;
	
	protected bool IsPressed = false;
	
	protected override void DrawButton(UnityEngine.Rect drawRect)
	{
		if (UnityEngine.GUI.Button(drawRect, "", IsPressed ? ToggleEnabledSkin : SkinAsset)) ButtonPressed();
	}
}
