/// <summary>
/// Range panel that steps through the legacy animation clips of the model shown by Previewer. Start
/// subscribes to the model-changed event and runs the handler once, so a model that is already
/// shown is picked up. An index change plays the chosen clip and rewrites the body text.
/// </summary>
public class ELVEVIOAnimationSelector : ELVEVIORangePanel
{
	public ELVEVIOModelPreviewer Previewer;
	
	string _bodyText;
	
	string[] animOptions;
	
	protected override void Start()
	{
		base.Start();
		if (Previewer == null) UnityEngine.Debug.LogError("ELVEVIOPreviewController: Vars not set up in Model Selector", gameObject);
		
		Previewer.NewModelDisplayedEvent += HandleNewModelDisplayedEvent;
		HandleNewModelDisplayedEvent();
	}
	
	void HandleNewModelDisplayedEvent()
	{
		UnityEngine.AnimationState[] clips = Previewer.GetAllAvailableLegacyAnimations();
		if (clips != null)
		{
			MaxIndex = Previewer.GetAllAvailableLegacyAnimations().Length - 1;
			animOptions = Previewer.GetAvailableLegacyAnimNames();
			int newInd = Previewer.GetPreviewedAnimIndex();
			// Keeps the clip that was already playing selected. -1 means none is playing, so the
			// first clip is chosen and played.
			if (newInd != -1) ChangeIndexTo(newInd);
			else ChangeIndexTo(0);
		}
		else
		{
			MaxIndex = -1;
			CurIndex = -1;
			_bodyText = "No Animations";
		}
	}
	
	protected override string GetBodyText()
	{
		return _bodyText;
	}
	
	protected override void ChangeIndexTo(int newIndex)
	{
		base.ChangeIndexTo(newIndex);
		
		if (animOptions.Length == 0) _bodyText = "No Animations";
		else
		{
			_bodyText = "CURRENT ANIMATION\n" + animOptions[CurIndex];
			Previewer.PreviewAnimation(animOptions[CurIndex]);
		}
	}
	
	void OnDestroy()
	{
		Previewer.NewModelDisplayedEvent -= HandleNewModelDisplayedEvent;
	}
}
