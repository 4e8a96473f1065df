/// <summary>
/// Anchored button that calls MoveViewToFocus on the linked ELVEVIOPreviewController when pressed.
/// </summary>
public class ELVEVIOFocus : ELVEVIOAnchoredButton
{
	public ELVEVIOPreviewController Previewer;
	
	protected override void Start()
	{
		base.Start();
		if (Previewer == null) UnityEngine.Debug.LogError("ELVEVIOFocus: Previewer not linked up", gameObject);
	}
	
	protected override void ButtonPressed()
	{
		Previewer.MoveViewToFocus();
	}
}
