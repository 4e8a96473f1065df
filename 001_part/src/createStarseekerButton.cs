/*
 * Collects the name, colour index and leading hand chosen on the creation screen. SaveValues
 * writes them, with zeroed progress fields, into the current profile's save slot. It then
 * refreshes the player buttons and UI colours.
 */
using UnityEngine;

[System.Serializable]
public class createStarseekerButton : MonoBehaviour
{
	public string characterName;
	public int colourValue;

	public int leadingHand;

	public GameObject textObject;
	public GameObject puppeteerObject;
	public GameObject[] playerButtons;

	public createStarseekerButton()
	{
		// 100 is also the value newStarseekerScreen restores when it clears the screen.
		colourValue = 100;
	}
	public void Start()
	{

	}

	public void Update()
	{
		
	}

	public void SaveValues()
	{
		puppeteer puppet = (puppeteer)puppeteerObject.GetComponent(typeof(puppeteer));
		int saveProfile = puppet.currentSaveData;


		// Key layouts differ. Some keys put the profile number last ("playerName2"), others first
		// ("2playDuration"). Readers must use the same order.
		ES2.Save<string>(characterName,"playerName"+saveProfile);
		ES2.Save<int>(colourValue,"playerColour"+saveProfile);
		ES2.Save<float>(0,saveProfile+"playDuration");
		ES2.Save<float>(0,saveProfile+"playDurationThisLevel");
		ES2.Save<int>(0,saveProfile+"gamesPlayedSinceLevelUp");
		ES2.Save<int>(0,"playerLevel"+saveProfile);
		ES2.Save<int>(System.DateTime.Now.Year,"playerYear"+saveProfile);
		ES2.Save<int>(0,"playerStars"+saveProfile);
		// -1 marks a profile with no level score yet. capsuleSkybox skips loading surface colours
		// in that case.
		ES2.Save<int>(-1,"playerScoreInLevel"+saveProfile);
		ES2.Save<int>(0,"currentTrigger"+saveProfile);
		ES2.Save<int>(leadingHand,"playerHand"+saveProfile);

		ES2.Save<int>(0,"playerCurrentPlanetSeed"+saveProfile);

		for (int i = 0; i < playerButtons.Length; i++)
		{
			((selectPlayerButton)playerButtons[i].GetComponent(typeof(selectPlayerButton))).UpdateText();
			((buttonScript)playerButtons[i].GetComponent(typeof(buttonScript))).UpdateContents();
		}
		// The colour is read back from the save rather than taken from colourValue, so the UI
		// reflects what was stored.
		puppet.UpdateUIcolors(ES2.Load<int>("playerColour"+saveProfile));

	}
}
