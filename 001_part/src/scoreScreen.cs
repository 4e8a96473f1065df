/*
 * Runs the end-of-round results screen. ScoreBoardFill reads the saved per-slot progress, adds the
 * round's score, builds star markers around a progress ring and saves level, star and play-time
 * totals. It also sets up the five plant-trait purchase buttons and sends analytics events. Update
 * then animates the ring towards scorePercentageToFill after a short delay and pops each star as
 * the fill passes it. PressGeneBuy spends saved stars to unlock traits. LeaveScoreBoard destroys
 * the star objects and routes the pressed button to the next panel or cutscene, based on the flags
 * ScoreBoardFill set.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
[Serializable]
public class scoreScreen : MonoBehaviour
{
	public GameObject scoreText;

	public GameObject puppeteerObject;

	public GameObject continueButton;

	public GameObject highScoreText;

	public GameObject completionText;

	public GameObject completionFill;

	/// <summary>
	/// Score already banked in the current level before this round, loaded from
	/// "playerScoreInLevel" plus the slot number.
	/// </summary>
	public int startingLevelValue;

	/// <summary>
	/// Save-slot number appended to every per-player ES2 key, such as "playerStars" followed by
	/// this number.
	/// </summary>
	public int playerNo;

	/// <summary>
	/// Ring fill gained per second. At 0.5 a full ring takes two seconds.
	/// </summary>
	public float speedOfFill;

	public int starCount;

	public GameObject starLinePrefab;

	/// <summary>
	/// Star line objects built by ScoreBoardFill. They are destroyed in LeaveScoreBoard, but the
	/// Array keeps its references until the next fill replaces it.
	/// </summary>
	public Array starLines;

	public GameObject starPrefab;

	/// <summary>
	/// Star objects in ring order. Update indexes this Array with previousStarIndex to choose which
	/// star pops.
	/// </summary>
	public Array stars;

	/// <summary>
	/// Number of star thresholds crossed by this round's score, and the amount added to the saved
	/// star bank.
	/// </summary>
	public int starsToAdd;

	/// <summary>
	/// Fill fraction between neighbouring stars, 1/(starCount+1). With 3 stars it is 0.25.
	/// </summary>
	private float starIncrement;

	/// <summary>
	/// Star index that matched the fill on the previous frame. A change in index means a star was
	/// just passed.
	/// </summary>
	private int previousStarIndex;

	public Image ringImage;

	public float timeBeforeScoreFill;

	/// <summary>
	/// Seconds since ScoreBoardFill reset it. The ring stays still until this reaches
	/// timeBeforeScoreFill.
	/// </summary>
	private float timer;

	public bool shouldLevelUp;

	public bool shouldEndGame;

	/// <summary>
	/// Target ring fill from 0 to 1, floored to two decimals in ScoreBoardFill.
	/// </summary>
	public float scorePercentageToFill;

	public GameObject hubPanel;

	public GameObject cutscenePanel;

	public GameObject creditsPanel;

	public GameObject surfaceRemainPanel;

	public GameObject starPanel;

	public GameObject planetCompletePanel;

	public GameObject remainButton;

	/// <summary>
	/// When set, ScoreBoardFill skips all ring, star, trait and save work, and Update never
	/// animates. Only the score text and high score are handled.
	/// </summary>
	public bool isLight;

	public GameObject starTextObject;

	public GameObject starBar;

	public GameObject[] plantTraits;

	public GameObject plantObject;

	public GameObject[] plantCosts;

	public GameObject[] plantStarIcons;

	/// <summary>
	/// Five trait slots, refilled from the plant's stem, leaf and flower objects on each fill.
	/// plantTraits, plantCosts and plantStarIcons must have at least as many entries.
	/// </summary>
	public modItem[] modItems;

	public voHandler voHandlerScript;

	public AudioController audioControllerScript;

	public cursorScript cursorScriptLink;

	/// <summary>
	/// Defaults only. Values serialized in the inspector replace them when Unity loads the
	/// component.
	/// </summary>
	public scoreScreen()
	{
		this.speedOfFill = 0.5f;
		this.timeBeforeScoreFill = 2f;
	}

	public virtual void Start()
	{
		// ScoreBoardFill reads this again, so a slot change after Start still affects the saved
		// keys.
		this.playerNo = ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData;
	}

	public virtual void Update()
	{
		// The delay timer stops at the limit rather than growing without end.
		if (!(this.timer >= this.timeBeforeScoreFill))
		{
			this.timer += Time.deltaTime;
		}
		int starIndex = default(int);
		if (!this.isLight && !(this.timer < this.timeBeforeScoreFill))
		{
			if (!(this.ringImage.fillAmount >= this.scorePercentageToFill))
			{
				this.ringImage.fillAmount += this.speedOfFill * Time.deltaTime;
				// Turns the new fill into a star index. With 3 stars and an increment of 0.25, a
				// fill of 0.24 gives 0 and 0.26 gives 1.
				starIndex = this.FloatIndexFromIncrement(this.ringImage.fillAmount, this.starIncrement);
				// The index changed this frame, so the star just passed is the one at the old
				// index. In the example above, stars[0] plays StarPop.
				if (starIndex != this.previousStarIndex)
				{
					object entry = this.stars[this.previousStarIndex];
					if (!(entry is GameObject))
					{
						entry = global::Boo.Lang.Runtime.RuntimeServices.Coerce(entry, typeof(GameObject));
					}
					GameObject star = (GameObject)entry;
					((Animator)star.GetComponent(typeof(Animator))).Play("StarPop");
				}
			}
			else
			{
				// Reached every frame once the target fill is met. This stops the looping counter
				// sound that ShowScreen started.
				AudioController.Stop("Gameplay_GUI_Results_Counter");
			}
			// In the stop branch starIndex keeps its default of 0, so previousStarIndex is set to
			// 0 after the fill ends.
			this.previousStarIndex = starIndex;
		}
	}

	/// <summary>
	/// Counts how many multiples of increment are at or below theFloat, up to starCount. For
	/// example, increment 0.25, starCount 3 and theFloat 0.6 pass 0.25 and 0.5, then fail at 0.75,
	/// so it returns 2. The threshold is built by repeated addition, so a value exactly on a
	/// multiple can land on either side through float rounding.
	/// </summary>
	public virtual int FloatIndexFromIncrement(float theFloat, float increment)
	{
		float threshold = increment;
		for (int index = 0; index <= this.starCount; index++)
		{
			if (!(theFloat >= threshold))
			{
				return index;
			}
			threshold += increment;
		}
		return this.starCount;
	}

	public virtual void ShowScreen()
	{
		// Starts the counter sound that Update or LeaveScoreBoard stops.
		AudioController.Play("Gameplay_GUI_Results_Counter", new Vector3(0f, 0f, 1f), this.audioControllerScript.gameObject.transform);
		// The bar grow animation plays only when this round earned stars.
		if (this.starsToAdd > 0)
		{
			((Animator)this.starBar.GetComponent(typeof(Animator))).Play("scoreScreenStarBarGrow");
		}
		// The voice-over coroutine runs on this component, so it stops if this object is disabled.
		this.StartCoroutine(this.voHandlerScript.PlayCompleteVO());
	}

	public virtual void LeaveScoreBoard(GameObject button)
	{
		// Stopped here too, because the player can leave before the ring finishes and Update stops
		// the sound.
		AudioController.Stop("Gameplay_GUI_Results_Counter");
		// Only the continue button means leaving the surface. Any other button, such as
		// remainButton, marks the player as staying.
		if (button == this.continueButton)
		{
			((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).intendsToStayOnSurface = false;
		}
		else
		{
			((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).intendsToStayOnSurface = true;
		}
		// Removes the markers built by ScoreBoardFill, so the next fill does not stack new stars
		// over old ones.
		for (int i = 0; i < this.starLines.length; i++)
		{
			object starLineEntry = this.starLines[i];
			if (!(starLineEntry is GameObject))
			{
				starLineEntry = global::Boo.Lang.Runtime.RuntimeServices.Coerce(starLineEntry, typeof(GameObject));
			}
			GameObject starLine = (GameObject)starLineEntry;
			UnityEngine.Object.Destroy(starLine);
		}
		for (int j = 0; j < this.stars.length; j++)
		{
			object starEntry = this.stars[j];
			if (!(starEntry is GameObject))
			{
				starEntry = global::Boo.Lang.Runtime.RuntimeServices.Coerce(starEntry, typeof(GameObject));
			}
			GameObject star = (GameObject)starEntry;
			UnityEngine.Object.Destroy(star);
		}
		if (!this.shouldLevelUp)
		{
			// Last level passed. The cutscene fields must be set before triggerCutscene.Press, and
			// movePanel.nextPanel before movePanel.Press. The button therefore needs both
			// components.
			if (this.shouldEndGame)
			{
				((movePanel)button.GetComponent(typeof(movePanel))).nextPanel = this.cutscenePanel;
				((triggerCutscene)button.GetComponent(typeof(triggerCutscene))).cutsceneType = "closingCutscene";
				((triggerCutscene)button.GetComponent(typeof(triggerCutscene))).afterCutscenePanel = this.creditsPanel;
				((triggerCutscene)button.GetComponent(typeof(triggerCutscene))).Press();
				((movePanel)button.GetComponent(typeof(movePanel))).Press();
			}
			else
			{
				// Reads the flag set above in this call. Staying goes straight to the surface
				// panel. Leaving plays the "enter" cutscene, then the hub.
				if (((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).intendsToStayOnSurface)
				{
					((movePanel)button.GetComponent(typeof(movePanel))).nextPanel = this.surfaceRemainPanel;
				}
				else
				{
					((movePanel)button.GetComponent(typeof(movePanel))).nextPanel = this.cutscenePanel;
					((triggerCutscene)button.GetComponent(typeof(triggerCutscene))).cutsceneType = "enter";
					((triggerCutscene)button.GetComponent(typeof(triggerCutscene))).afterCutscenePanel = this.hubPanel;
					((triggerCutscene)button.GetComponent(typeof(triggerCutscene))).Press();
				}
				((movePanel)button.GetComponent(typeof(movePanel))).Press();
			}
		}
		else
		{
			((movePanel)button.GetComponent(typeof(movePanel))).nextPanel = this.planetCompletePanel;
			((movePanel)button.GetComponent(typeof(movePanel))).Press();
		}
	}

	public virtual void PressGeneBuy(GameObject button)
	{
		// Button names must be plain integers, because they index modItems and the matching UI
		// arrays. Any other name makes int.Parse throw.
		int itemIndex = int.Parse(button.name);
		// Affordability is checked against the saved star bank, not the displayed text.
		if (this.modItems[itemIndex].starCost <= ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerStars", this.playerNo)))
		{
			((Button)this.plantTraits[itemIndex].GetComponent(typeof(Button))).interactable = false;
			// Dims cost and icon to 0.3 alpha, the same look ScoreBoardFill gives traits that are
			// already unlocked.
			Color costColour = ((Text)this.plantCosts[itemIndex].GetComponent(typeof(Text))).color;
			costColour.a = 0.3f;
			((Text)this.plantCosts[itemIndex].GetComponent(typeof(Text))).color = costColour;
			Color iconColour = ((Image)this.plantStarIcons[itemIndex].GetComponent(typeof(Image))).color;
			iconColour.a = 0.3f;
			((Image)this.plantStarIcons[itemIndex].GetComponent(typeof(Image))).color = iconColour;
			ES2.Save<int>(ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerStars", this.playerNo)) - this.modItems[itemIndex].starCost, global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerStars", this.playerNo));
			// Finds the bought item's position in puppeteer.modObjects. That position names the
			// saved "mod{i}unlocked" key that ScoreBoardFill checks with ES2.Exists.
			for (int i = 0; i < this.puppeteerObject.GetComponent<puppeteer>().modObjects.Length; i++)
			{
				if (this.modItems[itemIndex].gameObject == this.puppeteerObject.GetComponent<puppeteer>().modObjects[i])
				{
					ES2.Save<bool>(true, global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("mod", i), "unlocked"));
					var values = new Dictionary<string, object>();
					// Loaded after the deduction above, so starsLeft is the balance after the
					// purchase.
					values.Add("starsLeft",ES2.Load<int>(("playerStars" + this.playerNo )));
					values.Add("level", ES2.Load<int>(("playerLevel" + this.playerNo )));
					values.Add("modItem", (("mod" + i )));
					Analytics.CustomEvent( "modBought", values );
				}
			}
			((Text)this.starTextObject.GetComponent(typeof(Text))).text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition("", ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerStars", this.playerNo)));
			((Animator)this.starBar.GetComponent(typeof(Animator))).Play("scoreScreenStarBarGrow");
		}
		else
		{
			((Animator)this.starBar.GetComponent(typeof(Animator))).Play("scoreScreenStarBarFlashRed");
		}
	}

	public virtual void ScoreBoardFill(int score, int timeTotal, int triggerType)
	{
		if (!this.isLight)
		{
			// Restarts the delay so Update waits timeBeforeScoreFill seconds before the ring moves
			// again.
			this.timer = 0;
			// Fixed slots 0 to 4 map to stem colour, leaf colour, leaf shape, flower colour and
			// flower shape.
			this.modItems[0] = (modItem)((plantScript)this.plantObject.GetComponent(typeof(plantScript))).stemColourObject.GetComponent(typeof(modItem));
			this.modItems[1] = (modItem)((plantScript)this.plantObject.GetComponent(typeof(plantScript))).leafColourObject.GetComponent(typeof(modItem));
			this.modItems[2] = (modItem)((plantScript)this.plantObject.GetComponent(typeof(plantScript))).leafShapeObject.GetComponent(typeof(modItem));
			this.modItems[3] = (modItem)((plantScript)this.plantObject.GetComponent(typeof(plantScript))).flowerColourObject.GetComponent(typeof(modItem));
			this.modItems[4] = (modItem)((plantScript)this.plantObject.GetComponent(typeof(plantScript))).flowerShapeObject.GetComponent(typeof(modItem));
			// Resets every trait to buyable at full alpha before unlocked ones are dimmed below.
			for (int i = 0; i < this.modItems.Length; i++)
			{
				((paletteButton)this.plantTraits[i].GetComponent(typeof(paletteButton))).SetImage(this.modItems[i].image);
				((paletteButton)this.plantTraits[i].GetComponent(typeof(paletteButton))).SetColour(this.modItems[i].colour);
				((Text)this.plantCosts[i].GetComponent(typeof(Text))).text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(this.modItems[i].starCost, "");
				((Selectable)this.plantTraits[i].GetComponent(typeof(Button))).interactable = true;
				Color costColour = ((Text)this.plantCosts[i].GetComponent(typeof(Text))).color;
				costColour.a = 1f;
				((Text)this.plantCosts[i].GetComponent(typeof(Text))).color = costColour;
				Color iconColour = ((Image)this.plantStarIcons[i].GetComponent(typeof(Image))).color;
				iconColour.a = 1f;
				((Image)this.plantStarIcons[i].GetComponent(typeof(Image))).color = iconColour;
			}
			// The outer index j is a mod's position in puppeteer.modObjects. It becomes the
			// matching button's tooltip index and forms its unlock key.
			for (int j = 0; j < this.puppeteerObject.GetComponent<puppeteer>().modObjects.Length; j++)
			{
				for (int k = 0; k < this.modItems.Length; k++)
				{
					if (this.modItems[k].gameObject == this.puppeteerObject.GetComponent<puppeteer>().modObjects[j])
					{
						((paletteButton)this.plantTraits[k].GetComponent(typeof(paletteButton))).tooltipInt = j;
						((paletteButton)this.plantTraits[k].GetComponent(typeof(paletteButton))).cursorScriptLink = this.cursorScriptLink;
					}
				}
				// Only the key's existence is checked, not its saved value.
				if (ES2.Exists(global::Boo.Lang.Runtime.RuntimeServices.op_Addition(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("mod", j), "unlocked")))
				{
					for (int l = 0; l < this.modItems.Length; l++)
					{
						if (this.modItems[l].gameObject == this.puppeteerObject.GetComponent<puppeteer>().modObjects[j])
						{
							((Button)this.plantTraits[l].GetComponent(typeof(Button))).interactable = false;
							Color costColour = ((Text)this.plantCosts[l].GetComponent(typeof(Text))).color;
							costColour.a = 0.3f;
							((Text)this.plantCosts[l].GetComponent(typeof(Text))).color = costColour;
							Color iconColour = ((Image)this.plantStarIcons[l].GetComponent(typeof(Image))).color;
							iconColour.a = 0.3f;
							((Image)this.plantStarIcons[l].GetComponent(typeof(Image))).color = iconColour;
						}
					}
				}
			}
			this.playerNo = ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData;
			this.startingLevelValue = ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerScoreInLevel", this.playerNo));
			// Star count for the current saved level. The level value must index starsPerLevel.
			this.starCount = ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).starsPerLevel[ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo))];
			this.starLines = new Array();
			this.stars = new Array();
			// Places stars clockwise in steps of 360/(starCount+1) degrees: stars at radius 250,
			// lines at 185. With 3 stars the steps are 90, 180 and 270 degrees, the same fractions
			// as starIncrement.
			for (int m = 0; m < this.starCount; m++)
			{
				GameObject star = UnityEngine.Object.Instantiate(this.starPrefab, ((RectTransform)this.completionFill.GetComponent(typeof(RectTransform))).anchoredPosition, Quaternion.identity);
				((RectTransform)star.GetComponent(typeof(RectTransform))).anchoredPosition = new Vector3(0f, 250f, 0f);
				((RectTransform)star.GetComponent(typeof(RectTransform))).RotateAround(Vector3.zero, new Vector3(0f, 0f, 1f), -(m + 1) * 360 * (1f / (this.starCount + 1f)));
				((RectTransform)star.GetComponent(typeof(RectTransform))).rotation = Quaternion.identity;
				this.stars.Push(star);
				((RectTransform)star.GetComponent(typeof(RectTransform))).SetParent((RectTransform)this.completionFill.GetComponent(typeof(RectTransform)), false);
				GameObject starLine = UnityEngine.Object.Instantiate(this.starLinePrefab, ((RectTransform)this.completionFill.GetComponent(typeof(RectTransform))).anchoredPosition, Quaternion.identity);
				((RectTransform)starLine.GetComponent(typeof(RectTransform))).anchoredPosition = new Vector3(0f, 185f, 1f);
				((RectTransform)starLine.GetComponent(typeof(RectTransform))).RotateAround(Vector3.zero, new Vector3(0f, 0f, 1f), -(m + 1) * 360 * (1f / (this.starCount + 1f)));
				this.starLines.Push(starLine);
				((RectTransform)starLine.GetComponent(typeof(RectTransform))).SetParent((RectTransform)this.completionFill.GetComponent(typeof(RectTransform)), false);
			}
			this.starIncrement = 1f / (this.starCount + 1);
			this.shouldLevelUp = false;
			this.shouldEndGame = false;
			// Strictly greater: a total exactly equal to the threshold does not level up.
			if (this.startingLevelValue + score > ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo))])
			{
				this.remainButton.SetActive(false);
				// On the last level the game ends. The ring fills completely, and neither the
				// score nor the level is saved.
				if (ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo)) >= ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds.Length - 1)
				{
					this.shouldEndGame = true;
					this.scorePercentageToFill = 1f;
				}
				else
				{
					// Level up: the saved score is clamped to the threshold, so the fill target
					// works out to threshold/threshold = 1.
					this.shouldLevelUp = true;
					ES2.Save<int>(((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo))], global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerScoreInLevel", this.playerNo));
					this.scorePercentageToFill = ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerScoreInLevel", this.playerNo)) * 1f / ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo))];
				}
			}
			else
			{
				// No level change: banks the running total. For example, threshold 1000, start 400
				// and score 250 save 650 and give a target of 0.65.
				ES2.Save<int>(this.startingLevelValue + score, global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerScoreInLevel", this.playerNo));
				this.remainButton.SetActive(true);
				this.scorePercentageToFill = ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerScoreInLevel", this.playerNo)) * 1f / ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo))];
			}
			// Floors to two decimals, so 0.6579 becomes 0.65 and the text reads "65%".
			this.scorePercentageToFill = Mathf.Floor(this.scorePercentageToFill * 100) / 100;
			((Text)this.completionText.GetComponent(typeof(Text))).text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(Mathf.Floor(this.scorePercentageToFill * 100), "%");
			float startValue = this.startingLevelValue;
			float thresholdValue = ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo))];
			// The ring starts at the progress from before this round, for example 400/1000 = 0.4.
			this.ringImage.fillAmount = startValue / thresholdValue;
			// Seeds the index from the starting fill, so stars already passed before this round do
			// not pop again.
			this.previousStarIndex = this.FloatIndexFromIncrement(this.ringImage.fillAmount, this.starIncrement);
			this.starsToAdd = 0;
			for (int n = 0; n < this.starCount; n++)
			{
				// Star n sits at the score (n+1)/(starCount+1) of the threshold. With 3 stars and
				// a threshold of 1000, that is 250, 500 and 750.
				float starThreshold = (n + 1) * (1f / (this.starCount + 1f)) * ((puppeteer)this.puppeteerObject.GetComponent(typeof(puppeteer))).levelThresholds[ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo))];
				object entry = this.stars[n];
				if (!(entry is GameObject))
				{
					entry = global::Boo.Lang.Runtime.RuntimeServices.Coerce(entry, typeof(GameObject));
				}
				GameObject starObject = (GameObject)entry;
				// Crossed this round when start < threshold ≤ start+score. With start 400 and
				// score 250, the 500 star is earned, 750 is dimmed to 0.3 and 250 is hidden. This
				// uses the unclamped score even when levelling up.
				if (!(this.startingLevelValue >= starThreshold) && !(this.startingLevelValue + score < starThreshold))
				{
					this.starsToAdd++;
					Color starColour = ((Image)starObject.GetComponent(typeof(Image))).color;
					starColour.a = 1f;
					((Image)starObject.GetComponent(typeof(Image))).color = starColour;
				}
				else if (!(this.startingLevelValue >= starThreshold))
				{
					Color starColour = ((Image)starObject.GetComponent(typeof(Image))).color;
					starColour.a = 0.3f;
					((Image)starObject.GetComponent(typeof(Image))).color = starColour;
				}
				else
				{
					Color starColour = ((Image)starObject.GetComponent(typeof(Image))).color;
					starColour.a = 0f;
					((Image)starObject.GetComponent(typeof(Image))).color = starColour;
				}
			}
			// Banks the earned stars. PressGeneBuy later spends from the same key.
			ES2.Save<int>(ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerStars", this.playerNo)) + this.starsToAdd, global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerStars", this.playerNo));
			((Text)this.starTextObject.GetComponent(typeof(Text))).text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition("", ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerStars", this.playerNo)));

			var values = new Dictionary<string, object>();

			values.Add("score",(score) );
			values.Add("survvivalTime",(timeTotal) );
			values.Add("level",ES2.Load<int>(("playerLevel" + this.playerNo )) );
			values.Add("triggerType",("trigger" + triggerType ) );

			Analytics.CustomEvent( "gameComplete", values );

			// These keys put the slot number before the name, unlike the "playerStars" style keys.
			ES2.Save<int>(ES2.Load<int>(this.playerNo + "gamesPlayedSinceLevelUp") + 1, this.playerNo + "gamesPlayedSinceLevelUp");
			ES2.Save<float>(ES2.Load<float>(this.playerNo + "playDuration") + timeTotal, this.playerNo + "playDuration");
			ES2.Save<float>(ES2.Load<float>(this.playerNo + "playDurationThisLevel") + timeTotal, this.playerNo + "playDurationThisLevel");
			if (this.shouldLevelUp)
			{
				// The level increments only on a normal level up, never on the end-game path.
				ES2.Save<int>(ES2.Load<int>(global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo)) + 1, global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerLevel", this.playerNo));
				// -1 marks the new level as having no planet yet (the slot then opens the planet choice,
				// whose warp saves 0), as a new profile starts.
				ES2.Save<int>(-1, global::Boo.Lang.Runtime.RuntimeServices.op_Addition("playerScoreInLevel", this.playerNo));
				var valuesLevelUp = new Dictionary<string, object>();

				valuesLevelUp.Add("starsHeld",ES2.Load<int>(("playerStars" + this.playerNo )) );
				valuesLevelUp.Add("playDuration",ES2.Load<float>(this.playerNo + "playDuration") );
				valuesLevelUp.Add("playDurationThisLevel",ES2.Load<float>(this.playerNo + "playDurationThisLevel") );
				valuesLevelUp.Add("gamesPlayedSinceLevelUp",ES2.Load<int>(this.playerNo + "gamesPlayedSinceLevelUp") );

				// The event name carries the new level number, because the level was saved just
				// above.
				Analytics.CustomEvent( "levelup" + ES2.Load<int>(("playerLevel" + this.playerNo)), valuesLevelUp );

				// Per-level counters reset only after the event above has read them.
				ES2.Save<int>(0, this.playerNo + "gamesPlayedSinceLevelUp");
				ES2.Save<float>(0, this.playerNo + "playDurationThisLevel");
			}
		}
		// The high score uses a single key shared by all slots. It must be strictly beaten, and
		// this check runs even when isLight is set.
		if (score > ES2.Load<int>("highScore"))
		{
			this.highScoreText.GetComponent<I2.Loc.Localize>().SetTerm("UI_SCORE_NEWHIGH", "UI_SCORE_NEWHIGH");
			ES2.Save<int>(score, "highScore");
		}
		else
		{
			this.highScoreText.GetComponent<I2.Loc.Localize>().SetTerm("UI_SCORE", "UI_SCORE");
		}
		((Text)this.scoreText.GetComponent(typeof(Text))).text = global::Boo.Lang.Runtime.RuntimeServices.op_Addition(score, "");
	}

	public virtual void Main()
	{
	}
}
