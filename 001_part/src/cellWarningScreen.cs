/*
 * Fills a warning screen from a trigger number, taken from the free-play screen or from the
 * current profile's saved "currentTrigger" value. Zero shows a no-trigger title and hides the cell
 * details. Any other number indexes four parallel arrays to set the cell title, description,
 * percentage text and icon.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

[System.Serializable]
public class cellWarningScreen : MonoBehaviour
{
	public GameObject playButton;
	public GameObject descriptionText;
	public GameObject percentageText;
	public GameObject triggerIcon;
	public Sprite[] triggerSprites;

	public GameObject puppeteerObject;

	public string[] cellDescriptionStrings;
	public string[] cellPlusStrings;
	public string[] cellTitleStrings;

	public GameObject cellTitle;
	public GameObject title;
	public GameObject intro;

	public bool isFreePlay;
	public GameObject freePlayObject;

	public GameObject plantObject;


	public void Start()
	{

	}

	public void Update()
	{

	}

	public void SetUpWarning()
	{		
		((plantScript)plantObject.GetComponent(typeof(plantScript))).KillPlant(isFreePlay,true);

		int trigType = 0;
		if(isFreePlay)
			trigType = ((freePlayScreen)freePlayObject.GetComponent(typeof(freePlayScreen))).triggerType;
		else
			trigType = ES2.Load<int>("currentTrigger"+((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData);
		
		// Trigger 0 has no array entry, which is why the other branch subtracts one.
		if(trigType == 0)
		{
			descriptionText.SetActive(false);
			percentageText.SetActive(false);
			triggerIcon.SetActive(false);
			cellTitle.SetActive(false);
			title.GetComponent<Localize>().SetTerm("UI_TITLE_TRIGGERNONE","UI_TITLE_TRIGGERNONE");
			intro.GetComponent<Localize>().SetTerm("UI_TRIGGERNONE","UI_TRIGGERNONE");
		}

		else
		{
			descriptionText.SetActive(true);
			triggerIcon.SetActive(true);
			cellTitle.SetActive(true);
			percentageText.SetActive(true);
			title.GetComponent<Localize>().SetTerm("UI_TITLE_TRIGGERWARNING","UI_TITLE_TRIGGERWARNING");
			intro.GetComponent<Localize>().SetTerm("UI_TRIGGERINTRO","UI_TRIGGERINTRO");
			// Trigger n reads element n-1 of each array, e.g. trigger 3 uses index 2. All four
			// arrays therefore need at least as many entries as the highest trigger number.
			cellTitle.GetComponent<Localize>().SetTerm(cellTitleStrings[trigType-1],cellTitleStrings[trigType-1]);
			descriptionText.GetComponent<Localize>().SetTerm(cellDescriptionStrings[trigType-1],cellDescriptionStrings[trigType-1]);
			((Text)percentageText.GetComponent(typeof(Text))).text = cellPlusStrings[trigType-1];
			((Image)triggerIcon.GetComponent(typeof(Image))).sprite = triggerSprites[trigType-1];
		}

	}
}
