/*
 * Resets the new-profile screen. It hides every colour tick, restores the OK button's colour value
 * to 100 and moves that button to x 10000. colourButton.Press brings it back to -427 once a colour
 * is picked.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class newStarseekerScreen : MonoBehaviour
{
	public GameObject textObject;
	public GameObject[] colours;
	public GameObject okButton;

	public void Start()
	{

	}

	public void Update()
	{
		
	}

	public void clearNewStarseekerScreen()
	{
		for (int i = 0; i < colours.Length; i++)
		{
			// Every entry in colours must carry a colourButton with a tick Image.
			Image tickImage = (Image)((colourButton)colours[i].GetComponent(typeof(colourButton))).tick.GetComponent(typeof(Image));
			Color tickColour = tickImage.color;
			tickColour.a = 0;
			tickImage.color = tickColour;
		}
		((createStarseekerButton)okButton.GetComponent(typeof(createStarseekerButton))).colourValue = 100;

		((RectTransform)(okButton.GetComponent(typeof(RectTransform)))).anchoredPosition = new Vector2(10000f,((RectTransform)(okButton.GetComponent(typeof(RectTransform)))).anchoredPosition.y);
	}
}
