/*
 * Drives the UI colours, the fade to and from black, and the save data kept in the ES2 store. On
 * Awake it finds the camera's fade effect and writes default save keys. On Start it brings in the
 * first UI panel and fades in from black. Each Update advances the current fade and quits on
 * Escape. EyeOpen and EyeClose only record a start value, a target, a start time and a duration,
 * which Update then interpolates, so they rely on Awake having set fadeBlackEffect. Other methods
 * recolour the mission UI, reset or max out the three save slots, show the stored high score and
 * start the gameplay board.
 */
using System;
[Serializable]
public class puppeteer : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject[] UIPanels;
    public UnityEngine.GameObject cameraObject;
    public int[] levelThresholds;
    public int[] starsPerLevel;
    public int[] cellUnlockLevels;
    public UnityEngine.GameObject[] levelIndicatorNumbers;
    public UnityEngine.GameObject[] levelIndicatorFills;
    public UnityEngine.GameObject[] starIndicatorNumbers;
    public UnityEngine.GameObject[] modObjects;
    public UnityEngine.GameObject surfaceGeneratorObject;
    public UnityEngine.GameObject plantObject;
    public UnityEngine.GameObject highScoreObject;
    public string[] plantCombos;
    public int plantCombosUnlockedCount;
    public float timePlayed;
    public int currentSaveData;
    public UnityEngine.Color[] playerColours;
    public int defaultLeafColour;
    public int defaultStemColour;
    public int defaultLeafShape;
    public int defaultFlowerShape;
    public int defaultFlowerColour;
    public float slowMoStart;
    public float slowMoDuration;
    public UnityEngine.GameObject handHUDcanvas;
    public UnityEngine.GameObject handHandler;
    public UnityEngine.GameObject[] missionColImages;
    public UnityEngine.GameObject[] missionColText;
    public bool intendsToStayOnSurface;
    public bool tutorialDeath;
    /// <summary>
    /// These fade fields are shared by EyeClose, EyeOpen and Update: the intensity runs from
    /// startingBlack to targetBlack over fadeDuration seconds, counted from fadeStartTime.
    /// </summary>
    private float targetBlack;
    private float startingBlack;
    private float fadeStartTime;
    private float fadeDuration;
    private fadeToBlackEffect fadeBlackEffect;
    public UnityEngine.Color uiWhite;
    public UnityEngine.Color uiBlack;
    public UnityEngine.GameObject gameplayPanel;
    public pauseScreen PauseMenu;
    public UIpanel CurrentPanel;
    public bool inTutorial;
    public puppeteer()
    {
    }
    public virtual void UpdateUIcolors(int playerInt)
    {
        {
            int imageIndex = 0;
            while (imageIndex < this.missionColImages.Length)
            {
                UnityEngine.UI.Image missionImage = ((UnityEngine.UI.Image)(this.missionColImages[imageIndex].GetComponent(typeof(UnityEngine.UI.Image))));
                // The image keeps its own alpha and takes only the RGB of the player colour, so
                // translucent mission images stay translucent. playerInt must be a valid index
                // into playerColours.
                float missionAlpha = missionImage.color.a;
                missionImage.color = playerColours[playerInt];
                missionImage.color = new UnityEngine.Color(missionImage.color.r, missionImage.color.g, missionImage.color.b, missionAlpha);
                imageIndex++;
            }
        }
        {
            int textIndex = 0;
            // Unlike the images, the texts also take the alpha of the player colour.
            while (textIndex < this.missionColText.Length)
            {
                ((UnityEngine.UI.Text)(this.missionColText[textIndex].GetComponent(typeof(UnityEngine.UI.Text)))).color = playerColours[playerInt];
                textIndex++;
            }
        }
    }
    public virtual void loadSaveData()
    {
        // highScore is created at 0 only when it is absent, so UpdateLevelIndicators always has a
        // value to load.
        if (ES2.Exists("highScore"))
        {
        }

        else
        {
            ES2.Save<int>(0, "highScore");
        }

        // The unlock key of the default leaf colour serves as the marker that defaults were
        // written. If that key is missing, each mod whose index equals one of the five default
        // indices is marked unlocked.
        if (ES2.Exists("mod" + defaultLeafColour + "unlocked"))
        {
        }

        else
        {
            {
                int modIndex = 0;
                while (modIndex < this.modObjects.Length)
                {
                    if (modIndex == defaultLeafColour || modIndex == defaultLeafShape || modIndex == defaultStemColour || modIndex == defaultFlowerColour || modIndex == defaultFlowerShape)
                    {
                        ES2.Save<bool>(true, "mod" + modIndex + "unlocked");
                    }

                    modIndex++;
                }
            }
        }

        // The five lastUsed keys are written together, and only lastUsedLeafShape is checked to
        // decide whether they already exist.
        if (ES2.Exists("lastUsedLeafShape"))
        {
            return;
        }

        ES2.Save<int>(defaultLeafShape, "lastUsedLeafShape");
        ES2.Save<int>(defaultLeafColour, "lastUsedLeafColour");
        ES2.Save<int>(defaultStemColour, "lastUsedStemColour");
        ES2.Save<int>(defaultFlowerShape, "lastUsedFlowerShape");
        ES2.Save<int>(defaultFlowerColour, "lastUsedFlowerColour");
    }
    public virtual void MaxOutAllSaves()
    {
        {
            int saveIndex = 0;
            while (saveIndex < 3)
            {
                // Only slots 0 to 2 that already have a playerName get level 24, 1000 stars, and
                // planet data reset to empty values.
                if (ES2.Exists("playerName" + saveIndex))
                {
                    ES2.Save<int>(24, "playerLevel" + saveIndex);
                    ES2.Save<int>(-1, "playerScoreInLevel" + saveIndex);
                    ES2.Save<int>(0, "currentTrigger" + saveIndex);
                    ES2.Save<int>(1000, "playerStars" + saveIndex);
                    ES2.Save<int>(0, "playerCurrentPlanetSeed" + saveIndex);
                    {
                        int planetIndex = 0;
                        // Per-slot planet keys put the slot number first. For example, slot 1 and
                        // planet 5 give "1planetName5".
                        while (planetIndex < 30)
                        {
                            ES2.Save<string>(string.Empty, saveIndex + "planetName" + planetIndex);
                            ES2.Save<int>(0, saveIndex + "travelTime" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "planetSize" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "ringSize" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "moonSize" + planetIndex);
                            ES2.Save<int>(0, saveIndex + "ringCount" + planetIndex);
                            ES2.Save<int>(0, saveIndex + "moonCount" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "planetR" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "planetG" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "planetB" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "ringR" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "ringG" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "ringB" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "moonR" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "moonG" + planetIndex);
                            ES2.Save<float>(0, saveIndex + "moonB" + planetIndex);
                            ES2.Save<int>(0, saveIndex + "rockType" + planetIndex);
                            ES2.Save<int>(0, saveIndex + "ringType" + planetIndex);
                            ES2.Save<int>(0, saveIndex + "rockSize" + planetIndex);
                            planetIndex++;
                        }
                    }
                }

                {
                    // This loop sits outside the playerName check, so every mod unlock key is
                    // written on each of the three passes, even when no slot exists.
                    int modIndex = 0;
                    while (modIndex < this.modObjects.Length)
                    {
                        ES2.Save<bool>(true, "mod" + modIndex + "unlocked");
                        modIndex++;
                    }
                }

                saveIndex++;
            }
        }
    }
    /// <summary>
    /// 100 is the value ResetSave treats as "all data" rather than as a slot number.
    /// </summary>
    public virtual void ClearAllData() => this.ResetSave(100);
    public virtual void ResetSave(int saveNumber)
    {
        // Any other value deletes only that slot's playerName, and its other slot keys stay in the
        // store.
        if (saveNumber == 100)
        {
            ES2.Save<int>(defaultLeafShape, "lastUsedLeafShape");
            ES2.Save<int>(defaultLeafColour, "lastUsedLeafColour");
            ES2.Save<int>(defaultStemColour, "lastUsedStemColour");
            ES2.Save<int>(defaultFlowerShape, "lastUsedFlowerShape");
            ES2.Save<int>(defaultFlowerColour, "lastUsedFlowerColour");
            ES2.Save<int>(0, "highScore");
            {
                int modIndex = 0;
                while (modIndex < this.modObjects.Length)
                {
                    // Mods at the five default indices stay unlocked and every other unlock key is
                    // deleted, which matches what loadSaveData writes into an empty store.
                    if (modIndex == defaultLeafColour || modIndex == defaultLeafShape || modIndex == defaultStemColour || modIndex == defaultFlowerColour || modIndex == defaultFlowerShape)
                    {
                        ES2.Save<bool>(true, "mod" + modIndex + "unlocked");
                    }
                    else
                    {
                        ES2.Delete("mod" + modIndex + "unlocked");
                    }

                    modIndex++;
                }
            }
            {
                int saveIndex = 0;
                while (saveIndex < 3)
                {
                    // MaxOutAllSaves treats a slot without playerName as unused, so deleting this
                    // key empties the slot for that method.
                    ES2.Delete("playerName" + saveIndex);
                    saveIndex++;
                }
            }
        }
        else
        {
            ES2.Delete("playerName" + saveNumber);
        }
    }
    /// <summary>
    /// Runs in Awake so the defaults exist before any Start reads them, including the highScore
    /// read by UpdateLevelIndicators. The fade effect is found here so EyeOpen and EyeClose can
    /// drive it from the first frame.
    /// </summary>
    public virtual void Awake()
    {
        this.fadeBlackEffect = ((fadeToBlackEffect)(this.cameraObject.GetComponent(typeof(fadeToBlackEffect))));
        this.loadSaveData();
    }
    public virtual void Start()
    {
        ((UIpanel)(this.UIPanels[0].GetComponent(typeof(UIpanel)))).transitionIn();
        // EyeOpen starts at full black, so the scene fades in over two seconds while the first
        // panel transitions in.
        this.EyeOpen(2.0f);
    }
    /// <summary>
    /// loadSaveData has already created highScore, and appending an empty string turns the int into
    /// display text.
    /// </summary>
    public virtual void UpdateLevelIndicators() => ((UnityEngine.UI.Text)(this.highScoreObject.GetComponent(typeof(UnityEngine.UI.Text)))).text = ES2.Load<int>("highScore") + string.Empty;
    /// <summary>
    /// Starts a fade from clear to black over duration seconds; Update moves the intensity.
    /// </summary>
    public virtual void EyeClose(float duration)
    {
        this.fadeStartTime = UnityEngine.Time.time;
        this.startingBlack = 0;
        this.targetBlack = 1;
        this.fadeDuration = duration;
        // EyeClose sets the intensity to 0 at once. EyeOpen does not, so for EyeOpen the next
        // Update is the first to move the intensity.
        this.fadeBlackEffect.intensity = this.startingBlack;
    }
    /// <summary>
    /// Starts a fade from black to clear over duration seconds; Update moves the intensity.
    /// </summary>
    public virtual void EyeOpen(float duration)
    {
        this.fadeStartTime = UnityEngine.Time.time;
        this.startingBlack = 1;
        this.targetBlack = 0;
        this.fadeDuration = duration;
    }
    public virtual void Update()
    {
        // Lerp clamps t to the range 0 to 1, so once fadeDuration has passed the intensity holds
        // at targetBlack. For example, one second into EyeOpen(2.0f), t is 0.5 and the intensity
        // is 0.5.
        this.fadeBlackEffect.intensity = UnityEngine.Mathf.Lerp(this.startingBlack, this.targetBlack, (UnityEngine.Time.time - this.fadeStartTime) / this.fadeDuration);
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            UnityEngine.Application.Quit();
        }
    }
    public virtual void TriggerSlowdown(float scale, float duration)
    {
    }
    /// <summary>
    /// The board's BeginGame result is started with this component's StartCoroutine, so the
    /// coroutine belongs to this object and not to the board.
    /// </summary>
    public virtual void BeginGame() => this.StartCoroutine(((prototypeBoard)(this.gameplayPanel.GetComponent(typeof(prototypeBoard)))).BeginGame());
    public virtual void AllTransitionOut()
    {
        {
            int panelIndex = 0;
            while (panelIndex < this.UIPanels.Length)
            {
                ((UIpanel)(this.UIPanels[panelIndex].GetComponent(typeof(UIpanel)))).transitionOut();
                panelIndex++;
            }
        }
    }
    public virtual void Main()
    {
    }
}
