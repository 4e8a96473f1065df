/*
 * Fills the hub screen's labels and progress bar from the save slot that the puppeteer currently
 * has selected. updateContents does all the work: it turns off free-play mode on the gameplay
 * board and on the trigger warning screen. It then reads the slot's year, name, rank, stars,
 * planet name and level score from ES2 keys and writes them into the Text and Image components.
 * Start and Update are empty, so the screen only changes when updateContents is called.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[System.Serializable]
public class hubPanel : MonoBehaviour
{
	public GameObject puppeteerObject;
	public int playerNo;
	public GameObject dateText;
	public GameObject yearText;
	public GameObject nameText;
	public GameObject rankText;
	public GameObject starText;
	public GameObject completionText;
	public GameObject completionBar;
	public GameObject planetNameText;
	public GameObject gameplayPanel;
	public GameObject triggerWarningPanel;
	
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void updateContents()
	{
		((prototypeBoard)gameplayPanel.GetComponent(typeof(prototypeBoard))).isFreePlay = false;
		((cellWarningScreen)triggerWarningPanel.GetComponent(typeof(cellWarningScreen))).isFreePlay = false;
		// Every key below is built from this slot number, so it must be read before any ES2 load.
		playerNo = ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData;
		// Day and month come from the device clock, but the year comes from the slot's saved
		// playerYear value.
		System.DateTime  now = System.DateTime.Now;
		((Text)dateText.GetComponent(typeof(Text))).text = ScriptLocalization.Get("UI_Earthdate") + " " + now.Day + ScriptLocalization.Get("UI_Earthdate_AfterNumber") + ScriptLocalization.Get("UI_MONTH_" + now.Month) + " " + ES2.Load<int>("playerYear" + playerNo);
		((Text)nameText.GetComponent(typeof(Text))).text = ES2.Load<string>("playerName" + playerNo);
		((Text)rankText.GetComponent(typeof(Text))).text = ES2.Load<int>("playerLevel" + playerNo) + string.Empty;
		((Text)starText.GetComponent(typeof(Text))).text = ES2.Load<int>("playerStars" + playerNo) + string.Empty;
		int  playerLevel = ES2.Load<int>("playerLevel" + playerNo);
		// Player keys put the slot number after the name, such as "playerLevel2". Planet keys put
		// it first, so slot 2 at level 3 looks for "2planetData3" and falls back to the key
		// "2planetName3".
		if(ES2.Exists(playerNo + "planetData" + playerLevel))
		{
			ES2Reader  reader = ES2Reader.Create(playerNo + "planetData" + playerLevel);
			((Text)planetNameText.GetComponent(typeof(Text))).text = reader.Read<string>("planetName");
			// Disposes the reader once the name has been read, so the planetData file is not left
			// open.
			reader.Dispose();
		}
		else
		{
			((Text)planetNameText.GetComponent(typeof(Text))).text = ES2.Load<string>(playerNo + "planetName" + playerLevel);
		}
		((Text)completionText.GetComponent(typeof(Text))).text = Mathf.Floor(ES2.Load<int>("playerScoreInLevel" + playerNo) * 1.0f / ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>("playerLevel" + playerNo)] * 100.0f) + " %";
		((Image)completionBar.GetComponent(typeof(Image))).fillAmount = ES2.Load<int>("playerScoreInLevel" + playerNo) * 1.0f / ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>("playerLevel" + playerNo)];
	}
}
