/*
 * Moves from one UI panel to another: it calls transitionOut on the current panel and transitionIn
 * on nextPanel.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class movePanel : MonoBehaviour
{
	public GameObject nextPanel;
	public GameObject currentPanel;
	public GameObject puppeteerObject;
	
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void Press()
	{
		// If the button's parent holds a UIpanel, the parent replaces the inspector's
		// currentPanel. The next panel always records the parent as its previousPanel.
		if(transform.parent.gameObject.GetComponent(typeof(UIpanel)))
			currentPanel = transform.parent.gameObject;
		((UIpanel)currentPanel.GetComponent(typeof(UIpanel))).transitionOut();
		UIpanel  nextPanelScript = ((UIpanel)nextPanel.GetComponent(typeof(UIpanel)));
		nextPanelScript.previousPanel = transform.parent.gameObject;
		nextPanelScript.transitionIn();
	}
}
