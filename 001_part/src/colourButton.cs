/*
 * Swatch buttons for choosing a profile colour. Start hides this swatch's tick and tints it from
 * the puppeteer's colour table. Press hides every tick, shows this one, stores the index on the OK
 * button and moves that button into view.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class colourButton : MonoBehaviour
{
	public GameObject tick;
	public GameObject[] allColourButtons;
	public GameObject puppeteerObject;

	public int colourIndex;

	public GameObject okButton;

	public void Start()
	{
		Image tickImage = tick.GetComponent<Image>();
		Color tickColour = tickImage.color;
		tickColour.a = 0;
		tickImage.color = tickColour;

		((buttonScript)GetComponent(typeof(buttonScript))).colour = ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).playerColours[colourIndex];
		((buttonScript)GetComponent(typeof(buttonScript))).UpdateContents();
	}

	public void Update()
	{
		
	}

	public void Press()
	{
		for (int i = 0; i < allColourButtons.Length; i++)
		{
			// Every entry in allColourButtons must carry a colourButton component.
			Image otherTick = allColourButtons[i].GetComponent<colourButton>().tick.GetComponent<Image>();
			Color otherColour = otherTick.color;
			otherColour.a = 0;
			otherTick.color = otherColour;
		}
		Image tickImage = tick.GetComponent<Image>();
		Color tickColour = tickImage.color;
		tickColour.a = 1;
		tickImage.color = tickColour;
		((createStarseekerButton)okButton.GetComponent(typeof(createStarseekerButton))).colourValue = colourIndex;

		((RectTransform)(okButton.GetComponent(typeof(RectTransform)))).anchoredPosition = new Vector2(-427f,((RectTransform)(okButton.GetComponent(typeof(RectTransform)))).anchoredPosition.y);
	}
}
