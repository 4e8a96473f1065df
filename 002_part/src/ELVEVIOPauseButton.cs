/// <summary>
/// Toggle that pauses the clip playing on Previewer by setting its speed to 0 and resumes it with
/// speed 1. Update keeps IsPressed in line with the clip's current speed, and a new model clears
/// the flag.
/// </summary>
public class ELVEVIOPauseButton : ELVEVIOAnchorToggle
{
	public ELVEVIOModelPreviewer Previewer;
	
	protected override void Start()
	{
		base.Start();
		if (Previewer == null) UnityEngine.Debug.LogError("ELVEVIOPauseButton: No ELVEVIOModelPreviewer assigned in Inspector", gameObject);
		
		Previewer.NewModelDisplayedEvent += NewModelEvent;
	}
	
	void NewModelEvent()
	{
		IsPressed = false;
	}
	
	void OnDestroy()
	{
		Previewer.NewModelDisplayedEvent -= NewModelEvent;
	}
	
	void Update()
	{
		UnityEngine.AnimationState[] clips = Previewer.GetAllAvailableLegacyAnimations();
		if (clips != null)
		{
			int animIndex = Previewer.GetPreviewedAnimIndex();
			if (animIndex != -1)
			{
				// Speeds other than 0 and 1 leave IsPressed unchanged.
				if (clips[Previewer.GetPreviewedAnimIndex()].speed == 0.0f)
				{
					IsPressed = true;
				}
				else if (clips[Previewer.GetPreviewedAnimIndex()].speed == 1.0f)
				{
					IsPressed = false;
				}
			}
		}
	}
	
	protected override void ButtonPressed()
	{
		// The flag flips even when no clip is playing, but the speed is only written when one is.
		IsPressed = !IsPressed;
		
		UnityEngine.AnimationState[] clips = Previewer.GetAllAvailableLegacyAnimations();
		if (clips != null && Previewer.GetPreviewedAnimIndex() != -1)
		{
			if (IsPressed)
			{
				clips[Previewer.GetPreviewedAnimIndex()].speed = 0.0f;
			}
			else
			{
				clips[Previewer.GetPreviewedAnimIndex()].speed = 1.0f;
			}
		}
	}
}
