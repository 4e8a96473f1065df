/*
 * Launches a cutscene when Press is called. It activates the cutscene panel and its direct
 * children, picks a scene prefab according to cutsceneType, and hands that prefab to the panel's
 * cutsceneHandler.StartCutscene along with the panel to show afterwards. Most types pick a random
 * entry from the matching handler array; opening and closing use fixed prefabs and set the start
 * or end flag. For the hub play button, a saved player level of 0 routes to tutorialPanel instead
 * of afterCutscenePanel.
 */
using UnityEngine;
using Steamworks;

public class triggerCutscene : MonoBehaviour
{
    public GameObject cutscenePanelObject;
    public GameObject afterCutscenePanel;
    public GameObject scenePrefab;
    public string cutsceneType;
    public bool isHubPlayButton;
    public GameObject tutorialPanel;
    public GameObject puppeteerObject;

    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {

    }

    public virtual void Press()
    {
        var cutsceneScript = cutscenePanelObject.GetComponent<cutsceneHandler>();
        cutscenePanelObject.SetActive(true);
        foreach (Transform child in cutscenePanelObject.transform)
        {
            child.gameObject.SetActive(true);

        }
        // An empty cutsceneType keeps the scenePrefab assigned in the inspector and leaves the
        // handler's start and end flags untouched.
        if (cutsceneType == string.Empty)
        {

        }
        else
        {
            //setup cutscene type

            var cutsceneHandlerScript =
                cutscenePanelObject.GetComponent<cutsceneHandler>();
            // Both flags are cleared first so that a previous opening or closing run does not
            // carry over; only the matching branch below sets one again.
            cutsceneHandlerScript.isStartCutscene = false;
            cutsceneHandlerScript.isEndCutscene = false;
            // Integer Random.Range excludes its maximum, so a four-entry array yields an index
            // from 0 to 3. An unrecognised type leaves scenePrefab unchanged.
            if (cutsceneType == "landing")
                scenePrefab =
                   cutsceneScript.csLandings[Random.Range(0, cutsceneScript.csLandings.Length)];
            if (cutsceneType == "takeoff")
                scenePrefab =
                  cutsceneScript.csTakeOffs[Random.Range(0, cutsceneScript.csTakeOffs.Length)];
            if (cutsceneType == "establishSpace")
                scenePrefab =
                  cutsceneScript.csSpaceEstablish[Random.Range(0, cutsceneScript.csSpaceEstablish.Length)];
            if (cutsceneType == "establishLand")
                scenePrefab =
                  cutsceneScript.csOnLandEstablish[Random.Range(0, cutsceneScript.csOnLandEstablish.Length)];
            if (cutsceneType == "enter")
                scenePrefab =
                  cutsceneScript.csEnters[Random.Range(0, cutsceneScript.csEnters.Length)];
            if (cutsceneType == "exit")
                scenePrefab =
                  cutsceneScript.csExits[Random.Range(0, cutsceneScript.csExits.Length)];
            if (cutsceneType == "openingCutscene")
            {
                cutsceneHandlerScript.isStartCutscene = true;
                scenePrefab = cutsceneScript.csOpening;
            }

            if (cutsceneType == "closingCutscene")
            {
                cutsceneHandlerScript.isEndCutscene = true;
                scenePrefab = cutsceneScript.csClosing;
            }
        }
        //call start up function in cutscene handler to play first video
        //pass it to the correct after video panel

        if (isHubPlayButton)
        {
            //check the current level.  if its lvl 1, override the after panel P1
            var puppeteerScript = puppeteerObject.GetComponent<puppeteer>();
            var currentSaveData = puppeteerScript.currentSaveData;
            // The level key is built from the puppeteer's current save value; for example, a value
            // of 2 gives "playerLevel2".
            var levelKey = "playerLevel" + currentSaveData;
            var playerLevel = ES2.Load<int>(levelKey);
            if (playerLevel == 0)
            {
                cutsceneScript.StartCutscene(tutorialPanel, scenePrefab, true);
            }
            else
            {
                cutsceneScript.StartCutscene(afterCutscenePanel, scenePrefab, true);
            }
        }
        else
        {
            cutsceneScript.StartCutscene(afterCutscenePanel, scenePrefab, true);
        }
    }
}
