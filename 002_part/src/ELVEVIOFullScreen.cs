/// <summary>
/// Anchored button that flips full-screen mode on each press, while pressing Escape switches full
/// screen off.
/// </summary>
public class ELVEVIOFullScreen : ELVEVIOAnchoredButton
{
	void Update()
	{
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) UnityEngine.Screen.fullScreen = false;
	}
	
	protected override void ButtonPressed()
	{
		UnityEngine.Screen.fullScreen = !UnityEngine.Screen.fullScreen;
	}
}
