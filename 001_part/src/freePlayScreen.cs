/*
 * Builds and runs the free-play setup screen. It fills five palettes (stem colour, leaf colour,
 * leaf shape, flower colour and flower shape) from the puppeteer's mod list and locks the mods not
 * yet unlocked. It then moves a selector highlight onto the chosen button in each palette and in
 * the gene and stage rows. Start must run before SetUpScreen, because Start records each
 * selector's layout position, which is the fallback when no saved choice matches. SetUpScreen
 * rebuilds the per-palette lists that the Press handlers index by button name. The Press handlers
 * save the chosen mod's global index under lastUsed keys, which the next SetUpScreen reads back.
 * SetUpGameplay only sets free-play flags on the board and the warning panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class freePlayScreen : MonoBehaviour {
	public GameObject leafColour;
	public GameObject leafShape;
	public GameObject stemColour;
	public GameObject flowerColour;
	public GameObject flowerShape;
	/// <summary>
	/// Index of the chosen gene button, parsed from its name by PressGene. SetUpScreen turns it
	/// into the gene selector's x offset.
	/// </summary>
	public int triggerType;
	/// <summary>
	/// Stage chosen by PressStage, counted from 1. SetUpScreen subtracts 1, so stage 1 sits in the
	/// first slot.
	/// </summary>
	public int startingStage=1;
	public GameObject triggerWarningPanel;
	public GameObject geneSelector;
	public GameObject stageSelector;
	public GameObject stemSelector;
	public GameObject leafColourSelector;
	public GameObject leafShapeSelector;
	public GameObject flowerColourSelector;
	public GameObject flowerShapeSelector;
	/// <summary>
	/// Fallback selector positions recorded in Start. For each of the five palettes, SetUpScreen
	/// replaces the fallback with the button position of the last used mod, but only when that mod
	/// is found and unlocked. These are stored as Vector3 taken from a Vector2, so z is 0.
	/// </summary>
	public Vector3 stageSelectorDefaultPosition;
	public Vector3 geneSelectorDefaultPosition;
	public Vector3 stemColourSelectorDefaultPosition;
	public Vector3 leafColourSelectorDefaultPosition;
	public Vector3 leafShapeSelectorDefaultPosition;
	public Vector3 flowerColourSelectorDefaultPosition;
	public Vector3 flowerShapeSelectorDefaultPosition;
	public GameObject puppeteerObject;
	public GameObject gameplayPanel;
	/// <summary>
	/// Rebuilt by every SetUpScreen call. Entry n of each list is the mod shown on button n of the
	/// matching button array, which is how the Press handlers map a button name back to a mod.
	/// </summary>
	public List<GameObject> stemColours;
	public List<GameObject> leafColours;
	public List<GameObject> flowerColours;
	public List<GameObject> flowerShapes;
	public List<GameObject> leafShapes;
	/// <summary>
	/// Each array needs at least as many buttons as there are mods flagged for that palette,
	/// because SetUpScreen indexes it by the list count minus one.
	/// </summary>
	public GameObject[] stemButtons;
	public GameObject[] leafColourButtons;
	public GameObject[] leafShapeButtons;
	public GameObject[] flowerColourButtons;
	public GameObject[] flowerShapeButtons;
	public Sprite unknownSprite;
	public cursorScript cursorScriptLink;
	public virtual void Start() {
		// Read once here, so that a later SetUpScreen can return selectors to their layout
		// positions when no saved choice matches.
		geneSelectorDefaultPosition=((RectTransform)geneSelector.GetComponent(typeof(RectTransform))).anchoredPosition;
		stageSelectorDefaultPosition=((RectTransform)stageSelector.GetComponent(typeof(RectTransform))).anchoredPosition;
		stemColourSelectorDefaultPosition=((RectTransform)stemSelector.GetComponent(typeof(RectTransform))).anchoredPosition;
		leafColourSelectorDefaultPosition=((RectTransform)leafColourSelector.GetComponent(typeof(RectTransform))).anchoredPosition;
		leafShapeSelectorDefaultPosition=((RectTransform)leafShapeSelector.GetComponent(typeof(RectTransform))).anchoredPosition;
		flowerColourSelectorDefaultPosition=((RectTransform)flowerColourSelector.GetComponent(typeof(RectTransform))).anchoredPosition;
		flowerShapeSelectorDefaultPosition=((RectTransform)flowerShapeSelector.GetComponent(typeof(RectTransform))).anchoredPosition;
	}
	/// <summary>
	/// Called when the screen opens and relies on Start having already run. Palette buttons past
	/// the last matching mod are not touched here and keep whatever state they already had.
	/// </summary>
	public virtual void SetUpScreen() {
		stemColours=new List<GameObject>();
		leafColours=new List<GameObject>();
		leafShapes=new List<GameObject>();
		flowerColours=new List<GameObject>();
		// Once the lists are reset, the gene and stage selectors are placed on an 85-unit grid
		// that starts at x 35, y -145. For example, triggerType 2 gives x 35+2*85=205, and
		// startingStage 3 gives the same x because one is subtracted first.
		flowerShapes=new List<GameObject>();
		((RectTransform)geneSelector.GetComponent(typeof(RectTransform))).anchoredPosition=new Vector2(35+triggerType*85,-145);
		((RectTransform)stageSelector.GetComponent(typeof(RectTransform))).anchoredPosition=new Vector2(35+(startingStage-1)*85,-145);
		// Walks every mod by its global index. The five category checks below are independent, so
		// one mod can appear in more than one palette. The global index goes into tooltipInt and
		// into the unlock key, while the mod's position in the palette list decides which button
		// it uses.
		for (int mod = 0;mod < ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects.Length;mod++) {
			GameObject currentMod=((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects[mod];
			// Example: if the first stem mod is at global index 4, it goes to position 0 of
			// stemColours, button 0 gets tooltipInt 4, and its lock state is read from key
			// mod4unlocked.
			if (((modItem)currentMod.GetComponent(typeof(modItem))).stemColourMod) {
				stemColours.Add(currentMod);
				((paletteButton)stemButtons[stemColours.Count-1].GetComponent(typeof(paletteButton))).tooltipInt=mod;
				((paletteButton)stemButtons[stemColours.Count-1].GetComponent(typeof(paletteButton))).cursorScriptLink=cursorScriptLink;
				// Only the key's presence counts, not its stored value. Without the key, the
				// button shows the unknown sprite on white and cannot be clicked.
				if (!(ES2.Exists("mod"+mod.ToString()+"unlocked"))) {
					((paletteButton)stemButtons[stemColours.Count-1].GetComponent(typeof(paletteButton))).SetColour(Color.white);
					((paletteButton)stemButtons[stemColours.Count-1].GetComponent(typeof(paletteButton))).SetImage(unknownSprite);
					((Button)stemButtons[stemColours.Count-1].GetComponent(typeof(Button))).interactable=false;
				}else {
					((paletteButton)stemButtons[stemColours.Count-1].GetComponent(typeof(paletteButton))).SetColour(((modItem)currentMod.GetComponent(typeof(modItem))).colour);
					((paletteButton)stemButtons[stemColours.Count-1].GetComponent(typeof(paletteButton))).SetImage(((modItem)currentMod.GetComponent(typeof(modItem))).image);
					((Button)stemButtons[stemColours.Count-1].GetComponent(typeof(Button))).interactable=true;
					// Compared against the global index that PressStem saves. A match moves the
					// default highlight to this button and makes this mod the current stem colour;
					// with no match, stemColour keeps its previous value.
					if (mod==ES2.Load<int>("lastUsedStemColour")) {
						stemColourSelectorDefaultPosition=((RectTransform)stemButtons[stemColours.Count-1].GetComponent(typeof(RectTransform))).anchoredPosition;
						stemColour=currentMod;
					}
				}
			}
			// Same steps as the stem palette, matched against lastUsedLeafColour.
			if (((modItem)currentMod.GetComponent(typeof(modItem))).leafColourMod) {
				leafColours.Add(currentMod);
				((paletteButton)leafColourButtons[leafColours.Count-1].GetComponent(typeof(paletteButton))).tooltipInt=mod;
				((paletteButton)leafColourButtons[leafColours.Count-1].GetComponent(typeof(paletteButton))).cursorScriptLink=cursorScriptLink;
				if (!(ES2.Exists("mod"+mod.ToString()+"unlocked"))) {
					((paletteButton)leafColourButtons[leafColours.Count-1].GetComponent(typeof(paletteButton))).SetColour(Color.white);
					((paletteButton)leafColourButtons[leafColours.Count-1].GetComponent(typeof(paletteButton))).SetImage(unknownSprite);
					((Button)leafColourButtons[leafColours.Count-1].GetComponent(typeof(Button))).interactable=false;
				}else {
					((paletteButton)leafColourButtons[leafColours.Count-1].GetComponent(typeof(paletteButton))).SetColour(((modItem)currentMod.GetComponent(typeof(modItem))).colour);
					((paletteButton)leafColourButtons[leafColours.Count-1].GetComponent(typeof(paletteButton))).SetImage(((modItem)currentMod.GetComponent(typeof(modItem))).image);
					((Button)leafColourButtons[leafColours.Count-1].GetComponent(typeof(Button))).interactable=true;
					if (mod==ES2.Load<int>("lastUsedLeafColour")) {
						leafColourSelectorDefaultPosition=((RectTransform)leafColourButtons[leafColours.Count-1].GetComponent(typeof(RectTransform))).anchoredPosition;
						leafColour=currentMod;
					}
				}
			}
			// Same steps again for flower colours, matched against lastUsedFlowerColour.
			if (((modItem)currentMod.GetComponent(typeof(modItem))).flowerColourMod) {
				flowerColours.Add(currentMod);
				((paletteButton)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(paletteButton))).tooltipInt=mod;
				((paletteButton)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(paletteButton))).cursorScriptLink=cursorScriptLink;
				if (!(ES2.Exists("mod"+mod.ToString()+"unlocked"))) {
					((paletteButton)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(paletteButton))).SetColour(Color.white);
					((paletteButton)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(paletteButton))).SetImage(unknownSprite);
					((Button)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(Button))).interactable=false;
				}else {
					((paletteButton)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(paletteButton))).SetColour(((modItem)currentMod.GetComponent(typeof(modItem))).colour);
					((paletteButton)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(paletteButton))).SetImage(((modItem)currentMod.GetComponent(typeof(modItem))).image);
					((Button)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(Button))).interactable=true;
					if (mod==ES2.Load<int>("lastUsedFlowerColour")) {
						flowerColourSelectorDefaultPosition=((RectTransform)flowerColourButtons[flowerColours.Count-1].GetComponent(typeof(RectTransform))).anchoredPosition;
						flowerColour=currentMod;
					}
				}
			}
			// The shape palettes follow the same steps, except that unlocked buttons stay tinted
			// white and take only the mod's image. The mod's colour field is therefore not read
			// for shapes.
			if (((modItem)currentMod.GetComponent(typeof(modItem))).leafShapeMod) {
				leafShapes.Add(currentMod);
				((paletteButton)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(paletteButton))).tooltipInt=mod;
				((paletteButton)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(paletteButton))).cursorScriptLink=cursorScriptLink;
				if (!(ES2.Exists("mod"+mod.ToString()+"unlocked"))) {
					((paletteButton)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(paletteButton))).SetColour(Color.white);
					((paletteButton)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(paletteButton))).SetImage(unknownSprite);
					((Button)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(Button))).interactable=false;
				}else {
					((paletteButton)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(paletteButton))).SetColour(Color.white);
					((paletteButton)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(paletteButton))).SetImage(((modItem)currentMod.GetComponent(typeof(modItem))).image);
					((Button)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(Button))).interactable=true;
					if (mod==ES2.Load<int>("lastUsedLeafShape")) {
						leafShapeSelectorDefaultPosition=((RectTransform)leafShapeButtons[leafShapes.Count-1].GetComponent(typeof(RectTransform))).anchoredPosition;
						leafShape=currentMod;
					}
				}
			}
			// Same shape handling for flowers, matched against lastUsedFlowerShape.
			if (((modItem)currentMod.GetComponent(typeof(modItem))).flowerShapeMod) {
				flowerShapes.Add(currentMod);
				((paletteButton)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(paletteButton))).tooltipInt=mod;
				((paletteButton)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(paletteButton))).cursorScriptLink=cursorScriptLink;
				if (!(ES2.Exists("mod"+mod.ToString()+"unlocked"))) {
					((paletteButton)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(paletteButton))).SetColour(Color.white);
					((paletteButton)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(paletteButton))).SetImage(unknownSprite);
					((Button)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(Button))).interactable=false;
				}else {
					((paletteButton)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(paletteButton))).SetColour(Color.white);
					((paletteButton)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(paletteButton))).SetImage(((modItem)currentMod.GetComponent(typeof(modItem))).image);
					((Button)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(Button))).interactable=true;
					if (mod==ES2.Load<int>("lastUsedFlowerShape")) {
						flowerShapeSelectorDefaultPosition=((RectTransform)flowerShapeButtons[flowerShapes.Count-1].GetComponent(typeof(RectTransform))).anchoredPosition;
						flowerShape=currentMod;
					}
				}
			}
		}
		((RectTransform)stemSelector.GetComponent(typeof(RectTransform))).anchoredPosition=stemColourSelectorDefaultPosition;
		((RectTransform)leafColourSelector.GetComponent(typeof(RectTransform))).anchoredPosition=leafColourSelectorDefaultPosition;
		((RectTransform)flowerColourSelector.GetComponent(typeof(RectTransform))).anchoredPosition=flowerColourSelectorDefaultPosition;
		((RectTransform)leafShapeSelector.GetComponent(typeof(RectTransform))).anchoredPosition=leafShapeSelectorDefaultPosition;
		((RectTransform)flowerShapeSelector.GetComponent(typeof(RectTransform))).anchoredPosition=flowerShapeSelectorDefaultPosition;
	}
	/// <summary>
	/// Only sets the free-play flag on the gameplay board component and on the trigger warning
	/// panel component.
	/// </summary>
	public virtual void SetUpGameplay() {
		((prototypeBoard)gameplayPanel.GetComponent(typeof(prototypeBoard))).isFreePlay=true;
		((cellWarningScreen)triggerWarningPanel.GetComponent(typeof(cellWarningScreen))).isFreePlay=true;
	}
	/// <summary>
	/// The button's name must be a plain integer, or Int32.Parse throws FormatException. The
	/// selector jumps to the button's own anchored position, not to the grid slot that SetUpScreen
	/// computes.
	/// </summary>
	public virtual void PressGene(GameObject button) {
		triggerType=Int32.Parse(button.name);
		((RectTransform)geneSelector.GetComponent(typeof(RectTransform))).anchoredPosition=((RectTransform)button.GetComponent(typeof(RectTransform))).anchoredPosition;
	}
	/// <summary>
	/// The button name is the palette index, not the global mod index, so button 0 maps to
	/// stemColours[0]. A name at or past the list count throws ArgumentOutOfRangeException.
	/// </summary>
	public virtual void PressStem(GameObject button) {
		int paletteIndex=Int32.Parse(button.name);
		stemColour=stemColours[paletteIndex];
		((RectTransform)stemSelector.GetComponent(typeof(RectTransform))).anchoredPosition=((RectTransform)button.GetComponent(typeof(RectTransform))).anchoredPosition;
		// Finds the global index of the chosen palette entry by reference comparison and saves it
		// for the next SetUpScreen. The loop does not stop at the first hit, so if the same object
		// appears twice, the later index is the one saved.
		for (int mod = 0;mod < ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects.Length;mod++) {if (((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects[mod]==stemColours[paletteIndex]) {ES2.Save<int>(mod,"lastUsedStemColour");}}
	}
	/// <summary>
	/// Same steps as PressStem, saved under lastUsedLeafColour.
	/// </summary>
	public virtual void PressLeafColour(GameObject button) {
		int paletteIndex=Int32.Parse(button.name);
		leafColour=leafColours[paletteIndex];
		((RectTransform)leafColourSelector.GetComponent(typeof(RectTransform))).anchoredPosition=((RectTransform)button.GetComponent(typeof(RectTransform))).anchoredPosition;
		for (int mod = 0;mod < ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects.Length;mod++) {if (((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects[mod]==leafColours[paletteIndex]) {ES2.Save<int>(mod,"lastUsedLeafColour");}}
	}
	/// <summary>
	/// Same steps as PressStem, saved under lastUsedLeafShape.
	/// </summary>
	public virtual void PressLeafShape(GameObject button) {
		int paletteIndex=Int32.Parse(button.name);
		leafShape=leafShapes[paletteIndex];
		((RectTransform)leafShapeSelector.GetComponent(typeof(RectTransform))).anchoredPosition=((RectTransform)button.GetComponent(typeof(RectTransform))).anchoredPosition;
		for (int mod = 0;mod < ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects.Length;mod++) {if (((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects[mod]==leafShapes[paletteIndex]) {ES2.Save<int>(mod,"lastUsedLeafShape");}}
	}
	/// <summary>
	/// Same steps as PressStem, saved under lastUsedFlowerShape.
	/// </summary>
	public virtual void PressFlowerShape(GameObject button) {
		int paletteIndex=Int32.Parse(button.name);
		flowerShape=flowerShapes[paletteIndex];
		((RectTransform)flowerShapeSelector.GetComponent(typeof(RectTransform))).anchoredPosition=((RectTransform)button.GetComponent(typeof(RectTransform))).anchoredPosition;
		for (int mod = 0;mod < ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects.Length;mod++) {if (((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects[mod]==flowerShapes[paletteIndex]) {ES2.Save<int>(mod,"lastUsedFlowerShape");}}
	}
	/// <summary>
	/// Same steps as PressStem, saved under lastUsedFlowerColour.
	/// </summary>
	public virtual void PressFlowerColour(GameObject button) {
		int paletteIndex=Int32.Parse(button.name);
		flowerColour=flowerColours[paletteIndex];
		((RectTransform)flowerColourSelector.GetComponent(typeof(RectTransform))).anchoredPosition=((RectTransform)button.GetComponent(typeof(RectTransform))).anchoredPosition;
		for (int mod = 0;mod < ((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects.Length;mod++) {if (((puppeteer)puppeteerObject.GetComponent(typeof(puppeteer))).modObjects[mod]==flowerColours[paletteIndex]) {ES2.Save<int>(mod,"lastUsedFlowerColour");}}
	}
	/// <summary>
	/// Sets the stage that SetUpScreen uses to place the stage selector. The name is parsed the
	/// same way as for the other buttons.
	/// </summary>
	public virtual void PressStage(GameObject button) {
		startingStage=Int32.Parse(button.name);
		((RectTransform)stageSelector.GetComponent(typeof(RectTransform))).anchoredPosition=((RectTransform)button.GetComponent(typeof(RectTransform))).anchoredPosition;
	}
}
