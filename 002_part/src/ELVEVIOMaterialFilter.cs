/// <summary>
/// Switch box that lists the distinct materials of the model shown by Previewer and hides or
/// restores each one. On each model change, the options, selections and removal records are rebuilt
/// from the new instance's renderers. Turning a material off swaps it for DummyMaterial in each
/// matching renderer slot and stores those slots in a RemovedMatRef. Turning it back on calls
/// ReaddMaterial on that record and drops the record.
/// </summary>
public class ELVEVIOMaterialFilter : ELVEVIOSwitchBox
{
	public ELVEVIOModelPreviewer Previewer;
	public UnityEngine.Material DummyMaterial;
	
	UnityEngine.Material[] _mats = null;
	
	System.Collections.Generic.List<RemovedMatRef> _removedRefs = new System.Collections.Generic.List<RemovedMatRef>();

	protected override void Start()
	{
		base.Start();
		if (Previewer == null || DummyMaterial == null) UnityEngine.Debug.LogError("ELVEVIOMaterialFilter: Not all variables linked up in Inspector", gameObject);
		
		Previewer.NewModelDisplayedEvent += HandleNewModelDisplayedEvent;
		HandleNewModelDisplayedEvent();
	}
	
	void HandleNewModelDisplayedEvent()
	{
		UnityEngine.GameObject newModel = Previewer.GetPreviewedInstance();
		
		Options.Clear();
		_removedRefs.Clear();
		SelIndexes.Clear();
		_removedRefs.Clear();
		_mats = null;
		
		if (newModel != null)
		{
			System.Collections.Generic.List<UnityEngine.Material> materials = new System.Collections.Generic.List<UnityEngine.Material>();
			
			UnityEngine.Renderer[] renderers = newModel.GetComponentsInChildren<UnityEngine.Renderer>();
			foreach (UnityEngine.Renderer r in renderers)
			{
				foreach (UnityEngine.Material loopedMat in r.materials)
				{
					// Materials are kept once per name, so a material shared by several renderers
					// becomes a single option.
					if (materials.Find(x => x.name == loopedMat.name) == null) materials.Add(loopedMat);
				}
			}
			
			for (int i = 0; i < materials.Count; i++)
			{
				// The shown name drops the " (Instance)" suffix that Unity adds to materials read
				// through Renderer.materials.
				Options.Add(materials[i].name.Replace(" (Instance)", ""));
				SelIndexes.Add(i);
			}
			
			_mats = materials.ToArray();
		}
		
		// Height grows by one Spacing per material, plus one toggle and a margin. E.g. 3
		// materials, Spacing 20 and ToggleSize.y 30 give 3*20+30+20 = 110.
		PanelSize.y = (_mats != null ? _mats.Length : 0) * Spacing + ToggleSize.y + Spacing;
	}
	
	protected override string GetTitle()
	{
		return "Material Selection";
	}
	
	protected override void SelectionChangedTo(int oneIndexedNum)
	{
		// The sign carries the action and the magnitude is one-based: +2 restores _mats[1], and -2
		// hides _mats[1].
		if (oneIndexedNum > 0)
		{
			UnityEngine.Material sel = _mats[oneIndexedNum-1];
			
			for (int i = 0; i < _removedRefs.Count; i++)
			{
				if (_removedRefs[i].TheMat.name == sel.name)
				{
					_removedRefs[i].ReaddMaterial();
					_removedRefs.RemoveAt(i);
					// Steps back after RemoveAt, so the entry that slid into slot i is still
					// checked.
					i--;
				}
			}
		}
		else
		{
			UnityEngine.GameObject instance = Previewer.GetPreviewedInstance();
			if (instance == null) UnityEngine.Debug.LogError("ELVEVIOMaterialFilter: Model being previewed is null. Can't disable materials from it");
			
			UnityEngine.Material matToDisable = _mats[UnityEngine.Mathf.Abs(oneIndexedNum) - 1];
			
			RemovedMatRef newRef = new RemovedMatRef(matToDisable);
			_removedRefs.Add(newRef);
			
			UnityEngine.Renderer[] renderers = instance.GetComponentsInChildren<UnityEngine.Renderer>();
			foreach (UnityEngine.Renderer r in renderers)
			{
				UnityEngine.Material[] mats = r.materials;
				for (int i = 0; i < mats.Length; i++)
				{
					if (mats[i].name.Replace(" (Instance)", "") == matToDisable.name.Replace(" (Instance)", ""))
					{
						newRef.Refs.Add(new MaterialReference(i, r));
						mats[i] = DummyMaterial;
					}
				}
				// Renderer.materials hands out an array, so the edited array must be assigned back
				// for the swap to take effect.
				r.materials = mats;
			}
		}
	}
	
	protected override string GetBodyText()
	{
		return "";
	}
	
	void OnDestroy()
	{
		Previewer.NewModelDisplayedEvent -= HandleNewModelDisplayedEvent;
	}
}
