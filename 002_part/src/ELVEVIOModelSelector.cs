/// <summary>
/// Range panel that steps through Previewer's Models and shows the current model's alias along with
/// triangle and vertex counts. Each index change asks Previewer to spawn that model. The model's
/// model-changed event then rebuilds the text and refreshes MaxIndex from Models.Count.
/// </summary>
public class ELVEVIOModelSelector : ELVEVIORangePanel
{
	public ELVEVIOModelPreviewer Previewer;
	
	string _bodyText;
	
	protected override void Start()
	{
		base.Start();
		if (Previewer == null) UnityEngine.Debug.LogError("ELVEVIOPreviewController: Vars not set up in Model Selector", gameObject);
		
		Previewer.NewModelDisplayedEvent += HandleNewModelDisplayedEvent;
		
		int prevIndex = Previewer.GetPreviewedIndex();
		// Starts on whatever model Previewer already shows, or on -1 when none is shown.
		if (prevIndex != -1) CurIndex = prevIndex;
		else CurIndex= -1;
		HandleNewModelDisplayedEvent();
	}
	
	void HandleNewModelDisplayedEvent()
	{
		UnityEngine.GameObject newModel = Previewer.GetPreviewedInstance();
		
		_bodyText = "";
		
		if (newModel != null)
		{
			// The alias is looked up by CurIndex, so the panel index and the Models index must
			// match.
			string alias = Previewer.ModelAliases[CurIndex];
			if (alias != "") _bodyText = "CURRENT MODEL\n" + Previewer.ModelAliases[CurIndex] + "\n\nSTATS";
			else _bodyText = "";
			
			int triCount = 0;
			int vertCount = 0;
			bool someNotReadable = false;
			
			System.Collections.Generic.List<UnityEngine.Mesh> theMeshes = new System.Collections.Generic.List<UnityEngine.Mesh>();
			
			UnityEngine.MeshFilter[] filts = newModel.GetComponentsInChildren<UnityEngine.MeshFilter>();
			foreach (UnityEngine.MeshFilter m in filts)
			{
				// The shared mesh is read, so no copy is made and a skinned mesh sharing that asset
				// is caught by the Contains check below.
				theMeshes.Add(m.sharedMesh);
			}
			
			UnityEngine.SkinnedMeshRenderer[] skinnedm = newModel.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();
			foreach (UnityEngine.SkinnedMeshRenderer m in skinnedm)
			{
				// A mesh already listed through a MeshFilter is not counted a second time.
				if (!theMeshes.Contains(m.sharedMesh)) theMeshes.Add(m.sharedMesh);
			}
			
			foreach (UnityEngine.Mesh mesh in theMeshes)
			{
				if (mesh.isReadable)
				{
					// triangles holds three indices per triangle, so the sum is divided by 3
					// below. E.g. 36 and 18 indices give 54, which becomes 18 triangles.
					triCount += mesh.triangles.Length;
					vertCount += mesh.vertexCount;
				}
				else
				{
					someNotReadable = true;
				}
			}
			
			if (theMeshes.Count != 0)
			{
				triCount /= 3;
				
				if (triCount != 0) _bodyText += "\n" + triCount + " Triangles";
				if (vertCount != 0) _bodyText += "\n" + vertCount + " Verticies";
				// Unreadable meshes are skipped, so the totals cover readable meshes only.
				if (someNotReadable) _bodyText += "\n\nCalculations not accurate as not all meshes are marked as readable";
			}
			else
			{
				_bodyText += "\nNo meshes found on model";
			}
		}
		
		MaxIndex = Previewer.Models.Count - 1;
	}
	
	protected override string GetBodyText()
	{
		return _bodyText;
	}
	
	protected override void ChangeIndexTo(int newIndex)
	{
		base.ChangeIndexTo(newIndex);
		// PreviewModelAtIndex raises the model-changed event, so the body text is rebuilt inside
		// this call.
		Previewer.PreviewModelAtIndex(CurIndex);
	}
	
	void OnDestroy()
	{
		Previewer.NewModelDisplayedEvent -= HandleNewModelDisplayedEvent;
	}
}
