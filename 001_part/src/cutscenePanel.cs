/*
 * Plays scripted dialogue scenes one line at a time with a typewriter effect. Start fills scenes,
 * and StartCutscene resets the counters and shows a scene's first line. ProgressDialogue either
 * finishes the line being typed or advances to the next one, pressing the skip button's movePanel
 * once the lines run out. Type and ProgressDialogue share nextLine and isTyping, and the marker
 * text "kill it" in nextLine stops a running Type coroutine. Player lines show the saved player
 * name loaded through ES2, while other speakers and all dialogue text are set as I2 localization
 * terms.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class cutscenePanel : MonoBehaviour {
    public GameObject skipButton;
    public GameObject nameBox;
    public GameObject dialogueBox;
    public int sceneNo;
    public int dialogueNo = 0;
    /// <summary>
    /// Each entry is a List&lt;DialogueLine&gt;, indexed by the scene number passed to
    /// StartCutscene, so PopulateScenes must have run first.
    /// </summary>
    public UnityScript.Lang.Array scenes;
    public GameObject puppeteerObject;
    public string nextLine;
    public bool isTyping = false;

    public void PopulateScenes() {
        scenes = new UnityScript.Lang.Array();
        List<DialogueLine> introScene = new List<DialogueLine>();
        introScene.Add(new DialogueLine("PLAYER", "SC0D0"));
        introScene.Add(new DialogueLine("UI_CHARACTER_MISSIONCTRL", "SC0D1"));
        introScene.Add(new DialogueLine("PLAYER", "SC0D2"));
        introScene.Add(new DialogueLine("UI_CHARACTER_MISSIONCTRL", "SC0D3"));
        scenes.Push(introScene);
    }

    public void Start() {
            PopulateScenes();
    }

    public void Update() {

    }

    /// <summary>
    /// The skip button's movePanel is retargeted on every start, so both skipping and reaching the
    /// last line lead to targetPanelObject.
    /// </summary>
    public void StartCutscene(GameObject targetPanelObject, int sceneNumber) {
        ((skipButton.GetComponent(typeof(movePanel)) as movePanel)).nextPanel = targetPanelObject;
        dialogueNo = 0;
        sceneNo = sceneNumber;
        nextLine = "";
        List<DialogueLine> scene = (scenes[sceneNo] as List<DialogueLine>);
        if (scene[0].speaker == "PLAYER") {
            (nameBox.GetComponent(typeof(Text)) as Text).text = ES2.Load<string>("playerName" + (puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).currentSaveData);
        } else {
            nameBox.GetComponent<I2.Loc.Localize>().SetTerm(scene[0].speaker, scene[0].speaker);
        }
        dialogueBox.GetComponent<I2.Loc.Localize>().SetTerm(scene[0].dialogueID, scene[0].dialogueID);
        // The box's text after SetTerm is taken as the full line, then the box is emptied so Type
        // can reveal it character by character.
        nextLine = (dialogueBox.GetComponent(typeof(Text)) as Text).text;
        (dialogueBox.GetComponent(typeof(Text)) as Text).text = "";
        StartCoroutine(Type());
    }

    public void ProgressDialogue() {
        if (isTyping) {
            (dialogueBox.GetComponent(typeof(Text)) as Text).text = nextLine;
            // The marker makes Type's loop stop at its next check and exit without touching
            // isTyping, which is cleared here instead.
            nextLine = "kill it";
            isTyping = false;
        } else {
            dialogueNo += 1;
            List<DialogueLine> scene = (scenes[sceneNo] as List<DialogueLine>);
            // With the four-line intro scene, the fourth call after start makes dialogueNo 4,
            // which is above 3, so the panel moves on instead of reading past the list.
            if (dialogueNo > scene.Count - 1) {
                ((skipButton.GetComponent(typeof(movePanel)) as movePanel)).Press();
            } else {
                if (scene[dialogueNo].speaker == "PLAYER") {
                    (nameBox.GetComponent(typeof(Text)) as Text).text = ES2.Load<string>("playerName" + (puppeteerObject.GetComponent(typeof(puppeteer)) as puppeteer).currentSaveData);
                } else {
                    nameBox.GetComponent<I2.Loc.Localize>().SetTerm(scene[dialogueNo].speaker, scene[dialogueNo].speaker);
                }
                dialogueBox.GetComponent<I2.Loc.Localize>().SetTerm(scene[dialogueNo].dialogueID, scene[dialogueNo].dialogueID);
                nextLine = (dialogueBox.GetComponent(typeof(Text)) as Text).text;
                (dialogueBox.GetComponent(typeof(Text)) as Text).text = "";
                StartCoroutine(Type());
            }
        }
    }

    public IEnumerator Type() {
        isTyping = true;
        // One character is appended every 0.02 seconds, so a 50-character line takes about one
        // second unless ProgressDialogue sets the marker.
        for (int i = 0; nextLine != "kill it" && i < nextLine.Length; i++) {

            (dialogueBox.GetComponent(typeof(Text)) as Text).text = (dialogueBox.GetComponent(typeof(Text)) as Text).text + nextLine[i];
            yield return new WaitForSeconds(0.02f);
        }
        // isTyping stays as ProgressDialogue left it; it is set false below only when the line
        // finished naturally.
        if (nextLine == "kill it") {
            yield break;
        }
        isTyping = false;
    }
}
