/*
 * Shows how many stars were earned and picks where the continue button leads. updateContents sets
 * the button text and shows starsToAdd as "+ N". Press sets the button's next panel and then
 * triggers its movePanel.
 */
using UnityEngine;
using I2.Loc;

[System.Serializable]
public class starPanelScript : MonoBehaviour {

    public int starsToAdd;
    public bool planetComplete;
    public GameObject continueButton;
    public GameObject starText;
    public GameObject planetPanel;
    public GameObject hubPanel;
    public GameObject puppeteerObject;
    public GameObject surfaceRemainPanel;
    // Use this for initialization
    public virtual void Start() {
    }

    // Update is called once per frame
    public virtual void Update() {
    }

    public virtual void updateContents() {
        print("updated contents");
        continueButton.GetComponent<buttonScript>().ChangeText("UI_ACCEPTSTARS_", 10);
        starText.GetComponent<UnityEngine.UI.Text>().text = "+ " + starsToAdd;
    }

    public virtual void Press() {
        // The checks run in order: a completed planet wins even if the player intends to stay, and
        // the hub is used only when neither case holds.
        if (planetComplete) {
            continueButton.GetComponent<movePanel>().nextPanel = planetPanel;
        } else if (puppeteerObject.GetComponent<puppeteer>().intendsToStayOnSurface) {
            continueButton.GetComponent<movePanel>().nextPanel = surfaceRemainPanel;
        } else {
            continueButton.GetComponent<movePanel>().nextPanel = this.hubPanel;
        }
        continueButton.GetComponent<movePanel>().Press();
    }
}
