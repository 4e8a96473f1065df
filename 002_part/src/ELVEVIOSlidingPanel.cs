using UnityEngine;

/// <summary>
/// Base for a panel with a toggle button that opens a titled box; subclasses supply the title, body
/// text and extra drawing.
/// </summary>
public abstract class ELVEVIOSlidingPanel : MonoBehaviour {

		//These variables should be overriden by child classes to define their own aesthetics
		public string ButAsset = "Btn_Animations"; //the toggle button can change to this asset
		public Vector2 PanelPos = Vector2.zero;
		public Vector2 PanelSize = new Vector2(300, 300);
		public Vector2 ToggleSize = new Vector2(50, 50);
		
		public bool ExpandRight = true; //is the button on the left, expanding the box to the right?
		public string TitleBg = "Bk_WhtBar";

		/// <summary>
		/// Expansion state flips either from the toggle in OnGUI or from SetExpansionTo calls by
		/// the group.
		/// </summary>
		private bool _isExpanded;
		[HideInInspector]
		public ELVEVIOPanelGroup Parent;

		//General Virtual Methods
		protected virtual void Start() {
				if (Parent == null) {
						Debug.LogError("ELVEVIOSlidingPanel: Sliding Panels must be childed to a parent ELVEVIOPanelGroup. Add the script to the parent of this game object", this.gameObject);
				}
		}

		protected virtual void Update() {
		}

		//Object Methods
		public void SetExpansionTo(bool state) {
			_isExpanded = state;

			//tell the group that you've expanded, if user initiated
			if (Parent != null && state == true) {
		 		// Only opening is reported, so the group can react to a panel opening while
		 		// closing stays local.
		 		Parent.ChildExpanded(this);
			}
		}

		public bool IsExpanded() {
			return _isExpanded;
		}

		//Gui Functions
		void OnGUI() {
				// While a screenshot is pending the panels hide so they stay out of the captured
				// image.
				if (ELVEVIOPreviewController.AwaitingSS) { //using FB.GUI looks ugly, don't draw it
						return;
				}

        // Parent must be set before the first OnGUI, or this line throws.
        GUI.skin = Parent.Skin;
				GUI.color = Color.white;

				//draw the parent box
				if (ExpandRight) {
						GUI.BeginGroup(new Rect(PanelPos.x, PanelPos.y, PanelSize.x, PanelSize.y));

						//draw parent box only if expanded
						if (IsExpanded()) {
								// The leading spaces push the title text clear of the toggle
								// button drawn at the top left.
								GUI.Box(new Rect(0,0,PanelSize.x, ToggleSize.y), "          " + GetTitle(), TitleBg);
								GUI.Box(new Rect(ToggleSize.x, ToggleSize.y, PanelSize.x - ToggleSize.x, PanelSize.y - ToggleSize.y), GetBodyText());
					    }
				} else {//expanding left for aesthetic reasons	
						// PanelPos.x is measured from the right edge here, so the group sits
						// PanelPos.x pixels in from the right.
						GUI.BeginGroup(new Rect(Screen.width - PanelPos.x - PanelSize.x, PanelPos.y, PanelSize.x, PanelSize.y));

						//draw parent box only if expanded
						if (IsExpanded()) {
								GUI.Box(new Rect(0,0,PanelSize.x, ToggleSize.y), GetTitle(), TitleBg);
								// Body starts at x 0 and leaves the right ToggleSize.x strip under
								// the toggle column.
								GUI.Box(new Rect(0, ToggleSize.y, PanelSize.x - ToggleSize.x, PanelSize.y - ToggleSize.y), GetBodyText());
					    }
				}
			
				//Check for the toggle switching on/off
				bool oldExpandedBool = _isExpanded;
				// On the right-hand layout the toggle is drawn before the expanded content; on the
				// left-hand layout after it, so the button stays on top.
				if (ExpandRight) {
						//Toggle from the top left
						_isExpanded = GUILayout.Toggle(_isExpanded, "", ButAsset); 

						//if the bool changed because of the user, resize the container
						if (_isExpanded != oldExpandedBool) {
								SetExpansionTo(_isExpanded);
						}
						
						if (IsExpanded()) {
								DrawExpandedGUI();
					  		}
				 } else {
						if (IsExpanded()) {
								DrawExpandedGUI();
						}
						//Toggle from the top right
						_isExpanded = GUI.Toggle(new Rect(PanelSize.x - ToggleSize.x, 0, ToggleSize.x, ToggleSize.y), _isExpanded, "", ButAsset);
				
						//if the bool changed because of the user, resize the container
						if (_isExpanded != oldExpandedBool) {
								SetExpansionTo(_isExpanded);
						}
				}

				// Both branches open a group, so this single EndGroup always balances it.
				GUI.EndGroup();	
		}

		
	
		
		public abstract void DrawExpandedGUI();
		protected abstract string GetTitle();
		protected abstract string GetBodyText();

}
