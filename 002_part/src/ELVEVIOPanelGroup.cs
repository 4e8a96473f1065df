/// <summary>
/// Groups the ELVEVIOSlidingPanel components found under this object, and Awake links each one to
/// this group as Parent. When ForceSinglePanels is set, a panel that reports its expansion through
/// ChildExpanded makes each other panel collapse.
/// </summary>
public class ELVEVIOPanelGroup : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUISkin Skin;
	
	protected System.Collections.Generic.List<ELVEVIOSlidingPanel> Children;
	public bool ForceSinglePanels = true;
	
	protected virtual void Awake()
	{
		// Panels are collected once in Awake, so panels added later are not part of the group.
		Children = new System.Collections.Generic.List<ELVEVIOSlidingPanel>(GetComponentsInChildren<ELVEVIOSlidingPanel>());
		foreach (ELVEVIOSlidingPanel child in Children)
		{
			child.Parent = this;
		}
		
		if (Skin == null) UnityEngine.Debug.LogWarning("ELVEVIOPanelGroup: No GUI skin linked up", gameObject);
	}
	
	protected virtual void Start()
	{
	
	}
	
	protected virtual void Update()
	{
	
	}

	public void ChildExpanded(ELVEVIOSlidingPanel theChild)
	{
		if (ForceSinglePanels)
		{
			foreach (ELVEVIOSlidingPanel child in Children)
			{
				if (child != theChild) child.SetExpansionTo(false);
			}
		}
	}
}
