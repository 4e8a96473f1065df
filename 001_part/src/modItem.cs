/*
 * Holds one mod's settings as inspector fields: unlock level, star cost, point multiplier, which
 * plant part it changes, and its colour and icon.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class modItem : MonoBehaviour
{
	public int unlockAt;
	public int starCost;
	public float pointMultiply;
	public bool leafColourMod;
	public bool leafShapeMod;
	public bool stemColourMod;
	public bool flowerShapeMod;
	public bool flowerColourMod;
	public GameObject puppeteerObject;
	public GameObject borderObject;
	public Color colour;
	public GameObject leafObject;
	public Sprite image;
	public GameObject iconObject;
	public GameObject modPanelObject;
	public int modID;
	
	/// <summary>
	/// Sets the icon Image's sprite and tints it with colour, so the icon appears as soon as the
	/// object starts.
	/// </summary>
	public virtual void Start()
	{
		((Image)iconObject.GetComponent(typeof(Image))).sprite = image;
		((Image)iconObject.GetComponent(typeof(Image))).color = colour;
	}
	public virtual void Update()
	{
	}
	public virtual void Unlock()
	{
		
	}
	public virtual void Lock()
	{
		
	}
}
