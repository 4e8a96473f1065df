/*
 * Sliding panel that shows the inspector-set Title in its title bar and Text in its body box.
 */
using UnityEngine;

public class ELVEVIOTextPanel : ELVEVIOSlidingPanel {
	
		public string Title;
		[Multiline]
		public string Text;
	
		public override void DrawExpandedGUI () {
		}

		protected override string GetTitle () {
		  return Title;
		}

		protected override string GetBodyText() {
			return Text;
		}
}
