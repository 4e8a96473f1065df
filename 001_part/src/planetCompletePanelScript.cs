/*
 * Sets the continue button's text through buttonScript.ChangeText with the "UI_LAUNCH_" term and
 * the value 10 whenever updateContents is called.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class planetCompletePanelScript : MonoBehaviour
{
	public GameObject continueButton;
	
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void updateContents()
	{
		print("updated contents");
		((buttonScript)continueButton.GetComponent(typeof(buttonScript))).ChangeText("UI_LAUNCH_", 10);
	}
}
