/*
 * Runs an interactive cutscene. StartCutscene localises the six prompt labels, builds the matching
 * surface (museum, capsule, a saved planet or Earth), instantiates the cutscene prefab and keeps
 * one random interaction with a prompt on the canvas. Each frame, Update turns the cursor pivot's
 * yaw into one of eight 45-degree sectors and swings the canvas toward that sector. It calls
 * ChangeInteraction to show that sector's button, or arrows toward the nearest unpressed
 * interaction. InteractionPress records the press, plays the hand gesture and, once every kept
 * interaction is done, begins the cutscene. EndCutscene stops the music, resets the canvas and
 * hands over to nextPanel; UI is hidden by moving it to y 10000.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Boo.Lang.Runtime;

public class cutsceneHandler : MonoBehaviour
{
    public GameObject puppeteerObject;
    public puppeteer puppeteerScript;
    public GameObject surfaceObject;
    
    //instantiating objects
    public GameObject cutsceneObject;
    public GameObject interaction;
    /// <summary>
    /// Presses counted since StartCutscene last reset it; InteractionPress compares it with the
    /// length of the trimmed interactionsAvailable to know when to begin the cutscene.
    /// </summary>
    private int interactionsComplete;
    
    public GameObject cursorPivotObject;
    private bool playing; // is it currently playing?
    /// <summary>
    /// Gates Update; cleared while a hand gesture plays, once all interactions are done, and by
    /// EndCutscene.
    /// </summary>
    private bool interactable;
    public GameObject canvasObject;
    /// <summary>
    /// Rest position of the canvas, captured in Awake; Update rotates from it to build each target
    /// pose and EndCutscene restores it.
    /// </summary>
    private Vector3 canvasStartPosition = new Vector3(0,0,0);
    /// <summary>
    /// Interaction IDs 0 to 5 already pressed, held as boxed ints; recreated empty by every
    /// StartCutscene, so ChangeInteraction needs StartCutscene to have run first.
    /// </summary>
    private UnityScript.Lang.Array clickedArray;
    
    //all cutscene prefabs
    public GameObject csOpening;
    public GameObject csClosing;
    public GameObject[] csLandings;
    public GameObject[] csExits;
    public GameObject[] csEnters;
    public GameObject[] csTakeOffs;
    public GameObject[] csSpaceEstablish;
    public GameObject[] csOnLandEstablish;
    
    //destination panel
    public GameObject afterCutscenePanel;
    
    //scene to play
    public GameObject scenePrefab;
    public bool isStartCutscene;
    public bool isEndCutscene;
    
    //all cutscene specific stuff
    public GameObject handHandlerObject;
    public GameObject titleObject;
    public GameObject promptPrefab;
    public GameObject promptTextPrefab;
    public GameObject buttonPrompt;
    public GameObject buttonIcon;
    public Sprite[] buttonIcons;
    /// <summary>
    /// Prompt objects spawned by StartCutscene, indexed like the trimmed interactionsAvailable so
    /// InteractionPress can dim the one pressed.
    /// </summary>
    public UnityScript.Lang.Array prompts;
    private Localize buttonPromptLocalize;
    private Text buttonPromptText;
    private Image buttonIconImage;
    
    private interactionScript interactionObjectScript;
    private RectTransform interactionRect;
    public GameObject arrowLeft;
    public GameObject arrowRight;
    private RectTransform arrowLeftRect;
    private RectTransform arrowRightRect;
    
    private cutsceneScript cutsceneObjectScript;
    /// <summary>
    /// Cursor sector 1 to 8; StartCutscene sets -1, which no sector yields, so the first eligible
    /// Update frame always counts as a change.
    /// </summary>
    public int currentSelection;
    /// <summary>
    /// Canvas pose for the current sector, computed once per change in Update and eased toward on
    /// later frames.
    /// </summary>
    private Quaternion targetRotation;
    private Vector3 targetPosition;
    
    
    //localisation
    public string[] localisedPromptStrings;
    
    //script for handling VO:
    public voHandler voHandlerScript;
    public musicHandlerV2 musicHandlerScript;
    public GameObject nextPanel;
    
    public Color earthSkyColour;
    public Color earthGroundColour;

    public virtual void Awake()
    {
        // Taken in Awake so the stored rest position comes before any Update or StartCutscene has
        // moved the canvas.
        canvasStartPosition = canvasObject.transform.localPosition;
    }

    public virtual void Start()
    {
        buttonPromptLocalize = buttonPrompt.GetComponent<Localize>();
        buttonPromptText = buttonPrompt.GetComponent<Text>();
        buttonIconImage = buttonIcon.GetComponent<Image>();
        interactionObjectScript = interaction.GetComponent<interactionScript>();
        interactionRect = interaction.GetComponent<RectTransform>();
        arrowLeftRect = arrowLeft.GetComponent<RectTransform>();
        arrowRightRect = arrowRight.GetComponent<RectTransform>();
        // Overwrites any inspector value with the component found on puppeteerObject.
        puppeteerScript = puppeteerObject.GetComponent<puppeteer>();
    }

    public virtual void Update()
    {
        if(interactable == true && cutsceneObject != null && !puppeteerScript.PauseMenu.IsPaused)
        {
            // Sectors are 45 degrees wide and centred on multiples of 45: yaw 0 gives 22.5/45+1 =
            // 1.5, so 1; yaw 30 gives 2.17, so 2; yaw 350 gives 9.28, so 9, which wraps to 1
            // below.
            int tempCurrentSelection = (int)(((cursorPivotObject.transform.eulerAngles.y+22.5f) / 45)+1);//45 is the options, but i want 0-8 and braekpoints at 22 and 23
            if(tempCurrentSelection == 9)
            {
                tempCurrentSelection = 1;
            }

            // skip middle two interactions
            if(tempCurrentSelection == 7 || tempCurrentSelection == 3)
            {
                // Returning here also skips the easing below, so the canvas holds its pose while
                // the cursor stays in these sectors.
                return;
            }
            
            if(tempCurrentSelection == currentSelection)
            {
                // Eases at a rate of 15 per second toward the target; dividing deltaTime by
                // timeScale cancels time scaling, so the speed stays the same while the game is
                // slowed.
                canvasObject.transform.localRotation = Quaternion.Lerp(canvasObject.transform.localRotation, targetRotation, 15*Time.deltaTime/Time.timeScale);
                canvasObject.transform.localPosition = Vector3.Lerp(canvasObject.transform.localPosition, targetPosition, 15*Time.deltaTime/Time.timeScale);
            }
            else
            {
                currentSelection = tempCurrentSelection;
                ChangeInteraction(currentSelection);
                
                
                // The canvas is briefly reset to its rest pose, rotated about the world origin by
                // (sector-1)*45 degrees, read as the target and then put back, so the target never
                // depends on where earlier easing left it; sector 5 gives 180 degrees.
                Quaternion tempRotation = canvasObject.transform.localRotation;
                Vector3 tempPosition = canvasObject.transform.localPosition;
                
                canvasObject.transform.localRotation = Quaternion.identity;
                canvasObject.transform.localPosition = canvasStartPosition;
                
                canvasObject.transform.RotateAround(Vector3.zero, new Vector3(0,1,0), ((currentSelection-1)*45));
                
                targetRotation = canvasObject.transform.localRotation;
                targetPosition = canvasObject.transform.localPosition;
                
                canvasObject.transform.localRotation = tempRotation;
                canvasObject.transform.localPosition = tempPosition;
            }
        }
    }

    public virtual void ChangeInteraction(int currentSelection)
    {
        //set the interactions and icon
        int realSelection = 0;
        // Maps sectors to interaction IDs: sectors 1, 2, 4, 5 and 6 become 1 to 5, and any other
        // value, such as sector 8 or the -1 set by StartCutscene, leaves 0.
        if(currentSelection == 1)
        {
            realSelection = 1;
        }
        else if(currentSelection == 2)
        {
            realSelection = 2;
        }
        else if(currentSelection == 4)
        {
            realSelection = 3;
        }
        else if(currentSelection == 5)
        {
            realSelection = 4;
        }
        else if(currentSelection == 6)
        {
            realSelection = 5;
        }
        
        // The label, the icon and the ID the interaction button reports follow the sector even
        // when the button itself stays hidden.
        buttonPromptText.text = localisedPromptStrings[realSelection];
        buttonIconImage.sprite = buttonIcons[realSelection];
        interactionObjectScript.interactionID = realSelection;
        
        //hide everything, then show the interaction if it's available and hasn't been pressed yet
        SetAnchoredY(interactionRect, 10000);
        SetAnchoredY(arrowLeftRect, 10000);
        SetAnchoredY(arrowRightRect, 10000);
        
        bool clicked = false;
        for(int i = 0; i < clickedArray.length; i++)
        {
            // object.Equals compares the boxed ints by value, so an ID pushed by InteractionPress
            // matches here.
            if(object.Equals(realSelection, clickedArray[i]))
            {
                clicked = true;
            }
        }
        
        // The button shows only when the ID is unpressed and still in interactionsAvailable, which
        // StartCutscene trims to a single entry.
        if(!clicked)
        {
            for(int n = 0; n < cutsceneObjectScript.interactionsAvailable.Length; n++)
            {
                if(realSelection == cutsceneObjectScript.interactionsAvailable[n])
                {
                    SetAnchoredY(interactionRect, -300);
                }
            }
        }
        
        //dont show arrows if its on the interaction
        if(interactionRect.anchoredPosition.y == -300)
        {
            // An unpressed interaction under the cursor needs no arrows.
            return;
        }
        
        //do left or right arrows
        if(cutsceneObjectScript.interactionsUsed > 0)
        {
            // Reaching here means no unpressed available ID equals realSelection, so each distance
            // below is 1 to 5 and the first candidate always replaces 10.
            int shortestLeft = 10;//saves a lot of effor if its 10
            int shortestRight = 10;
            for(int n = 0; n < cutsceneObjectScript.interactionsAvailable.Length; n++)
            {
                clicked = false;
                
                for(int i = 0; i < clickedArray.length; i++)
                {
                    if(object.Equals(cutsceneObjectScript.interactionsAvailable[n], clickedArray[i]))
                    {
                        clicked = true;
                    }
                }
                
                if(!clicked)
                {
                    int leftDistance = 0;
                    int rightDistance = 0;
                    
                    // Distances count steps around a ring of six IDs: from 1 to 4, right is 4-1 =
                    // 3 and left is 1+(6-4) = 3; from 5 to 1, left is 5-1 = 4 and right is 1+(6-5)
                    // = 2.
                    if(realSelection < cutsceneObjectScript.interactionsAvailable[n])
                    {
                        //right will be shorter
                        rightDistance = cutsceneObjectScript.interactionsAvailable[n]- realSelection;
                        leftDistance = realSelection + (6 - cutsceneObjectScript.interactionsAvailable[n]);
                    }
                    else
                    {
                        //left will be shorter
                        leftDistance = realSelection - cutsceneObjectScript.interactionsAvailable[n];
                        rightDistance = cutsceneObjectScript.interactionsAvailable[n] + (6 - realSelection);
                    }
                    
                    if(leftDistance < shortestLeft)
                    {
                        shortestLeft = leftDistance;
                    }
                    if(rightDistance < shortestRight)
                    {
                        shortestRight = rightDistance;
                    }
                }
            }
            
            // The arrow on the shorter side is shown, or both on a tie; when every available
            // interaction has been pressed, both values stay at 10 and both arrows show.
            if(shortestLeft < shortestRight)
            {
                SetAnchoredY(arrowLeftRect, -300);
            }
            else if(shortestLeft == shortestRight)
            {
                SetAnchoredY(arrowLeftRect, -300);
                SetAnchoredY(arrowRightRect, -300);
            }
            else
            {
                SetAnchoredY(arrowRightRect, -300);
            }
        }
    }

    /// <summary>
    /// isFirst is tested with the Boo runtime's truth rules and only decides whether the cutscene's
    /// music starts.
    /// </summary>
    public virtual void StartCutscene(GameObject newAfterCutscenePanel, GameObject newScenePrefab, object isFirst)
    {
        // Each label is obtained by setting the term on the prompt's Localize and reading
        // buttonPromptText straight back, which fills IDs 0 to 5 in the current language.
        buttonPromptLocalize.SetTerm("UI_CAPSULE_NAVIGATION", "UI_CAPSULE_NAVIGATION");
        localisedPromptStrings[0] = buttonPromptText.text;
        buttonPromptLocalize.SetTerm("UI_CAPSULE_LANDING", "UI_CAPSULE_LANDING");
        localisedPromptStrings[1] = buttonPromptText.text;
        buttonPromptLocalize.SetTerm("UI_CAPSULE_STABILIZE", "UI_CAPSULE_STABILIZE");
        localisedPromptStrings[2] = buttonPromptText.text;
        buttonPromptLocalize.SetTerm("UI_CAPSULE_THRUST", "UI_CAPSULE_THRUST");
        localisedPromptStrings[3] = buttonPromptText.text;
        buttonPromptLocalize.SetTerm("UI_CAPSULE_STEERING", "UI_CAPSULE_STEERING");
        localisedPromptStrings[4] = buttonPromptText.text;
        buttonPromptLocalize.SetTerm("UI_CAPSULE_ENVIRO", "UI_CAPSULE_ENVIRO");
        localisedPromptStrings[5] = buttonPromptText.text;
        
        currentSelection = -1;
        
        //assigning it here in case it gives time for the prompt to appear before the UIPanel comes in
        afterCutscenePanel = newAfterCutscenePanel;
        scenePrefab = newScenePrefab;

        //set it
        SetAnchoredY(interactionRect, 10000);
        SetAnchoredY(arrowLeftRect, 10000);
        SetAnchoredY(arrowRightRect, 10000);
        
        clickedArray = new UnityScript.Lang.Array();
        
        playing = true;
        interactable = true;
        // EndCutscene transitions to nextPanel, so it must be set before the early EndCutscene
        // below.
        nextPanel = afterCutscenePanel;

        //check to see if the cutscene is actually real
        if(scenePrefab == null)
        {
            // A null prefab ends at once, handing straight over to nextPanel; the music step below
            // also returns early in that case.
            EndCutscene();
        }
        else
        {
            //get the right surface
            surfaceGenerator scriptSurfaceGenerator = puppeteerScript.surfaceGeneratorObject.GetComponent<surfaceGenerator>();
            int environmentType = scenePrefab.GetComponent<cutsceneScript>().environmentType;
            // Types 0 and 1 remove the plant before building the museum or the capsule interior.
            if(environmentType == 0)
            {
                puppeteerScript.plantObject.GetComponent<plantScript>().KillPlant(false, true);
                scriptSurfaceGenerator.GenerateMuseum();
            }
            else if(environmentType == 1)
            {
                puppeteerScript.plantObject.GetComponent<plantScript>().KillPlant(false, true);
                scriptSurfaceGenerator.GenerateCapsule(true, false);
            }
            else if(environmentType == 2)
            {
                int saveSlot = puppeteerScript.currentSaveData;
                
                // A stored score of -1 shows the previous level's planet, any higher score the
                // current one: level 4 with score -1 loads planet 3.
                int planetToBeLoaded = 0;
                if(ES2.Load<int>("playerScoreInLevel" + saveSlot) > -1)
                {
                    planetToBeLoaded = ES2.Load<int>("playerLevel" + saveSlot);
                }
                else
                {
                    planetToBeLoaded = ES2.Load<int>("playerLevel" + saveSlot)-1;
                }
                
                //generate the end surface
                Color tempRingColour;
                Color tempUniverseColour;
                Color tempMoonTint;
                int tempMoonCount;
                int tempRockSize;
                int tempRockType;
                int tempRingType;
                PlanetWeather tempWeather;
                
                // Planet data comes from one combined save entry when it exists, else from
                // separate per-channel keys; keys join slot, field and planet index, so slot 2
                // planet 3 reads "2planetData3".
                if(ES2.Exists(saveSlot + "planetData" + planetToBeLoaded))
                {
                    ES2Reader reader = ES2Reader.Create(saveSlot + "planetData" + planetToBeLoaded);
                    tempRingColour = reader.Read<Color>("ringColor");
                    tempUniverseColour = reader.Read<Color>("planetColor");
                    tempMoonTint = reader.Read<Color>("moonColor");
                    tempMoonCount = reader.Read<int>("moonCount");
                    tempRockSize = reader.Read<int>("rockSize");
                    tempRockType = reader.Read<int>("rockType");
                    tempRingType = reader.Read<int>("ringType");
                    tempWeather = reader.Read<PlanetWeather>("planetWeather");
                    reader.Dispose();
                }
                else
                {
                    tempRingColour = new Color(ES2.Load<float>(saveSlot + "ringR" + planetToBeLoaded), ES2.Load<float>(saveSlot + "ringG" + planetToBeLoaded), ES2.Load<float>(saveSlot + "ringB" + planetToBeLoaded), 1);
                    
                    tempUniverseColour = new Color(ES2.Load<float>(saveSlot + "planetR" + planetToBeLoaded), ES2.Load<float>(saveSlot + "planetG" + planetToBeLoaded), ES2.Load<float>(saveSlot + "planetB" + planetToBeLoaded), 1);
                    
                    tempMoonTint = new Color(ES2.Load<float>(saveSlot + "moonR" + planetToBeLoaded), ES2.Load<float>(saveSlot + "moonG" + planetToBeLoaded), ES2.Load<float>(saveSlot + "moonB" + planetToBeLoaded), 1);
                    
                    tempMoonCount = ES2.Load<int>(saveSlot + "moonCount" + planetToBeLoaded);
                    tempRockSize = ES2.Load<int>(saveSlot + "rockSize" + planetToBeLoaded);
                    tempRockType = ES2.Load<int>(saveSlot + "rockType" + planetToBeLoaded);
                    tempRingType = ES2.Load<int>(saveSlot + "ringType" + planetToBeLoaded);
                    // Weather may be absent from per-key saves; the enum's default is used then.
                    if(ES2.Exists(saveSlot + "planetWeather" + planetToBeLoaded))
                    {
                        tempWeather = ES2.Load<PlanetWeather>(saveSlot + "planetWeather" + planetToBeLoaded);
                    }
                    else
                    {
                        tempWeather = default(PlanetWeather);
                    }
                }
                
                scriptSurfaceGenerator.GenerateSurface(tempRingColour, tempUniverseColour, tempMoonTint, tempMoonCount, true, tempRockType, tempRockSize, false, tempRingType, false, true, tempWeather);
            }
            else
            {
                // Any other environment type builds an Earth surface from the inspector colours
                // and turns off pausing.
                puppeteerScript.PauseMenu.CanPause = false;
                scriptSurfaceGenerator.GenerateSurface(earthSkyColour, earthGroundColour, earthGroundColour, 0, true, 0, 0, false, 0, true, true, PlanetWeather.Clear);
            }
            
            
            cutsceneObject = Instantiate(scenePrefab, Vector3.zero, Quaternion.identity);
            
            // Every cutscene except the closing one is turned to face the camera's current yaw.
            if(scenePrefab != csClosing)
            {
                cutsceneObject.transform.Rotate(new Vector3(0,puppeteerScript.cameraObject.transform.eulerAngles.y,0));
            }
            
            
            cutsceneObjectScript = cutsceneObject.GetComponent<cutsceneScript>();
            // The cutscene script is given this handler's GameObject so it can reach back to it.
            cutsceneObjectScript.cutsceneHandlerObject = gameObject;
            
            if(cutsceneObjectScript.interactionsUsed > 0)
            {
                // Interactive cutscenes show the title at y 301; others hide it at y 10000.
                SetLocalY(titleObject.GetComponent<RectTransform>(), 301);

                //select a random one to keep
                int random = UnityEngine.Random.Range(0, cutsceneObjectScript.interactionsAvailable.Length);
                UnityScript.Lang.Array tempIntArray = new UnityScript.Lang.Array();
                UnityScript.Lang.Array tempStringArray = new UnityScript.Lang.Array();
                tempIntArray.Push(cutsceneObjectScript.interactionsAvailable[random]);
                tempStringArray.Push(cutsceneObjectScript.interactionDescriptionIDs[random]);
                
                
                cutsceneObjectScript.interactionsAvailable = (int[])tempIntArray.ToBuiltin(typeof(int));
                cutsceneObjectScript.interactionDescriptionIDs = (string[])tempStringArray.ToBuiltin(typeof(string));
                
                //spawn the prompts
                prompts = new UnityScript.Lang.Array();
                // The prefab's own sprite and text term are set before each Instantiate so the
                // copy inherits them; prompts stack 80 units apart from y 150, and z is zeroed
                // after parenting.
                for(int i = 0; i < tempIntArray.length; i++)
                {
                    //set the sprite
                    promptPrefab.GetComponent<Image>().sprite = buttonIcons[(int)tempIntArray[i]];
                    //localize it
                    promptTextPrefab.transform.GetChild(0).GetComponent<Localize>().SetTerm(cutsceneObjectScript.interactionDescriptionIDs[i], cutsceneObjectScript.interactionDescriptionIDs[i]);
                    GameObject newPrompt = Instantiate(promptPrefab, Vector3.zero, Quaternion.identity);
                    newPrompt.transform.parent = canvasObject.transform;
                    newPrompt.transform.rotation = Quaternion.identity;
                    newPrompt.transform.localScale = new Vector3(1,1,1);
                    newPrompt.GetComponent<RectTransform>().anchoredPosition = new Vector2(-330, 150-(i*80));
                    Vector3 promptPosition = newPrompt.GetComponent<RectTransform>().localPosition;
                    promptPosition.z = 0;
                    newPrompt.GetComponent<RectTransform>().localPosition = promptPosition;
                    
                    prompts.Push(newPrompt);
                }
                
                titleObject.GetComponent<Localize>().SetTerm(cutsceneObjectScript.titleID, cutsceneObjectScript.titleID);
                // Reset only here, so a cutscene without interactions keeps the previous count.
                interactionsComplete = 0;
            }
            else
            {
                SetLocalY(titleObject.GetComponent<RectTransform>(), 10000);
            }
        }
        
        // Music starts only when isFirst is true, and StartNextCutscene always passes false; a
        // null prefab or musicString returns before playing.
        if(RuntimeServices.ToBool(isFirst))
        {
            if(scenePrefab == null)
            {
                return;
            }

            if(scenePrefab.GetComponent<cutsceneScript>().musicString == null)
            {
                return;
            }
            //play the music for this cutscene
            musicHandlerScript.playMusic(scenePrefab.GetComponent<cutsceneScript>().musicString, 0, true);
        }
    }

    public virtual void SwitchToCapsuleInterior()
    {

    }
    
    public virtual void SwitchToExterior()
    {

    }
    
    public virtual void SwitchToMuseum()
    {

    }
    
    public virtual void StartNextCutscene(GameObject nextCutscene)
    {
        // Reuses nextPanel as the panel to open afterwards and passes false, so music is not
        // restarted.
        StartCutscene(nextPanel, nextCutscene, false);
    }

    public virtual void playHandAnimation(string handAnimation)
    {
        StartCoroutine(handHandlerObject.GetComponent<handHandleScript>().PlayGesture(handAnimation));
    }

    /// <summary>
    /// Handles a press of interaction ID buttonNo; it is a coroutine, so it must be run with
    /// StartCoroutine, and Update stays paused through interactable while the gesture plays.
    /// </summary>
    public virtual IEnumerator InteractionPress(int buttonNo)
    {
        //record that the interaction has been pressed
        clickedArray.Push(buttonNo);

        interactionsComplete++;
        
        //hide the thingo
        SetAnchoredY(interactionRect, 10000);
        SetAnchoredY(arrowLeftRect, 10000);
        SetAnchoredY(arrowRightRect, 10000);
        
        
        //triggr hand animation
        if(handHandlerObject != null)
        {
            interactable = false;
            
                    float zRotation = 0;
                    string animationString = null;
                    float duration = 0;
                    
                    // IDs 0 to 5 each set the hands' z rotation, gesture name and length in
                    // seconds; any other value leaves null and 0.
                    if(buttonNo == 0)
                    {
                        zRotation = -40;
                        animationString = "navigation";
                        duration = 7.967f;
                    }
                    if(buttonNo == 1)
                    {
                        zRotation = 0;
                        animationString = "landing gear";
                        duration = 13.967f;
                    }
                    if(buttonNo == 2)
                    {
                        zRotation = 40;
                        animationString = "stabilizers";
                        duration = 9.967f;
                    }
                    if(buttonNo == 3)
                    {
                        zRotation = 140;
                        animationString = "thrust";
                        duration = 6.0f;
                    }
                    if(buttonNo == 4)
                    {
                        zRotation = 180;
                        animationString = "steering";
                        duration = 6.0f;
                    }
                    if(buttonNo == 5){
                        zRotation = 220;
                        animationString = "environment";
                        duration = 7.567f;
                    }
                    
                    //check the array
                    for(int i = 0; i < cutsceneObjectScript.interactionsAvailable.Length; i++)
                    {
                        // buttonNo changes from an interaction ID to its index in the trimmed
                        // interactionsAvailable, which is also the prompt's index; setting i to
                        // 1000 stops the loop at the first match.
                        if(cutsceneObjectScript.interactionsAvailable[i] == buttonNo)
                        {
                            buttonNo = i;
                            i = 1000;
                        }
                    }
                    //use that int to find the prompt
                    GameObject prompt = prompts[buttonNo] as GameObject;
                    //lower the opacity to 30% of the icon and text

                    SetAlpha(prompt.GetComponent<Image>(), 0.3f);
                    // Dims both the prompt's icon and its first child's image to 30% alpha.
                    SetAlpha(prompt.transform.GetChild(0).GetComponent<Image>(), 0.3f);
                    //set up the hands
                    StartCoroutine(handHandlerObject.GetComponent<handHandleScript>().SetUpHandsForAnimation(zRotation, animationString, duration));
                    
                    // Waits the gesture length plus 1.2 seconds of scaled time before the controls
                    // return.
                    yield return new WaitForSeconds(duration+1.2f);
                    
                    // Re-run so the pressed interaction's button stays hidden and the arrows point
                    // to what remains.
                    ChangeInteraction(currentSelection);
                    interactable = true;
        }

        // With one kept interaction, the first press reaches this; without a hand handler it is
        // reached at once, with no wait.
        if(interactionsComplete == cutsceneObjectScript.interactionsAvailable.Length)
        {
            cutsceneObjectScript.BeginCutscene();
            
            for(int n = 0; n < prompts.length; n++)
            {
                GetComponent<CanvasGroup>().alpha = 0;
                Destroy(prompts[n] as GameObject);
            }
            
            interactable = false;
        }
    }

    public virtual void EndCutscene()
    {
        musicHandlerScript.killCurrentMusic();

        canvasObject.transform.localPosition = canvasStartPosition;
        // Rotation is reset in world space while position is reset to the local rest value.
        canvasObject.transform.rotation = Quaternion.identity;

        interactable = false;
        playing = false;

        GetComponent<UIpanel>().transitionOut();
        nextPanel.GetComponent<UIpanel>().transitionIn();
    }

    /// <summary>
    /// Vector2, Vector3 and Color are structs, so each helper copies the value, changes one
    /// component and assigns it back.
    /// </summary>
    private static void SetAnchoredY(RectTransform rect, float y)
    {
        Vector2 position = rect.anchoredPosition;
        position.y = y;
        rect.anchoredPosition = position;
    }

    private static void SetLocalY(Transform target, float y)
    {
        Vector3 position = target.localPosition;
        position.y = y;
        target.localPosition = position;
    }

    private static void SetAlpha(Graphic graphic, float alpha)
    {
        Color colour = graphic.color;
        colour.a = alpha;
        graphic.color = colour;
    }
    
}

/// <summary>
/// Serializable pair of a speaker and a dialogue ID, set together by the constructor.
/// </summary>
[Serializable]
public class DialogueLine
{
    public string speaker;
    public string dialogueID;
    
    public DialogueLine (string newSpeaker, string newDialogue){
        speaker = newSpeaker;
        dialogueID = newDialogue;
    }
}
