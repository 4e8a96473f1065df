/*
 * Base for sliding panels that step through choices 0 to MaxIndex with previous and next buttons,
 * wrapping at both ends. Subclasses set MaxIndex and override ChangeIndexTo to act on a new
 * choice.
 */
using UnityEngine;

public abstract class ELVEVIORangePanel : ELVEVIOSlidingPanel
{
	/// <summary>
	/// Highest selectable index, inclusive; the title treats -1 as no choices.
	/// </summary>
	protected int MaxIndex = 4;
	protected int CurIndex = 0;
	
	// Styles
	public string NextButton	= "Btn_Cycle_Next";
	public Vector2 NextPos		= new Vector2(50, 0);
	
	public string PrevButton	= "Btn_Cycle_Previous";
	public Vector2 PrevPos		= new Vector2(0,0);
	public Vector2 CycleSize	= new Vector2(50, 50);

	public override void DrawExpandedGUI()
	{
		float alpha = 1.0f;

		GUI.color = Color.white;
		
		// Draw Cycle Buttons
		if(ExpandRight)
		{
			// Buttons appear only with at least two choices; with ExpandRight they shift right by
			// the toggle width.
			if(MaxIndex >= 1)
			{
				GUI.color = (CurIndex != 0) ? Color.white : new Color(1.0f, 1.0f, 1.0f, alpha);
				if(GUI.Button(new Rect(PanelSize.x - CycleSize.x*2 - PrevPos.x + ToggleSize.x, PrevPos.y, CycleSize.x, CycleSize.y), "", PrevButton))
				{
					int newIndex = CurIndex - 1;
					if(newIndex < 0)
					{
						// Stepping back from 0 wraps to MaxIndex, since -1 becomes MaxIndex.
						newIndex = MaxIndex + newIndex + 1;
					}
					
					ChangeIndexTo(newIndex);
				}
				
				GUI.color = (CurIndex != MaxIndex) ? Color.white : new Color(1.0f, 1.0f, 1.0f, alpha);
				if(GUI.Button(new Rect(PanelSize.x - CycleSize.x*2 - NextPos.x + ToggleSize.x, NextPos.y, CycleSize.x, CycleSize.y), "", NextButton))
				{
					// Forward wraps to 0: MaxIndex 4 and CurIndex 4 give 5 % 5 = 0.
					ChangeIndexTo((CurIndex + 1)%(MaxIndex + 1));
				}
				
				GUI.color = Color.white;
			}
		}
		else
		{
			if(MaxIndex >= 1)
			{
				GUI.color = (CurIndex != 0) ? Color.white : new Color(1.0f, 1.0f, 1.0f, alpha);
				if(GUI.Button(new Rect(PanelSize.x - CycleSize.x*2 - PrevPos.x, PrevPos.y, CycleSize.x, CycleSize.y), "", PrevButton))
				{
					int newIndex = CurIndex - 1;
					if(newIndex < 0)
					{
						newIndex = MaxIndex + newIndex + 1;
					}
					
					ChangeIndexTo(newIndex);
				}
				
				GUI.color = (CurIndex != MaxIndex) ? Color.white : new Color(1.0f, 1.0f, 1.0f, alpha);
				if(GUI.Button(new Rect(PanelSize.x - CycleSize.x*2 - NextPos.x, NextPos.y, CycleSize.x, CycleSize.y), "", NextButton))
				{
					ChangeIndexTo((CurIndex + 1)%(MaxIndex + 1));
				}
				
				GUI.color = Color.white;
			}
		}
	}
	
	protected override string GetTitle()
	{
		// Shows a one-based position, so index 1 with MaxIndex 4 reads 2 / 5.
		return (MaxIndex != -1) ? CurIndex + 1 + " / " + (MaxIndex + 1) : "0 / 0";
	}
	
	/// <summary>
	/// Hook for subclasses; the base only stores the index.
	/// </summary>
	protected virtual void ChangeIndexTo(int newIndex)
	{
		CurIndex = newIndex;
	}
}
