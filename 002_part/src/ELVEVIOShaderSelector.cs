/*
 * Range panel offering four shader choices for the previewed model, showing the choice's name as
 * body text. Each time a new model is shown it rebuilds its list of that model's materials,
 * wrapped as MaterialShaderPODO.
 */
using System.Collections.Generic;
using UnityEngine;

public class ELVEVIOShaderSelector : ELVEVIORangePanel
{
	public ELVEVIOModelPreviewer Previewer;
	
	private List<MaterialShaderPODO> _modelMats;

	protected override void Start()
	{
		// Four shaders, indexes 0 to 3; set before base.Start so the range panel starts with it.
		MaxIndex = 3;
		base.Start();
		
		// Sanity Checks
		if(Previewer == null)
		{
			Debug.LogError("ELVEVIOShaderSelector: Model Previewer not linked up in Inspector", gameObject);
		}
		
		// Feature Set-up
		// Event assignment
		Previewer.NewModelDisplayedEvent += HandleNewModelDisplayedEvent;
		
		// Run once at start to capture a model already on show before any event fires.
		HandleNewModelDisplayedEvent();
	}

	private void HandleNewModelDisplayedEvent()
	{
		GameObject go = Previewer.GetPreviewedInstance();

		// Save mats
		_modelMats = new List<MaterialShaderPODO>();
		if(go != null)
		{
			Renderer[] rends = go.GetComponentsInChildren<Renderer>();
			foreach(Renderer rend in rends)
			{
				Material[] rendMats = rend.materials;
				foreach(Material mat in rendMats)
				{
					_modelMats.Add(new MaterialShaderPODO(mat));
				}
			}
		}
	}
	
	protected override string GetTitle()
	{
		return "Shader Selection";
	}
	
	protected override string GetBodyText()
	{
		switch(CurIndex)
		{
		case 0:
			return "Default";
		case 1:
			return "Specular";
		case 2:
			return "Diffuse";
		case 3:
			return "Bumped Diffuse";
		}
		
		// Any index outside 0 to 3 shows no text.
		return "";
	}
	
	protected override void ChangeIndexTo(int newIndex)
	{
		base.ChangeIndexTo(newIndex);
	}
}
