using UnityEngine;

public class buyForStars : MonoBehaviour {
	public GameObject textObject;
	public GameObject mod;
	public GameObject puppeteerObject;
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	/// <summary>
	/// Buys mod for its star cost from the current slot's stars, as scoreScreen.PressGeneBuy does: the
	/// unlock flag is keyed by the mod's index in puppeteer.modObjects and textObject shows the stars
	/// left. With fewer stars than the cost nothing is bought.
	/// </summary>
	public void Press () {
		puppeteer puppeteerScript = (puppeteer)puppeteerObject.GetComponent(typeof(puppeteer));
		string starsKey = "playerStars" + puppeteerScript.currentSaveData;
		int starCost = ((modItem)mod.GetComponent(typeof(modItem))).starCost;
		int starsLeft = ES2.Load<int>(starsKey) - starCost;
		if (starsLeft < 0)
			return;
		ES2.Save<int>(starsLeft, starsKey);
		for (int i = 0; i < puppeteerScript.modObjects.Length; i++) {
			if (puppeteerScript.modObjects[i] == mod)
				ES2.Save<bool>(true, "mod" + i + "unlocked");
		}
		((UnityEngine.UI.Text)textObject.GetComponent(typeof(UnityEngine.UI.Text))).text = "" + starsLeft;
	}
}
