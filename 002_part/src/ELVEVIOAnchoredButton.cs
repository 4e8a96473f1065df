/// <summary>
/// Base for edge-anchored buttons drawn with Unity's immediate-mode GUI. Each OnGUI pass applies
/// Skin, places the rectangle from Offset, Size and Anchor, and calls DrawButton, which calls the
/// subclass's ButtonPressed on a click.
/// </summary>
public abstract class ELVEVIOAnchoredButton : UnityEngine.MonoBehaviour
{
	public enum AnchorPoints
	{
		None = -1,
		Left,
		Right,
		Bottom,
		BottomLeft = Bottom,
		BottomRight
	}
	
	public AnchorPoints Anchor;
	
	public string SkinAsset;
	public UnityEngine.GUISkin Skin;
	public UnityEngine.Vector2 Offset;
	public UnityEngine.Vector2 Size;
	
	protected virtual void Start()
	{
		if (Skin == null) UnityEngine.Debug.LogError("ELVEVIOAnchorToggle: No skin linked up in inspector", gameObject);
	}
	
	void OnGUI ()
	{
		if (ELVEVIOPreviewController.AwaitingSS) return;
		UnityEngine.GUI.skin = Skin;
		UnityEngine.Rect r = new UnityEngine.Rect(Offset.x, Offset.y, Size.x, Size.y);
		// Anchor is tested by bits: Bottom is 2 and Right is 1, so BottomRight (3) gets both
		// shifts. E.g. BottomRight with Offset (10,10) and Size (40,40) on an 800x600 screen gives
		// x 770 and y 570.
		if ((Anchor & AnchorPoints.Bottom) == AnchorPoints.Bottom) r.y += UnityEngine.Screen.height - Size.y;
		if ((Anchor & AnchorPoints.Right) == AnchorPoints.Right) r.x += UnityEngine.Screen.width - Size.x;
		
		DrawButton(r);
	}
	
	protected virtual void DrawButton(UnityEngine.Rect drawRect)
	{
		if (UnityEngine.GUI.Button(drawRect, "", SkinAsset)) ButtonPressed();
	}
	
	protected abstract void ButtonPressed();
}
