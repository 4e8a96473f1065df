/*
 * Shows one save slot's summary on a selection button and, when the button is chosen, routes to
 * the panel that fits that slot. UpdateText reads the slot's name, colour index, level and stars
 * from ES2 keys that end in playerNo. When no name is saved, it shows a localized new-player label
 * with zero counts instead. SwitchSaveData makes this slot the puppeteer's current save, sets the
 * next panel on movePanel, then presses it.
 */
using UnityEngine;

[System.Serializable]
public class selectPlayerButton : MonoBehaviour {

    public int playerNo;
    public GameObject textObject;
    public GameObject puppeteerObject;
    public GameObject rankObject;
    public GameObject starObject;
    public Color defaultColour;
    public GameObject panelHub;
    public GameObject panelNewPlanet;
    public GameObject panelNew;

    // Use this for initialization
    public virtual void Start() {
        UpdateText();
    }

    // Update is called once per frame
    public virtual void Update() {

    }

    public virtual void SwitchSaveData() {
        // The slot is set before Press, so any panel that opens afterwards already works on this
        // save.
        puppeteerObject.GetComponent<puppeteer>().currentSaveData = playerNo;

        // A slot with no saved name counts as empty and goes to the new-player panel; no UI colour
        // is applied in that case.
        if (!ES2.Exists("playerName" + playerNo)) {
            GetComponent<movePanel>().nextPanel = panelNew;
        } else {
            // A saved level score of -1 leads to the new-planet panel; any other value leads to
            // the hub.
            if (ES2.Load<int>("playerScoreInLevel" + playerNo) == -1) {
                GetComponent<movePanel>().nextPanel = panelNewPlanet;
            } else {
                GetComponent<movePanel>().nextPanel = panelHub;
            }
            puppeteerObject.GetComponent<puppeteer>().UpdateUIcolors(ES2.Load<int>("playerColour" + playerNo));
        }

        GetComponent<movePanel>().Press();
    }

    public virtual void UpdateText() {
        if (!ES2.Exists("playerName" + playerNo)) {
            textObject.GetComponent<UnityEngine.UI.Text>().text = I2.Loc.ScriptLocalization.Get("UI_NEWSTARSEEKER");
            GetComponent<buttonScript>().colour = defaultColour;
            rankObject.GetComponent<UnityEngine.UI.Text>().text = "0";
            starObject.GetComponent<UnityEngine.UI.Text>().text = "0";
        } else {
            textObject.GetComponent<UnityEngine.UI.Text>().text = ES2.Load<string>("playerName" + playerNo);
            // The saved colour is an index into the puppeteer's playerColours, so it must be
            // within that array's range.
            GetComponent<buttonScript>().colour = puppeteerObject.GetComponent<puppeteer>().playerColours[ES2.Load<int>("playerColour" + playerNo)];
            rankObject.GetComponent<UnityEngine.UI.Text>().text = "" + ES2.Load<int>("playerLevel" + playerNo);
            starObject.GetComponent<UnityEngine.UI.Text>().text = "" + ES2.Load<int>("playerStars" + playerNo);
        }
        // Runs after both branches so the button redraws with the colour chosen above.
        GetComponent<buttonScript>().UpdateContents();
    }

}
