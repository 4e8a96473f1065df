/*
 * Drives an on/off audio toggle for one mixer group, persisted under the key settingName +
 * "Volume". Start loads the saved flag, creating it as true when missing, and applies it. Press
 * flips the flag and saves it. On sets the mixer parameter of the same name to 0 dB and shows
 * tickImage; off sets it to -80 dB and shows crossImage.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.Audio;

public class toggleSettingsVariable : MonoBehaviour {
	public string settingName;
	public bool settingEnabled;
	public AudioMixer Audio;
	public GameObject tickIcon;
	public GameObject crossIcon;
	public Sprite crossImage;
	public Sprite tickImage;
	public GameObject iconObject;
	// Use this for initialization
	public virtual void Start () {
		// One key names both the save entry and the exposed mixer parameter, so the two must
		// match.
		if(ES2.Exists(settingName + "Volume"))
		{
			settingEnabled = ES2.Load<bool>(settingName + "Volume");
		}else
		{
			ES2.Save(true,settingName + "Volume");
			settingEnabled = true;
		}
		
		if(settingEnabled)
		{
			Audio.SetFloat(settingName + "Volume",0f);
			iconObject.GetComponent<UnityEngine.UI.Image>().sprite = tickImage;
		}else
		{
			Audio.SetFloat(settingName + "Volume",-80f);
			iconObject.GetComponent<UnityEngine.UI.Image>().sprite = crossImage;			
		}
		

	}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}

	public virtual void Press()
	{
		if (settingEnabled)
		{
			settingEnabled = false;
			ES2.Save(false,settingName + "Volume");
			Audio.SetFloat(settingName + "Volume",-80f);
			iconObject.GetComponent<UnityEngine.UI.Image>().sprite = crossImage;
		}else
		{
			settingEnabled = true;
			ES2.Save(true,settingName + "Volume");
			Audio.SetFloat(settingName + "Volume",0f);
			iconObject.GetComponent<UnityEngine.UI.Image>().sprite = tickImage;
		}
	}
}
