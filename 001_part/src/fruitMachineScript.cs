/*
 * Runs a slot-machine style picker over a column of trigger labels. SetUpFruitMachine dims each
 * entry whose rank requirement is above the saved player level and then starts scrolling. While
 * scrolling, Update jumps a highlight bar to a random entry between 0 and activeTriggerCount every
 * scrollSpeed seconds. EndFruitMachine stops the scroll, makes a final random pick, hides every
 * other entry and moves the stop button aside. triggerTexts, rankIcons, rankCounts and
 * rankRequirements are read in parallel by index, so the other three must be at least as long as
 * triggerTexts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class fruitMachineScript : MonoBehaviour {
	
	
	public GameObject[] triggerTexts;
	public GameObject[] rankIcons;
	public GameObject[] rankCounts;
	public GameObject selectedBar;
	public int[] rankRequirements;
	public GameObject puppeteerObject;
	/// <summary>
	/// Holds the highest index whose requirement was met, not a count. Random picks use 0 to this
	/// value inclusive, because Random.Range with int arguments excludes its upper bound.
	/// </summary>
	public int activeTriggerCount;
	public float timeOfLastScroll;
	public float scrollSpeed;
	public int currentTrigger;
	public bool scrolling;
	public GameObject stopSpinButton;
	public int nextSelection;
	
	public virtual void Start() {
	}
	
	public virtual void Update() {
		if (scrolling) {
			if (Time.time>timeOfLastScroll+scrollSpeed) {
				timeOfLastScroll=Time.time;
				// Draws up to 1000 times for an index that differs from the current one, and
				// setting tries to 100000 ends the loop on success. If activeTriggerCount is 0 and
				// the current entry is 0, every draw matches, so the bar stays put after 1000
				// draws.
				for (int tries = 0;tries < 1000;tries++) {
				nextSelection=UnityEngine.Random.Range(0,activeTriggerCount+1);
				if (nextSelection==currentTrigger) {
				continue;
				}
				else
				{
				currentTrigger=nextSelection;
				tries=100000;
				}
				}
				((RectTransform)selectedBar.GetComponent(typeof(RectTransform))).anchoredPosition=new Vector2(0,((RectTransform)triggerTexts[currentTrigger].GetComponent(typeof(RectTransform))).anchoredPosition.y);
			}
		}
	}
	
	public virtual void SetUpFruitMachine() {
		((RectTransform)stopSpinButton.GetComponent(typeof(RectTransform))).anchoredPosition=new Vector2(0,((RectTransform)stopSpinButton.GetComponent(typeof(RectTransform))).anchoredPosition.y);
		for (int i = 0;i < triggerTexts.Length;i++) {
			GameObject rankCountObject;
			rankCountObject=rankCounts[i];
			GameObject rankIconObject;
			rankIconObject=rankIcons[i];
			GameObject triggerTextObject;
			triggerTextObject=triggerTexts[i];
			// Compares against the level saved for the current save slot. Example: at level 5,
			// requirements of 3 and 5 show full alpha with a hidden icon and blank count. A
			// requirement of 8 shows "8" and is drawn at half alpha.
			if (rankRequirements[i]<=ES2.Load<int>("playerLevel"+((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).currentSaveData)) {
				((Text)rankCountObject.GetComponent(typeof(Text))).text=(string.Empty);
				int rankIconAlpha;
				rankIconAlpha=0;
				Color rankIconColour;
					rankIconColour=((Image)rankIconObject.GetComponent(typeof(Image))).color;
					rankIconColour.a=rankIconAlpha;
					((Image)rankIconObject.GetComponent(typeof(Image))).color=rankIconColour;
				int triggerTextAlpha;
				triggerTextAlpha=1;
				Color triggerTextColour;
					triggerTextColour=((Text)triggerTextObject.GetComponent(typeof(Text))).color;
					triggerTextColour.a=triggerTextAlpha;
					((Text)triggerTextObject.GetComponent(typeof(Text))).color=triggerTextColour;
				// Overwritten for each unlocked entry, so it ends at the last unlocked index. If
				// no entry unlocks, it keeps its earlier value.
				activeTriggerCount=i;
			}else
			{
				((Text)rankCountObject.GetComponent(typeof(Text))).text=(rankRequirements[i]+string.Empty);
				float rankIconAlpha;
				rankIconAlpha=0.5f;
				Color rankIconColour;
					rankIconColour=((Image)rankIconObject.GetComponent(typeof(Image))).color;
					rankIconColour.a=rankIconAlpha;
					((Image)rankIconObject.GetComponent(typeof(Image))).color=rankIconColour;
				float triggerTextAlpha;
				triggerTextAlpha=0.5f;
				Color triggerTextColour;
					triggerTextColour=((Text)triggerTextObject.GetComponent(typeof(Text))).color;
					triggerTextColour.a=triggerTextAlpha;
					((Text)triggerTextObject.GetComponent(typeof(Text))).color=triggerTextColour;
			}
		}
		((RectTransform)selectedBar.GetComponent(typeof(RectTransform))).anchoredPosition=new Vector2(0,((RectTransform)triggerTexts[0].GetComponent(typeof(RectTransform))).anchoredPosition.y);
		scrolling=true;
	}
	
	public virtual void EndFruitMachine() {
		scrolling=false;
		// The step of 100000 exceeds the bound on the first pass, so this makes exactly one draw.
		// That draw may equal the entry already highlighted.
		for (int iterations = 0;iterations < 1000;iterations+=100000) {
		nextSelection=UnityEngine.Random.Range(0,activeTriggerCount+1);
		currentTrigger=nextSelection;
		}
		((RectTransform)selectedBar.GetComponent(typeof(RectTransform))).anchoredPosition=new Vector2(0,((RectTransform)triggerTexts[currentTrigger].GetComponent(typeof(RectTransform))).anchoredPosition.y);
		// Every entry except the winner gets a blank count and zero alpha on both icon and label.
		// The winner keeps the alpha set during setup.
		for (int i = 0;i < triggerTexts.Length;i++) {
			if (currentTrigger==i) {
				continue;
			}
			GameObject rankCountObject;
			rankCountObject=rankCounts[i];
			GameObject rankIconObject;
			rankIconObject=rankIcons[i];
			GameObject triggerTextObject;
			triggerTextObject=triggerTexts[i];
			((Text)rankCountObject.GetComponent(typeof(Text))).text=(string.Empty);
			int rankIconAlpha;
			rankIconAlpha=0;
			Color rankIconColour;
				rankIconColour=((Image)rankIconObject.GetComponent(typeof(Image))).color;
				rankIconColour.a=rankIconAlpha;
				((Image)rankIconObject.GetComponent(typeof(Image))).color=rankIconColour;
			int triggerTextAlpha;
			triggerTextAlpha=0;
			Color triggerTextColour;
				triggerTextColour=((Text)triggerTextObject.GetComponent(typeof(Text))).color;
				triggerTextColour.a=triggerTextAlpha;
				((Text)triggerTextObject.GetComponent(typeof(Text))).color=triggerTextColour;
		}
		// The stop button then moves to x 10000, while SetUpFruitMachine returns it to x 0. Its y
		// position is kept both times.
		StartCoroutine(triggerPlay());
		((RectTransform)stopSpinButton.GetComponent(typeof(RectTransform))).anchoredPosition=new Vector2(10000,((RectTransform)stopSpinButton.GetComponent(typeof(RectTransform))).anchoredPosition.y);
	}
	
	
	public virtual IEnumerator triggerPlay() {
		yield return new WaitForSeconds(1.5f);
	}
}
