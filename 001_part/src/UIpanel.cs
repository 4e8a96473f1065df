using UnityEngine;
using UnityEngine.UI;
using System.IO;

[System.Serializable]
public class UIpanel : MonoBehaviour {
	public int environmentType=0;		// 0 for the museum, 1 for the capsule, anything else for a planet surface
	public float autoTimedTransition = 0;
	public GameObject nextPanel;
	public bool firstScreen;								//is the first screen displayed?
	public bool pauseScreen;							//is this the pause screen
	public bool planetScreen;
	public bool hubScreen ,								 //is it the ship's command room
		starScoreScreen,									//is it a starseeker campaign score screen
		isCampaignScoreScreen,						//campaign score screen
		planetCompleteScreen,						//planet win screen
		starseekerSelect,								//select your starseeker screen
		cellWarning,									//warning window
		isNewStarseeker,								//new starseeker screen
		isCutscene,											//cutscene window
		isFreePlay,											//freePlay window
		isGamePlay,											//gamePlay window
		isCameraScreen	;								//camera window


	public GameObject puppeteerObject;					//reference to puppeteer

	private int animating = 0;							//non-zero while the panel is animating in
	private float startOfAnimationTime,					//used to animate from current position to target
		transitionTime = 0.2f,							//time taken for to transition (seconds)
		transitionScale = 1.1f,							//the scale the panel starts at on transition (and ends up as)
		alphaPercent = 0.5f;							//the percentage just how fast a panel fades in. Set to 1.0f for full transition time
	public GameObject audioObject;						//SFX GameObject
	
	public Text debugText;


	public GameObject canvasObject;
	private CanvasGroup canvasGroup;
	private RectTransform rectTransform;
	public GameObject previousPanel;
	public string transitionInSound = "GUI_ScreenChange";
	public AudioController audioControllerScript;
	public bool shuffle;
	public float timeOfLoad;

	public void Awake (){
		canvasGroup = GetComponent<CanvasGroup>();
		rectTransform = GetComponent<RectTransform>();
	}

	// Use this for initialization
	public void Start () {	//show the first screen, disable all others
		if (firstScreen == true){
			transitionIn();
		} else {
			transitionOut();
		}
		timeOfLoad = Time.time;
	}
	
	// Update is called once per frame
	public void Update () {
		// autoTimedTransition of zero or less never auto-advances; otherwise the panel hands over
		// to nextPanel once that many seconds pass after it was shown.
		if (autoTimedTransition > 0 && Time.time > timeOfLoad + autoTimedTransition){
			transitionOut();
			nextPanel.GetComponent<UIpanel>().transitionIn();
		}

		if (animating != 0) { 		//only animate if an animation is required
			//scales down from transitionScale to 1.0 over transitionTime, while fading in.
			float scale = Mathf.Lerp(transitionScale, 1.0f, (Time.time-startOfAnimationTime) / transitionTime);
			// Dividing by alphaPercent makes the fade finish early: with 0.2s and 0.5, alpha
			// reaches 1 at 0.1s while scale keeps easing until 0.2s.
			float alpha = Mathf.Lerp(0, 1, (Time.time - startOfAnimationTime) / transitionTime / alphaPercent);
			rectTransform.localScale = new Vector3(scale,scale,scale);
			canvasGroup.alpha = alpha;

			// Lerp clamps, but this snap guarantees exact alpha 1 and unit scale before animating
			// is cleared.
			if(Time.time > startOfAnimationTime + transitionTime) { 					//if the animation has finished, set us accurately ready for interaction and stop animating
				animating = 0;
				canvasGroup.alpha =  1.0f;
				rectTransform.localScale = new Vector3(1,1,1);
			}
		}
	}				//frame update

	/// <summary>
	/// Shows the panel at once, skipping sound, animation and all per-screen setup.
	/// </summary>
	public void transitionInFast() {
		animating = 0;
		canvasGroup.alpha =  1.0f;
		rectTransform.localScale = new Vector3(1,1,1);
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		enabled = true;
	}

	/// <summary>
	/// Dims the panel to a quarter alpha and stops it taking input, leaving it visible behind
	/// another panel.
	/// </summary>
	public void transitionAlphaOut() {
		canvasGroup.alpha = 0.25f;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
	}

	public void transitionAlphaIn() {
		canvasGroup.alpha = 1.0f;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
	}

	public void DisableChildren() {
	}

	public void transitionIn() {
		AudioController.Play(transitionInSound, new Vector3(0,2,2), audioControllerScript.gameObject.transform);
		// Resets timeScale so the animation, which runs on Time.time, advances even if the game
		// was paused.
		Time.timeScale = 1.0f;
		puppeteerObject.GetComponent<puppeteer>().UpdateLevelIndicators();
		// The puppeteer records this panel as current before any screen-specific setup runs.
		puppeteerObject.GetComponent<puppeteer>().CurrentPanel = this;

		// Children must be active again before the per-screen scripts below fill them in.
		foreach (Transform child in transform) {
			child.gameObject.SetActive(true);
		}

		rectTransform.localScale = new Vector3(transitionScale,transitionScale,transitionScale);
		animating = 1;
		startOfAnimationTime = Time.time;

		canvasGroup.alpha = 0f;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;

		timeOfLoad = Time.time;

		// transitionOut disables the script, so Update and the animation only resume once this is
		// set.
		enabled = true;		//enables this script (and starts the animation at the beginning of 'Update')

		if (planetScreen) {
			GetComponent<planetSelect>().initatePlanetSelect();
		}

		if (hubScreen) {
			GetComponent<hubPanel>().updateContents();
		}
		
		if (starScoreScreen) {
			GetComponent<starPanelScript>().updateContents();
		}

		if (isCameraScreen) {
			GetComponent<cameraTakePhoto>().SetupScreen(previousPanel);
		}
		if (isCampaignScoreScreen) {
			puppeteerObject.GetComponent<puppeteer>().inTutorial = false;
			puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanReturnMuseum = true;
		}
		if (planetCompleteScreen) {
			GetComponent<planetCompletePanelScript>().updateContents();
		}
		if (starseekerSelect) {
			GetComponent<starseekerSelectScript>().updateContents();
		}
		if (cellWarning){
			GetComponent<cellWarningScreen>().SetUpWarning();
		}
		if (isNewStarseeker){
			GetComponent<newStarseeker>().UpdateName();
		}
		if (isFreePlay){
			GetComponent<freePlayScreen>().SetUpScreen();
		}
		if (isCampaignScoreScreen){
			GetComponent<scoreScreen>().ShowScreen();
		}
		if (isCutscene){
			puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanReturnMuseum = true;
			// The opening and closing cutscenes leave pausing and returning to the museum off; only
			// the opening one marks the tutorial as begun.
			if(GetComponent<cutsceneHandler>().isStartCutscene || GetComponent<cutsceneHandler>().isEndCutscene) {
				if(GetComponent<cutsceneHandler>().isStartCutscene) puppeteerObject.GetComponent<puppeteer>().inTutorial = true;
				puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanPause = false;
				puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanReturnMuseum = false;
			} else {
				puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanPause = true;
				// Ordinary cutscenes allow pausing but offer the museum only outside the tutorial.
				puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanReturnMuseum = !puppeteerObject.GetComponent<puppeteer>().inTutorial;
			}
		}

		// First, cutscene and camera screens keep whatever backdrop is already built.
		if (!firstScreen && !isCutscene && !isCameraScreen) {if (environmentType == 0) {
						puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanPause = false;
						// The museum and capsule have no play, so pausing is off and the plant is
						// removed before the backdrop is rebuilt.
						puppeteerObject.GetComponent<puppeteer>().plantObject.GetComponent<plantScript>().KillPlant(false, true);

						puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().GenerateMuseum();
				} else if (environmentType == 1) {
						puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanPause = false;
						puppeteerObject.GetComponent<puppeteer>().plantObject.GetComponent<plantScript>().KillPlant(false, true);

						puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().GenerateCapsule(false, true);
				} else {
						puppeteerObject.GetComponent<puppeteer>().PauseMenu.CanPause = true;
					//figure out planet mechanics and weather from betaInit or next planet in campaign
						PlanetWeather weather = PlanetWeather.Clear;
						var isRandomPlanet = false;
						Color tempRing = new Color();
						Color tempPlanet = new Color();
						Color tempMoon = new Color();
						int tempMoonCount = 0;
						int tempRockSize = 0;
						int tempRockType = 0;
						int tempRingType = 0;
					
						// isRandomPlanet true means a random free-play look; otherwise the look
						// comes from the save slot.
						if (cellWarning==true){isRandomPlanet = GetComponent<cellWarningScreen>().isFreePlay;}
						if (isGamePlay==true){isRandomPlanet= GetComponent<prototypeBoard>().isFreePlay;}
						if (isCampaignScoreScreen==true){isRandomPlanet= false;}
					
						if (isRandomPlanet == false){
						int saveId= puppeteerObject.GetComponent<puppeteer>().currentSaveData;
						if (ES2.Exists("playerName"+saveId)){
							int levelToLoad=0;
							// A score above -1 means the current level is in progress, so its
							// planet is shown; otherwise the previous level's. For example, level
							// 3 with score -1 loads planet 2.
							if (ES2.Load<int>("playerScoreInLevel"+saveId) > -1){ levelToLoad= ES2.Load<int>("playerLevel"+saveId);
							} else {
								levelToLoad = ES2.Load<int>("playerLevel"+saveId) - 1;
							}
					
							if (levelToLoad >= 0){		//should always be true
								tempRing = new Color();
								tempPlanet = new Color();
								tempMoon = new Color();
								tempMoonCount = 0;
								tempRockSize = 0;
								tempRockType = 0;
								tempRingType = 0;
								// Planets saved as one planetData record are read in a single
								// pass; otherwise each value is read from its own key, and weather
								// stays Clear when none was saved.
								if(ES2.Exists(saveId+"planetData"+levelToLoad)){
									ES2Reader reader = ES2Reader.Create(saveId+"planetData"+levelToLoad);
									tempRing = reader.Read<Color>("ringColor");
									tempPlanet = reader.Read<Color>("planetColor");
									tempMoon = reader.Read<Color>("moonColor");
									tempMoonCount = reader.Read<int>("moonCount");
									tempRockSize = reader.Read<int>("rockSize");
									tempRockType = reader.Read<int>("rockType");
									tempRingType = reader.Read<int>("ringType");
									weather = reader.Read<PlanetWeather>("planetWeather");
									reader.Dispose();
								} else {

								tempRing = new Color(ES2.Load<float>(saveId+"ringR"+levelToLoad),ES2.Load<float>(saveId+"ringG"+levelToLoad),ES2.Load<float>(saveId+"ringB"+levelToLoad),1.0f);
								tempPlanet = new Color(ES2.Load<float>(saveId+"planetR"+levelToLoad),ES2.Load<float>(saveId+"planetG"+levelToLoad),ES2.Load<float>(saveId+"planetB"+levelToLoad),1.0f);
								tempMoon = new Color(ES2.Load<float>(saveId+"moonR"+levelToLoad),ES2.Load<float>(saveId+"moonG"+levelToLoad),ES2.Load<float>(saveId+"moonB"+levelToLoad),1.0f);
								tempMoonCount = ES2.Load<int>(saveId+"moonCount"+levelToLoad);
								tempRockSize = ES2.Load<int>(saveId+"rockSize"+levelToLoad);
								tempRockType = ES2.Load<int>(saveId+"rockType"+levelToLoad);
								tempRingType = ES2.Load<int>(saveId+"ringType"+levelToLoad);
								if (ES2.Exists(saveId+"planetWeather"+levelToLoad)){
									weather = ES2.Load<PlanetWeather>(saveId+"planetWeather"+levelToLoad);
								}
								
								}
							} else {
								// A negative level has no saved planet to show, so a random one is
								// made instead.
								isRandomPlanet = true;
							}
						
				}}
					
					
					if (isRandomPlanet){
						puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().shufflePalette();
						tempRing = puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().primaryColour;
						tempPlanet = puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().secondaryColour;
						tempMoon = puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().primaryColour;
						// Random.Range with ints excludes the max, so maxMoonCount itself is never
						// picked; with floats it can be.
						tempMoonCount = (int)Random.Range(puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().minMoonCount,puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().maxMoonCount);
						// The rock size is an index into landscapePropScaleRanges, as saved planets store it.
						tempRockSize = Random.Range(0,puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().landscapePropScaleRanges.Length);
						// Rock type is drawn from 0 to 3 and ring type from 0 to 2, as int
						// Random.Range excludes the upper bound.
						tempRockType = Random.Range(0,4);
						tempRingType = Random.Range(0,3);

						var weatherCount= puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().weatherSeed.Length;
						var weatherIndex= Random.Range(0,weatherCount);
						weather = puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().weatherSeed[weatherIndex];
					}

				puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().GenerateSurface(tempRing, tempPlanet, tempMoon, tempMoonCount, false, tempRockType, tempRockSize, isRandomPlanet, tempRingType, false, shuffle, weather);
				if (cellWarning) {
						// The warning screen rebuilds the surface once more right after it is
						// generated.
						puppeteerObject.GetComponent<puppeteer>().surfaceGeneratorObject.GetComponent<surfaceGenerator>().ShuffleSurface(false);
		  		}
		}
		}

	}						//end of transitionIn

	/// <summary>
	/// Ends a running game and removes any cutscene object before hiding, so nothing keeps playing
	/// behind a hidden panel.
	/// </summary>
	public void transitionOut() {
		if (isGamePlay){
			GetComponent<prototypeBoard>().EndGameFromPause();
		}
		if (isCutscene && GetComponent<cutsceneHandler>().cutsceneObject){
			Destroy(GetComponent<cutsceneHandler>().cutsceneObject);
		}
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}

		

		canvasGroup.alpha = 0f;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;

		// Disabling stops Update, so a hidden panel neither animates nor fires its timed
		// transition.
		enabled = false;				//disable this script
	}						//end of transitionOut
}
