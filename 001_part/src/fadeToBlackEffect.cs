using UnityEngine;

/// <summary>
/// The camera's fade to black: intensity 0 leaves the view clear, 1 makes it fully black.
/// puppeteer finds it on its cameraObject and drives it through EyeOpen and EyeClose.
/// </summary>
[System.Serializable]
public class fadeToBlackEffect : MonoBehaviour {
	[Range(0.0f, 1.0f)]
	public float intensity;
}
