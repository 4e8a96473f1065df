using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// one bool type for multiple uses. ideal material, animation, items, options
/// </summary>
public abstract class ELVEVIOSwitchBox : ELVEVIOSlidingPanel {
	/// <summary>
	/// Each option is a checkbox; several can be on at once, tracked by index in SelIndexes.
	/// </summary>
	public List<string> Options = new List<string>();
	public int Spacing = 15;
	public Vector2 DrawOffset = Vector2.zero;
	protected List<int> SelIndexes = new List<int>();
	
	public override void DrawExpandedGUI () {
		
		//draw the active toggles of the slideout box		
		for (int index = 0; index < Options.Count; index++) {
			
			bool wasSelected = SelIndexes.Contains(index);
						
			// Rows are stacked Spacing pixels apart starting below the title strip, e.g. index 2
			// with Spacing 15 sits 30 pixels lower than index 0.
			bool selectedNow = GUI.Toggle(new Rect(DrawOffset.x + ToggleSize.x, DrawOffset.y  + Spacing * index + ToggleSize.y, PanelSize.x, Spacing), wasSelected, Options[index]);
			
			//if we've made the user switch a toggle mode, do behavior
			if (selectedNow != wasSelected) {
				if (wasSelected == false) { //START SELECTING
					SelIndexes.Add(index);
					// Indexes are shifted by one so index 0 can still be signed: turning on option
					// 0 reports 1, turning it off reports -1.
					SelectionChangedTo(index + 1);
				} else { //STOP SELECTING
					SelIndexes.Remove(index);
					SelectionChangedTo(-(index + 1));
				}
			}
		}
	}

	/// <summary>
	/// selections changed to. one indexed, positive number add, negative number remove
	/// </summary>
	/// <param name="oneIndexedNum">One indexed number.</param>
	protected abstract void SelectionChangedTo(int oneIndexedNum);



}
