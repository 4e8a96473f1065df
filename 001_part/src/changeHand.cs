/*
 * Moves a shared highlight under this hand button and records its primaryHand value on the OK
 * button for profile creation.
 */
using UnityEngine;

[System.Serializable]
public class changeHand : MonoBehaviour
{
	public int primaryHand;
	public GameObject highlightObject;
	public GameObject puppeteerObject;

	public GameObject okButton;

	public void Start()
	{

	}

	public void Update()
	{
		
	}

	public void Press()
	{
		// Only x changes, to this button's local x. The highlight's y and z stay put.
		highlightObject.transform.localPosition = new Vector3(this.transform.localPosition.x,highlightObject.transform.localPosition.y,highlightObject.transform.localPosition.z);
		((createStarseekerButton)okButton.GetComponent(typeof(createStarseekerButton))).leadingHand = primaryHand;
	}
}
