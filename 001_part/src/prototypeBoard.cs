/*
 * Runs one round of a grid-based ball game on a UI panel. It builds a randomly sized grid of
 * clickable points, places a ball and a goal on the border, lets the player lay reflector segments
 * between neighbouring points, and drains a countdown bar that ends the round. BeginGame builds
 * the grid and animates it in, and SpawnBallAndTarget places the ball, the goal and any hazard
 * boxes. Update drains the timer and pays points each second, while ShowTargets, aimLineUpdate and
 * PlaceReflect form the aim-and-place path. Score, ball speed and time cap all scale with stage
 * through stageMultiplier, and tutorialStage 1 or 2 restricts which points and directions can be
 * used.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using CurvedUI;
using Vectrosity;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class prototypeBoard : MonoBehaviour
{
	public int MinWidth;
	public int MaxWidth;
	public int MinHeight;
	public int MaxHeight;
	public float ballSpeed = 2;
	/// <summary>
	/// Spacing between neighbouring grid points in panel units; every position on the board, spawn
	/// point and target offset is a multiple or half-multiple of it.
	/// </summary>
	public int GridSize;
	/// <summary>
	/// Chosen by CreateBoard with Random.Range, whose int form excludes the upper bound, so the
	/// width falls in [MinWidth, MaxWidth - 1]; the same holds for currentHeight.
	/// </summary>
	public int currentWidth;
	public int currentHeight;
	public object rectTransformObject;
	private RectTransform panelRectTransform;
	public GameObject gridPointPrefab;
	/// <summary>
	/// Hazard box instances spawned by SpawnBallAndTarget; they are destroyed and replaced on each
	/// respawn and by ClearElements.
	/// </summary>
	public Array triggerBoxes;
	public GameObject[] triggerBoxPrefab;
	public GameObject gridTargetPrefab;
	public GameObject ballPrefab;
	public GameObject ballTargetPrefab;
	public GameObject[] targetPoints;
	public GameObject[] gridPoints;
	public VectorLine aimLine;
	public VectorLine aimLockLine;
	/// <summary>
	/// Placed reflector GameObjects; PlaceReflect uses their local positions for its occupancy
	/// check, and blockingReflector uses them to keep ball spawns clear.
	/// </summary>
	public Array reflectorLines;
	/// <summary>
	/// Vector3 spawn slots on the board border, pushed by CreateBoard in the order left side, right
	/// side, bottom, top; ballSpawn, ballTargetSpawn and the tutorial positions are indices into
	/// this list.
	/// </summary>
	public Array potentialSpawns;
	/// <summary>
	/// Vector3 centers of every grid cell, (currentWidth - 1) * (currentHeight - 1) entries;
	/// SpawnBallAndTarget shuffles them in place and uses them as hazard box positions.
	/// </summary>
	public Array permissableDangerTriggers;
	public bool inGameplay;
	public GameObject timeBarFill;
	public GameObject timeBarTransparent;
	public float timeCap;
	/// <summary>
	/// Time cap for the current stage; it starts at timeCap and is divided by stageMultiplier at
	/// each stage-up, so later stages give less time.
	/// </summary>
	public float currentTimeCap;
	/// <summary>
	/// Seconds remaining in the round, clamped to currentTimeCap by updateTimeBar; reaching zero or
	/// below ends the round or fails the tutorial step.
	/// </summary>
	public float timeLeft;
	public float timeBonusOnGoal = 0.5f;
	public GameObject ballTarget;
	public GameObject ball;
	/// <summary>
	/// Index into potentialSpawns of the current ball; ballTargetSpawn is the goal's index and must
	/// differ from it.
	/// </summary>
	public int ballSpawn;
	public int ballTargetSpawn;
	public GameObject scoreText;
	public GameObject scoreObject;
	public int score;
	public int pointsPerSecond;
	public int pointsPerBounce;
	public int pointsPerGoal;
	/// <summary>
	/// Scaled Time.time at which per-second points were last paid; Update pays again once a full
	/// scaled second has passed.
	/// </summary>
	public float timeOfLastPoints;
	public GameObject puppeteerObject;
	public GameObject plantObject;
	public GameObject cameraObject;
	private float timeTotal;
	public AudioSource winSound;
	public AudioSource loseSound;
	public AudioSource bounceSound;
	public AudioSource wooshSound;
	public AudioSource pointsSound;
	public AudioSource targetSwapSound;
	public GameObject scorePopTextPrefab;
	public GameObject stageNumber;
	public GameObject stageBar;
	public int stage;
	public float stageProgress;
	public float stageProgressPlus;
	public float stageMultiplier;
	/// <summary>
	/// Zero means no hazard boxes; any other value is a 1-based index into triggerBoxPrefab and
	/// also selects the score multiplier in UpdateScore.
	/// </summary>
	public int triggerType;
	public int triggerCumulativeTotal;
	public int triggersEntered;
	private float cumulativePointBonus;
	public Canvas myCanvas;
	public GameObject aimLockLineObject;
	public GameObject aimLockLinePrefab;
	public GameObject centerPoint;
	public GameObject reflectObjectPrefab;
	private CurvedUISettings mySettings;
	public GameObject controllerObject;
	public cursorScript controllerScript;
	public GameObject timerPulse;
	/// <summary>
	/// Component on the ball prefab rather than on a live ball, so speed changes made here carry
	/// into every ball instantiated afterwards.
	/// </summary>
	private ballScript ballPrefabScript;
	private Image stageBarImage;
	private Text stageNumberText;
	private Text scoreTextScript;
	public puppeteer puppeteerScript;
	private plantScript plantObjectScript;
	private UIpanel thisUI;
	private Image timeBarFillScript;
	private Image timeBarTransScript;
	private cameraOrbit cameraOrbitScript;
	private CurvedUISettings curvedUIsettings;
	private reflector aimLockLineReflector;
	private RectTransform aimLockLineRectT;
	private Animator timerPulseAnimator;
	private Animator targetSplashAnimator;
	private Animator slowdownGraphicAnimator;
	public GameObject targetSplash;
	public GameObject tutorialText;
	/// <summary>
	/// Zero means no tutorial; 1 and 2 are the guided steps with restricted points and slowed time,
	/// and 3 through 6 only change the tutorial text until 7 ends the tutorial.
	/// </summary>
	public int tutorialStage;
	public int tutorialBallPosition;
	public int tutorialTargetPosition;
	/// <summary>
	/// Grid point indices read in pairs; pair (2n, 2n+1) marks the two ends of the segment the
	/// player must draw in tutorial step n.
	/// </summary>
	public Array tutorialAllowedGridPoints;
	/// <summary>
	/// One direction per entry of tutorialAllowedGridPoints, at the same index; it is the only
	/// target offset ShowTargets reveals from that point.
	/// </summary>
	public Array tutorialAllowedDirectionsFromGridPoints;
	public int tutorialStepCompletion;
	public GameObject tutorialDottedLinePrefab;
	public Array tutorialDottedLines;
	/// <summary>
	/// Set when the timer runs out during a tutorial step; NextTutorialStage consumes it to repeat
	/// the step with the fail text.
	/// </summary>
	public bool tutorialDeath;
	public bool isFreePlay;
	public GameObject freePlayObject;
	public GameObject campaignScoreScreen;
	public GameObject simpleScoreScreen;
	public GameObject slowdownGraphic;
	public AudioController audioControllerScript;
	public musicHandlerV2 musicHandlerScript;
	/// <summary>
	/// Polled by Update during gameplay; while it is true each frame starts the EndGame coroutine.
	/// </summary>
	public bool shouldEnd;
	public string[] tutorialStrings;
	public string tutorialFailString;
	public Text tutorialTextText;
	/// <summary>
	/// Set by EndGameFromPause so that BeginGame or EndGame, if still waiting on their transition
	/// delay, stop instead of continuing.
	/// </summary>
	public bool cancelTransitionOut;
	/// <summary>
	/// Guards EndGameFromPause, which may be called before Start has cached the components it
	/// touches.
	/// </summary>
	public bool isInitialized;

	/// <summary>
	/// Caches the components used every frame. CreateTargetGrid reads GridSize, so that value must
	/// be set before Start runs. isInitialized is set last, so it is true only once every cache is
	/// filled.
	/// </summary>
	public void Start()
	{
		mySettings = myCanvas.GetComponent<CurvedUISettings>();
		panelRectTransform = GetComponent<RectTransform>();
		ballPrefabScript = ballPrefab.GetComponent<ballScript>();
		stageBarImage = stageBar.GetComponent<Image>();
		stageNumberText = stageNumber.GetComponent<Text>();
		puppeteerScript = puppeteerObject.GetComponent<puppeteer>();
		plantObjectScript = plantObject.GetComponent<plantScript>();
		scoreTextScript = scoreText.GetComponent<Text>();
		thisUI = gameObject.GetComponent<UIpanel>();
		timeBarFillScript = timeBarFill.GetComponent<Image>();
		timeBarTransScript = timeBarTransparent.GetComponent<Image>();
		cameraOrbitScript = cameraObject.GetComponent<cameraOrbit>();
		curvedUIsettings = (CurvedUISettings)myCanvas.GetComponent("CurvedUISettings");
		timerPulseAnimator = this.timerPulse.GetComponent<Animator>();
		targetSplashAnimator = this.targetSplash.GetComponent<Animator>();
		slowdownGraphicAnimator = slowdownGraphic.GetComponent<Animator>();
		tutorialTextText = tutorialText.GetComponent<Text>();
		tutorialAllowedGridPoints = new Array();
		tutorialAllowedDirectionsFromGridPoints = new Array();
		CreateTargetGrid();
		controllerScript = controllerObject.GetComponent<cursorScript>();
		reflectorLines = new Array();
		triggerBoxes = new Array();
		isInitialized = true;
	}

	/// <summary>
	/// Advances stage progress and, when it reaches 1, moves to the next stage. Progress resets to
	/// 0 instead of carrying the remainder, so with stageProgressPlus = 0.3, four spawns give 1.2
	/// and the extra 0.2 is lost. Each stage-up multiplies prefab ball speed by stageMultiplier and
	/// divides the time cap by it.
	/// </summary>
	public void updateStage(float amount)
	{
		stageProgress += amount;
		if (stageProgress >= 1)
		{
			stageProgress = 0;
			stage += 1;
			// Changing the prefab speed affects only balls spawned after this, and CreateBoard
			// resets it to ballSpeed for each new round.
			ballPrefabScript.speed = ballPrefabScript.speed * stageMultiplier;
			currentTimeCap = currentTimeCap / stageMultiplier;
		}
		stageBarImage.fillAmount = stageProgress;
		// Converts the stage number to a string through concatenation with an empty string.
		stageNumberText.text = "" + stage;
	}

	/// <summary>
	/// Moves the splash effect onto the current goal and replays its animation; it needs ballTarget
	/// to exist.
	/// </summary>
	public void TargetSplashInitiate()
	{
		targetSplash.transform.localPosition = ballTarget.transform.localPosition;
		targetSplashAnimator.Play("targetSplash");
	}

	/// <summary>
	/// Sets up tutorial step 1: it loads the localized strings, hides the score, slows time to 0.1
	/// and allows only grid points 19 and 23, with a dotted guide line between them. The Localize
	/// terms built here run from UI_TUTE_00 to UI_TUTE_06, and each one is read back from the Text
	/// component after SetTerm so that tutorialStrings holds display text. tutorialStrings needs at
	/// least seven slots.
	/// </summary>
	public void StartTutorial()
	{
		for (int i = 0; i < 7; i++)
		{
			Localize local = tutorialText.GetComponent<Localize>();
			local.SetTerm("UI_TUTE_0" + i, "UI_TUTE_0" + i);
			tutorialStrings[i] = tutorialTextText.text;
		}
		tutorialText.GetComponent<Localize>().SetTerm("UI_TUTE_FAIL", "UI_TUTE_FAIL");
		tutorialFailString = tutorialTextText.text;
		scoreObject.SetActive(false);
		scoreText.SetActive(false);
		tutorialStepCompletion = 0;
		tutorialText.SetActive(true);
		tutorialTextText.text = tutorialStrings[0];
		tutorialStage = 1;
		tutorialBallPosition = 3;
		tutorialTargetPosition = 11;
		// Time runs at a tenth of normal speed during the guided steps; SpeedTime and SlowTime
		// ignore tutorial steps 1 and 2, so only PlaceReflect brings time back to 1.
		Time.timeScale = 0.1f;
		tutorialAllowedGridPoints = new Array();
		tutorialDottedLines = new Array();
		tutorialAllowedGridPoints.Push(19);
		tutorialAllowedGridPoints.Push(23);
		tutorialAllowedDirectionsFromGridPoints = new Array();
		// Point 19 may only aim up-left (-G, +G) and point 23 only down-right (+G, -G), so both
		// ends can only target each other along one diagonal.
		tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(0 - (1 * GridSize), 1 * GridSize));
		tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(1 * GridSize, 0 - (1 * GridSize)));
		// Locks every point first, then unlocks just the allowed ones below.
		disableBoard(null);
		for (int i = 0; i < tutorialAllowedGridPoints.length; i++)
		{
			int index = (int)tutorialAllowedGridPoints[i];
			enableTutorialGridPoint(index);
		}
		// One guide line per pair of allowed points. Each line is placed at the midpoint, computed
		// as end minus half of (end minus start). With ends at (100, 0) and (0, 100), that gives
		// (50, 50). The line's width is then stretched to the distance between the two points.
		for (int i = 0; i < tutorialAllowedGridPoints.length / 2; i++)
		{
			GameObject newLine = (GameObject)Instantiate(tutorialDottedLinePrefab, gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition - new Vector3((gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.x - gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.x) / 2, (gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.y - gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.y) / 2, 0), Quaternion.identity);
			newLine.transform.SetParent(transform, false);
			float distance = Vector2.Distance(new Vector2(gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.x, gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.y), new Vector2(gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.x, gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.y));
			RectTransform newLineRect = newLine.GetComponent<RectTransform>();
			Vector2 newLineSize = newLineRect.sizeDelta;
			newLineSize.x = distance;
			newLineRect.sizeDelta = newLineSize;
			// The first pair is drawn as a -45 degree diagonal.
			if (i == 0)
				newLine.transform.Rotate(new Vector3(0, 0, 0 - 45));
			tutorialDottedLines.Push(newLine);
		}
	}

	/// <summary>
	/// Moves the tutorial forward one step, or repeats the current step after a timeout. On a death
	/// the stage is decremented before the shared increment below, so the same step is rebuilt and
	/// the fail text replaces the step text. Old guide lines are destroyed on every call. The stage
	/// 1 and 2 branches rebuild the restricted points, directions and guide lines in the same way
	/// StartTutorial does.
	/// </summary>
	public void NextTutorialStage()
	{
		if (tutorialDeath)
		{
			tutorialDeath = false;
			tutorialStage -= 1;
			tutorialTextText.text = tutorialFailString;
		}
		else
		{
			// Shows the text for the step just finished, indexed by the stage before it is
			// incremented, so step 1 completing shows tutorialStrings[1].
			tutorialTextText.text = tutorialStrings[tutorialStage];
		}
		for (int i = 0; i < tutorialDottedLines.length; i++)
			Destroy((Object)tutorialDottedLines[i]);
		tutorialDottedLines = new Array();
		tutorialStepCompletion = 0;
		tutorialStage += 1;
		// Reached only when step 1 is repeated after a death, because the initial step 1 is set up
		// by StartTutorial.
		if (tutorialStage == 1)
		{
			tutorialBallPosition = 3;
			tutorialTargetPosition = 11;
			Time.timeScale = 0.1f;
			tutorialAllowedGridPoints = new Array();
			tutorialAllowedGridPoints.Push(19);
			tutorialAllowedGridPoints.Push(23);
			tutorialAllowedDirectionsFromGridPoints = new Array();
			tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(0 - (1 * GridSize), 1 * GridSize));
			tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(1 * GridSize, 0 - (1 * GridSize)));
			disableBoard(null);
			for (int i = 0; i < tutorialAllowedGridPoints.length; i++)
			{
				int index = (int)tutorialAllowedGridPoints[i];
				enableTutorialGridPoint(index);
			}
			for (int i = 0; i < tutorialAllowedGridPoints.length / 2; i++)
			{
				GameObject newLine = (GameObject)Instantiate(tutorialDottedLinePrefab, gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition - new Vector3((gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.x - gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.x) / 2, (gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.y - gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.y) / 2, 0), Quaternion.identity);
				newLine.transform.SetParent(transform, false);
				float distance = Vector2.Distance(new Vector2(gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.x, gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.y), new Vector2(gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.x, gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.y));
				RectTransform newLineRect = newLine.GetComponent<RectTransform>();
				Vector2 newLineSize = newLineRect.sizeDelta;
				newLineSize.x = distance;
				newLineRect.sizeDelta = newLineSize;
				if (i == 0)
					newLine.transform.Rotate(new Vector3(0, 0, 0 - 45));
				tutorialDottedLines.Push(newLine);
				print("line was pushed (start)");
			}
		}
		// Step 2 uses two pairs, points 1 to 5 and points 3 to 9, each with its own pair of
		// opposite diagonal directions, and draws two guide lines.
		if (tutorialStage == 2)
		{
			tutorialBallPosition = 12;
			tutorialTargetPosition = 15;
			Time.timeScale = 0.1f;
			tutorialAllowedGridPoints = new Array();
			tutorialAllowedGridPoints.Push(1);
			tutorialAllowedGridPoints.Push(5);
			tutorialAllowedGridPoints.Push(3);
			tutorialAllowedGridPoints.Push(9);
			tutorialAllowedDirectionsFromGridPoints = new Array();
			tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(0 - (1 * GridSize), 1 * GridSize));
			tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(1 * GridSize, 0 - (1 * GridSize)));
			tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(1 * GridSize, 1 * GridSize));
			tutorialAllowedDirectionsFromGridPoints.Push(new Vector2(0 - (1 * GridSize), 0 - (1 * GridSize)));
			disableBoard(null);
			for (int i = 0; i < tutorialAllowedGridPoints.length; i++)
			{
				int index = (int)tutorialAllowedGridPoints[i];
				enableTutorialGridPoint(index);
			}
			for (int i = 0; i < tutorialAllowedGridPoints.length / 2; i++)
			{
				GameObject newLine = (GameObject)Instantiate(tutorialDottedLinePrefab, gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition - new Vector3((gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.x - gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.x) / 2, (gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.y - gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.y) / 2, 0), Quaternion.identity);
				newLine.transform.SetParent(transform, false);
				float distance = Vector2.Distance(new Vector2(gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.x, gridPoints[(int)tutorialAllowedGridPoints[i * 2 + 1]].transform.localPosition.y), new Vector2(gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.x, gridPoints[(int)tutorialAllowedGridPoints[i * 2]].transform.localPosition.y));
				RectTransform newLineRect = newLine.GetComponent<RectTransform>();
				Vector2 newLineSize = newLineRect.sizeDelta;
				newLineSize.x = distance;
				newLineRect.sizeDelta = newLineSize;
				// The second pair uses the opposite diagonal, so its guide line is rotated +45
				// degrees instead.
				if (i == 0)
					newLine.transform.Rotate(new Vector3(0, 0, 0 - 45));
				else
					newLine.transform.Rotate(new Vector3(0, 0, 45));
				tutorialDottedLines.Push(newLine);
			}
		}
		// From step 3 on, tutorialStage is no longer 1 or 2, so enableBoard unlocks every point
		// and the normal time controls apply again.
		if (tutorialStage == 3)
		{
			enableBoard();
		}
		// Ends the tutorial: the stage drops to 0, the score and timer reset, and the score
		// display comes back.
		if (tutorialStage == 7)
		{
			tutorialStage = 0;
			tutorialText.SetActive(false);
			score = 0;
			resetTimeBar();
			scoreObject.SetActive(true);
			scoreText.SetActive(true);
			UpdateScore(0, Vector3.zero);
		}
	}

	/// <summary>
	/// Flies the grid points in. Each point records its final local position, jumps by a random
	/// offset on each axis within distanceRange, then tweens back over half of duration after a
	/// random delay of up to half of duration, so every point lands by the end of duration. At the
	/// same time it scales up from zero over a tenth of duration.
	/// </summary>
	public void TransitionInBoard(float duration, Vector2 distanceRange)
	{
		AudioController.Play("Gameplay_GUI_Appear", new Vector3(0, 0, 1), audioControllerScript.gameObject.transform);
		for (int i = 0; i < gridPoints.Length; i++)
		{
			Vector3 toPos = gridPoints[i].transform.localPosition;
			gridPoints[i].transform.localPosition = gridPoints[i].transform.localPosition + new Vector3(Random.Range(distanceRange.x, distanceRange.y), Random.Range(distanceRange.x, distanceRange.y), Random.Range(distanceRange.x, distanceRange.y));
			iTween.MoveTo(gridPoints[i], iTween.Hash("position", toPos, "time", duration / 2, "delay", Random.Range(0f, duration / 2), "islocal", true, "easetype", "easeOutBounce"));
			iTween.ScaleFrom(gridPoints[i], iTween.Hash("scale", new Vector3(0, 0, 0), "time", duration / 10, "delay", 0, "islocal", true, "easetype", "easeInOutQuad"));
		}
	}

	/// <summary>
	/// Scatters the grid points outward. Each point moves to a random offset over the whole
	/// duration and shrinks to zero during the last 10% of that time. A destination closer than 50
	/// units to the camera position is rolled once more.
	/// </summary>
	public void TransitionOutBoard(float duration, Vector2 distanceRange)
	{
		AudioController.Play("Gameplay_GUI_Disappear", new Vector3(0, 0, 1), audioControllerScript.gameObject.transform);
		for (int i = 0; i < gridPoints.Length; i++)
		{
			Vector3 toPos = gridPoints[i].transform.localPosition + new Vector3(Random.Range(distanceRange.x, distanceRange.y), Random.Range(distanceRange.x, distanceRange.y), Random.Range(distanceRange.x, distanceRange.y));
			if (Vector3.Distance(toPos, cameraObject.transform.position) < 50)
				toPos = gridPoints[i].transform.localPosition + new Vector3(Random.Range(distanceRange.x, distanceRange.y), Random.Range(distanceRange.x, distanceRange.y), Random.Range(distanceRange.x, distanceRange.y));
			iTween.MoveTo(gridPoints[i], iTween.Hash("position", toPos, "time", duration, "delay", 0, "islocal", true, "easetype", "easeOutQuad"));
			iTween.ScaleTo(gridPoints[i], iTween.Hash("scale", new Vector3(0, 0, 0), "time", duration * 0.1f, "delay", duration * 0.9f, "islocal", true, "easetype", "easeInOutQuad"));
		}
	}

	/// <summary>
	/// Starts a round as a coroutine. It builds and animates in a fresh grid, keeps input disabled
	/// for the 2-second transition, then enables the board, sets the stage and time cap, starts the
	/// tutorial when the save slot is new, and spawns the first ball and goal. If EndGameFromPause
	/// runs during the wait, cancelTransitionOut stops the coroutine before gameplay begins.
	/// </summary>
	public IEnumerator BeginGame()
	{
		cancelTransitionOut = false;
		HideTargets();
		timerPulseAnimator.Play("timerIdle");
		timerPulseAnimator.SetBool("panicMode", false);
		tutorialText.SetActive(false);
		inGameplay = false;
		// CreateBoard resets the prefab ball speed to ballSpeed, and the free-play branch below
		// scales it from that base, so this call has to come first.
		CreateBoard();
		TransitionInBoard(2.0f, new Vector2(-600f, 600f));
		disableBoard(null);
		tutorialStage = 0;
		shouldEnd = false;
		yield return new WaitForSeconds(2);
		if (cancelTransitionOut)
			yield break;
		enableBoard();
		puppeteerScript.handHandler.GetComponent<handHandleScript>().ShowHud();
		inGameplay = true;
		if (isFreePlay)
		{
			stage = freePlayObject.GetComponent<freePlayScreen>().startingStage;
			stageProgress = 0;
			// Applies all earlier stage-ups at once. With stageMultiplier 1.2 and starting stage
			// 3, speed is multiplied by 1.728 and the time cap is divided by 1.728.
			ballPrefabScript.speed = ballPrefabScript.speed * Mathf.Pow(stageMultiplier, stage);
			currentTimeCap = timeCap;
			currentTimeCap = currentTimeCap / Mathf.Pow(stageMultiplier, stage);
			tutorialText.SetActive(false);
		}
		else
		{
			int saveIndex = puppeteerScript.currentSaveData;
			stage = 1;
			stageProgress = 0;
			currentTimeCap = timeCap;
			// A save slot with both level and in-level score at zero is treated as new and gets
			// the tutorial; StartTutorial sets tutorialStage to 1 before SpawnBallAndTarget runs,
			// so the first spawn uses the fixed tutorial positions.
			if (ES2.Load<int>("playerLevel" + saveIndex) == 0 && ES2.Load<int>("playerScoreInLevel" + saveIndex) == 0)
			{
				tutorialText.SetActive(true);
				StartTutorial();
			}
			else
			{
				tutorialText.SetActive(false);
			}
		}
		reflectorLines = new Array();
		resetTimeBar();
		// In campaign play the stage is already 1 here, and this spawn adds stageProgressPlus
		// through updateStage when not in the tutorial.
		SpawnBallAndTarget();
		score = 0;
		UpdateScore(0, Vector3.zero);
		timeTotal = 0;
		plantObjectScript.GrowthSpurt(0.5f);
	}

	/// <summary>
	/// Refills both time bars to full for currentTimeCap and clears the panic pulse; it needs
	/// currentTimeCap set first.
	/// </summary>
	public void resetTimeBar()
	{
		timerPulseAnimator.SetBool("panicMode", false);
		timerPulseAnimator.Play("timerIdle");
		timeLeft = currentTimeCap;
		timeBarFillScript.fillAmount = 1;
		timeBarTransScript.fillAmount = 1;
	}

	/// <summary>
	/// Applies a change to timeLeft and redraws the two-layer time bar. The transparent layer jumps
	/// straight to the new fraction. The solid layer snaps down to it, or climbs toward it by
	/// Time.deltaTime per call while a refill sound plays, so a time bonus fills in visibly over
	/// several frames. Below 30% the timer pulses. At zero, a tutorial step fails by finishing the
	/// ball with Win(true); otherwise the round ends. Nothing changes while the pause menu is open.
	/// </summary>
	public void updateTimeBar(float change)
	{
		if (puppeteerScript.PauseMenu.IsPaused)
			return;
		timeLeft += change;
		if (timeLeft > currentTimeCap)
			timeLeft = currentTimeCap;
		timeBarTransScript.fillAmount = timeLeft / currentTimeCap;

		if (timeBarFillScript.fillAmount < timeBarTransScript.fillAmount)
		{
			AudioController.Play("Gameplay_GUI_Timer_Refill", new Vector3(0, 0, 1), audioControllerScript.gameObject.transform);
			timeBarFillScript.fillAmount += Time.deltaTime;
			if (timeBarFillScript.fillAmount > timeLeft / currentTimeCap)
				timeBarFillScript.fillAmount = timeLeft / currentTimeCap;
		}
		else
		{
			AudioController.Stop("Gameplay_GUI_Timer_Refill");
			timeBarFillScript.fillAmount = timeLeft / currentTimeCap;
		}

		if (timeBarTransScript.fillAmount < 0.3f)
			timerPulseAnimator.SetBool("panicMode", true);
		else
			timerPulseAnimator.SetBool("panicMode", false);
		if (timeLeft <= 0)
		{
			if (tutorialStage > 0)
			{
				tutorialDeath = true;
				ball.GetComponent<ballScript>().Win(true);
			}
			else
			{
				// EndGame sets inGameplay to false at once, so Update stops calling this method
				// and no second coroutine starts from here.
				StartCoroutine(EndGame());
			}
		}
	}

	/// <summary>
	/// Restores normal time after slow aiming; it is ignored during tutorial steps 1 and 2, which
	/// keep their own 0.1 scale.
	/// </summary>
	public void SpeedTime()
	{
		if (tutorialStage == 1 || tutorialStage == 2)
			return;
		Time.timeScale = 1;
		slowdownGraphicAnimator.SetBool("slowdown", false);
	}

	/// <summary>
	/// Slows time to 0.4 while aiming from a grid point and moves the slowdown graphic onto that
	/// point; it is ignored during tutorial steps 1 and 2.
	/// </summary>
	public void SlowTime(GameObject gridpoint)
	{
		if (tutorialStage == 1 || tutorialStage == 2)
			return;
		Time.timeScale = 0.4f;
		slowdownGraphicAnimator.SetBool("slowdown", true);

		slowdownGraphic.transform.localPosition = gridpoint.transform.localPosition;
	}

	/// <summary>
	/// Ends the round at once with no transition or score screen. It sets cancelTransitionOut so
	/// that a BeginGame or EndGame coroutine still waiting on its delay exits instead of acting on
	/// a cleared board.
	/// </summary>
	public void EndGameFromPause()
	{
		if (!isInitialized)
			return;
		cancelTransitionOut = true;
		timerPulseAnimator.SetBool("panicMode", false);
		timerPulseAnimator.Play("timerIdle");
		if (puppeteerScript.handHandler)
			puppeteerScript.handHandler.GetComponent<handHandleScript>().HideHud();
		inGameplay = false;
		disableBoard(null);
		ClearElements();
		HideTargets();
		ClearBoard();
	}

	/// <summary>
	/// Ends the round as a coroutine. It stops input and clears the ball, goal, reflectors and
	/// hazards, scatters the grid for 3 seconds, then fills either the free-play or the campaign
	/// score screen with the score, whole seconds played and trigger type. Finally it destroys the
	/// grid and swaps panels. SpeedTime restores normal time in case the round ended during slow
	/// aiming.
	/// </summary>
	public IEnumerator EndGame()
	{
		timerPulseAnimator.SetBool("panicMode", false);
		timerPulseAnimator.Play("timerIdle");
		puppeteerScript.handHandler.GetComponent<handHandleScript>().HideHud();
		inGameplay = false;
		disableBoard(null);
		ClearElements();
		TransitionOutBoard(3.0f, new Vector2(-1500, 1500));
		HideTargets();
		SpeedTime();
		yield return new WaitForSeconds(3);
		if (cancelTransitionOut)
			yield break;

		if (isFreePlay)
		{
			thisUI.nextPanel = simpleScoreScreen;
			thisUI.nextPanel.GetComponent<scoreScreen>().ScoreBoardFill(score, (int)timeTotal, triggerType);
		}
		else
		{
			thisUI.nextPanel = campaignScoreScreen;
			thisUI.nextPanel.GetComponent<scoreScreen>().ScoreBoardFill(score, (int)timeTotal, triggerType);
		}
		ClearBoard();
		thisUI.transitionOut();
		thisUI.nextPanel.GetComponent<UIpanel>().transitionIn();
	}

	/// <summary>
	/// Adds points scaled by stage and hazard type. The result is amount times stageMultiplier
	/// raised to the stage, times the trigger multiplier, truncated to an int. For example, 10
	/// points at multiplier 1.1 in stage 2 with triggerType 6 gives 10 * 1.21 * 2 = 24.2, so 24
	/// points. A location of exactly Vector3.zero means no popup text is spawned.
	/// </summary>
	public void UpdateScore(int amount, Vector3 location)
	{
		float multiplier = 1;
		if (triggerType == 3)
			multiplier = 1.5f;
		else if (triggerType == 5)
			multiplier = 1.5f;
		else if (triggerType == 6)
			multiplier = 2;
		else if (triggerType == 7)
			multiplier = 2.5f;
		else if (triggerType == 8)
			multiplier = 1.5f;
		else if (triggerType == 9)
			multiplier = 2.5f;
		int finalAmount = (int)((amount + 0) * Mathf.Pow(stageMultiplier + 0, stage + 0) * multiplier);

		score += finalAmount;
		scoreTextScript.text = "" + score;
		if (location != Vector3.zero)
		{
			// The popup is shifted by half the board width in x and moved 100 units toward the
			// viewer in z from the given location.
			GameObject newText = (GameObject)Instantiate(scorePopTextPrefab, location + new Vector3(GridSize * currentWidth / 2, 0, -100), Quaternion.identity);
			newText.GetComponent<scorePopScript>().Initiate("+ " + finalAmount);
			newText.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>(), false);
		}
	}

	/// <summary>
	/// Runs the per-frame round logic only while inGameplay is true: it counts total play time,
	/// drains the timer, pays pointsPerSecond once per scaled second, prunes destroyed reflectors
	/// from the list and checks shouldEnd.
	/// </summary>
	public void Update()
	{
		if (inGameplay)
		{
			timeTotal += Time.deltaTime;
			// During tutorial steps 1 and 2 the drain uses scaled time, so at timeScale 0.1 the
			// bar empties ten times slower. Outside them, dividing by timeScale gives a real-time
			// drain, so slow aiming at 0.4 does not stretch the clock: 0.004 scaled seconds become
			// 0.01 seconds removed.
			if (tutorialStage == 1 || tutorialStage == 2)
				updateTimeBar(0 - Time.deltaTime);
			else
				updateTimeBar(0 - Time.deltaTime / Time.timeScale);
			if (Time.time - timeOfLastPoints >= 1)
			{
				timeOfLastPoints = Time.time;
				UpdateScore(pointsPerSecond, Vector3.zero);
			}
			for (int i = 0; i < reflectorLines.length; i++)
			{
				// Destroyed Unity objects compare equal to null, so this drops reflectors that
				// were destroyed elsewhere.
				if (reflectorLines[i] as GameObject == null)
					reflectorLines.RemoveAt(i);
			}
			if (shouldEnd)
				StartCoroutine(EndGame());
		}
	}

	/// <summary>
	/// Replaces the current grid with a new random one; it does not touch the ball, goal or
	/// reflectors.
	/// </summary>
	public void ResetBoard()
	{
		ClearBoard();
		CreateBoard();
	}

	/// <summary>
	/// Destroys the grid point objects but leaves the gridPoints array holding the destroyed
	/// references until CreateBoard replaces it.
	/// </summary>
	public void ClearBoard()
	{
		for (int i = 0; i < gridPoints.Length; i++)
			Destroy(gridPoints[i]);
	}

	/// <summary>
	/// Removes everything placed during play: reflectors, hazard boxes, the ball and the goal.
	/// Reflectors are destroyed through DestroyReflect with wasBounce false, which leaves each
	/// entry in reflectorLines, so the indices stay valid throughout the loop.
	/// </summary>
	public void ClearElements()
	{
		if (reflectorLines.length > 0)
		{
			for (int i = 0; i < reflectorLines.length; i++)
				DestroyReflect(i, false);
		}
		for (int i = 0; i < triggerBoxes.length; i++)
			Destroy((Object)triggerBoxes[i]);
		triggerBoxes = new Array();
		Destroy(ball);
		Destroy(ballTarget);
	}

	/// <summary>
	/// Builds a new random grid and the spawn tables derived from it. Points are centered on the
	/// panel origin. With GridSize 100 and a width of 5, x runs over -200, -100, 0, 100 and 200.
	/// Each point is stored at index row * currentWidth + column, and its edge flags are set.
	/// Integer division applies to the centering term, so odd GridSize values lose half a unit.
	/// </summary>
	public void CreateBoard()
	{
		// Resets the prefab speed scaled up by earlier stages, so each new round starts at the
		// base speed.
		ballPrefabScript.speed = ballSpeed;
		reflectorLines = new Array();
		potentialSpawns = new Array();
		triggerBoxes = new Array();
		permissableDangerTriggers = new Array();
		currentWidth = Random.Range(MinWidth, MaxWidth);
		currentHeight = Random.Range(MinHeight, MaxHeight);
		gridPoints = new GameObject[currentWidth * currentHeight];
		for (int i = 0; i < currentHeight; i++)
		{
			for (int j = 0; j < currentWidth; j++)
			{
				GameObject newGridPoint = (GameObject)Instantiate(gridPointPrefab, new Vector3(j * GridSize - GridSize * (currentWidth - 1) / 2, i * GridSize - GridSize * (currentHeight - 1) / 2, 0), Quaternion.identity);
				newGridPoint.transform.SetParent(transform, false);
				gridPoint gridPointComponent = newGridPoint.GetComponent<gridPoint>();
				gridPointComponent.boardObject = gameObject;
				gridPoints[i * currentWidth + j] = newGridPoint;
				if (j == 0)
					gridPointComponent.edgeLeft = true;
				else
					gridPointComponent.edgeLeft = false;
				if (j == currentWidth - 1)
					gridPointComponent.edgeRight = true;
				else
					gridPointComponent.edgeRight = false;
				if (i == 0)
					gridPointComponent.edgeTop = true;
				else
					gridPointComponent.edgeTop = false;
				if (i == currentHeight - 1)
					gridPointComponent.edgeBottom = true;
				else
					gridPointComponent.edgeBottom = false;
				// Each point except those in the last row and column contributes the center of the
				// cell to its upper right, giving one entry per cell.
				if (i < currentHeight - 1 && j < currentWidth - 1)
				{
					Vector3 newVectorPosition = new Vector3(j * GridSize - GridSize * (currentWidth - 1) / 2 + GridSize / 2, i * GridSize - GridSize * (currentHeight - 1) / 2 + GridSize / 2, 0);
					permissableDangerTriggers.Push(newVectorPosition);
				}
			}
		}
		// Fills potentialSpawns with border slots placed half a cell outside the outer points and
		// midway between neighbouring rows or columns. With GridSize 100 and a height of 5, the
		// left and right sides get y = k*100 - 250 for k = 1 to 4, giving -150, -50, 50 and 150,
		// at x = -250 and x = 250. The i = 0 pass builds the left and right sides, and the i = 1
		// pass builds the bottom and top.
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				// j = 0 gives -1 and j = 1 gives +1, which picks the negative or positive side.
				int sideSign = (j * 2) - 1;
				Vector3 spawnPosition = new Vector3(0, 0, 0);
				if (i == 0)
				{
					for (int k = 1; k < currentHeight; k++)
					{
						spawnPosition.x = sideSign * ((GridSize * currentWidth) / 2);
						spawnPosition.y = k * (GridSize) - GridSize * currentHeight / 2;
						potentialSpawns.Push(spawnPosition);
					}
				}
				else
				{
					for (int k = 1; k < currentWidth; k++)
					{
						spawnPosition.x = k * (GridSize) - GridSize * currentWidth / 2;
						spawnPosition.y = sideSign * ((GridSize * currentHeight) / 2);
						potentialSpawns.Push(spawnPosition);
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns off Button interaction on every grid point except excludedGridPoint, which is left in
	/// whatever state it had; null excludes nothing.
	/// </summary>
	public void disableBoard(GameObject excludedGridPoint)
	{
		for (int i = 0; i < gridPoints.Length; i++)
		{
			if (excludedGridPoint == gridPoints[i])
				continue;
			Button gridPointButton = gridPoints[i].GetComponent<Button>();
			gridPointButton.interactable = false;
		}
	}

	/// <summary>
	/// Turns interaction back on for one grid point by its index in gridPoints.
	/// </summary>
	public void enableTutorialGridPoint(int buttonID)
	{
		Button gridPointButton = gridPoints[buttonID].GetComponent<Button>();
		gridPointButton.interactable = true;
	}

	/// <summary>
	/// Restores input after disableBoard: only the allowed points during tutorial steps 1 and 2,
	/// and every grid point otherwise.
	/// </summary>
	public void enableBoard()
	{
		if (tutorialStage == 1 || tutorialStage == 2)
		{
			for (int i = 0; i < tutorialAllowedGridPoints.length; i++)
			{
				int index = (int)tutorialAllowedGridPoints[i];
				enableTutorialGridPoint(index);
			}
		}
		else
		{
			for (int i = 0; i < gridPoints.Length; i++)
			{
				Button gridPointButton = gridPoints[i].GetComponent<Button>();
				gridPointButton.interactable = true;
			}
		}
	}

	// Target Grid
	public void CreateTargetGrid()
	{
		targetPoints = new GameObject[8];
		for (int i = 0; i < targetPoints.Length; i++)
		{
			targetPoints[i] = (GameObject)Instantiate(gridTargetPrefab, new Vector3(100, 100, 100), Quaternion.identity);
			targetPoints[i].transform.SetParent(transform, false);
			if (i == 0)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(0 - GridSize, 0 - GridSize);
			}
			else if (i == 1)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(0, 0 - GridSize);
			}
			else if (i == 2)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(GridSize, 0 - GridSize);
			}
			else if (i == 3)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(0 - GridSize, 0);
			}
			else if (i == 4)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(GridSize, 0);
			}
			else if (i == 5)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(0 - GridSize, GridSize);
			}
			else if (i == 6)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(0, GridSize);
			}
			else if (i == 7)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPointComponent.offset = new Vector2(GridSize, GridSize);
			}
			targetPoints[i].SetActive(false);
		}
	}

	/// <summary>
	/// Shows the aim targets around a newly pressed grid point and creates the aim line if none
	/// exists. In tutorial steps 1 and 2, only the target matching the direction paired with this
	/// point in tutorialAllowedDirectionsFromGridPoints is shown. A point not found in the allowed
	/// list falls back to the first direction.
	/// </summary>
	public void ShowTargets(GameObject newCenterPoint)
	{
		AudioController.Play("Gameplay_GUI_Draw_Start", new Vector3(0, 0, 1), audioControllerScript.gameObject.transform);
		centerPoint = newCenterPoint;
		bool showTarget = true;
		if (tutorialStage == 1 || tutorialStage == 2)
		{
			int indexOfGridPoint = 0;
			for (int i = 0; i < tutorialAllowedGridPoints.length; i++)
			{
				if (gridPoints[(int)tutorialAllowedGridPoints[i]] == centerPoint)
					indexOfGridPoint = i;
			}
			for (int i = 0; i < targetPoints.Length; i++)
			{
				Vector2 allowedDirection = (Vector2)tutorialAllowedDirectionsFromGridPoints[indexOfGridPoint];
				if (targetPoints[i].GetComponent<targetPoint>().offset.x == allowedDirection.x && targetPoints[i].GetComponent<targetPoint>().offset.y == allowedDirection.y)
				{
					targetPoints[i].SetActive(true);
					targetPoints[i].transform.localPosition = new Vector3(centerPoint.transform.localPosition.x + targetPoints[i].GetComponent<targetPoint>().offset.x, centerPoint.transform.localPosition.y + targetPoints[i].GetComponent<targetPoint>().offset.y, 0);
				}
			}
		}
		else
		{
			// Outside the tutorial, a target is hidden when its offset would leave the grid past
			// an edge flagged on the center point, or when it lands on a grid point marked
			// disabled. For example, a point in column 0 never shows the three targets with
			// negative x offset.
			for (int i = 0; i < targetPoints.Length; i++)
			{
				targetPoint targetPointComponent = targetPoints[i].GetComponent<targetPoint>();
				targetPoints[i].transform.localPosition = new Vector3(centerPoint.transform.localPosition.x + targetPointComponent.offset.x, centerPoint.transform.localPosition.y + targetPointComponent.offset.y, 0);
				//just make sure this isn't an edge point
				gridPoint checkPoint = centerPoint.GetComponent<gridPoint>();
				showTarget = true;
				if ((!(targetPoints[i].GetComponent<targetPoint>().offset.x >= 0)) && checkPoint.edgeLeft)
					showTarget = false;
				if ((!(targetPoints[i].GetComponent<targetPoint>().offset.y >= 0)) && checkPoint.edgeTop)
					showTarget = false;
				if ((!(targetPoints[i].GetComponent<targetPoint>().offset.x <= 0)) && checkPoint.edgeRight)
					showTarget = false;
				if ((!(targetPoints[i].GetComponent<targetPoint>().offset.y <= 0)) && checkPoint.edgeBottom)
					showTarget = false;
				// Matches by world position within 0.01 units, so only a grid point lying exactly
				// under the target counts.
				foreach (GameObject otherPoint in gridPoints)
				{
					if (Vector3.Distance(otherPoint.transform.position, targetPoints[i].transform.position) < 0.01f)
					{
						if (otherPoint.GetComponent<gridPoint>().disabled)
							showTarget = false;
					}
				}
				if (showTarget)
					targetPoints[i].SetActive(true);
			}
		}
		// The aim line is created once per press and destroyed by HideTargets; its reflector and
		// RectTransform are cached for aimLineUpdate.
		if (aimLockLineObject == null)
		{
			aimLockLineObject = (GameObject)Instantiate(aimLockLinePrefab, new Vector3(centerPoint.transform.localPosition.x, centerPoint.transform.localPosition.y, 0), Quaternion.identity);
			aimLockLineObject.transform.SetParent(transform, false);
			aimLockLineReflector = aimLockLineObject.GetComponent<reflector>();
			aimLockLineRectT = aimLockLineObject.GetComponent<RectTransform>();
		}
		aimLineUpdate();
	}

	public void HideTargets()
	{
		for (int i = 0; i < targetPoints.Length; i++)
			targetPoints[i].SetActive(false);
		Destroy(aimLockLineObject);
	}

	/// <summary>
	/// Points the aim line at the active target nearest the cursor. The cursor comes from the VR
	/// controller ray projected onto the curved canvas, or from the mouse measured from screen
	/// center. Within half a cell of the start point, no target is chosen and the line collapses to
	/// zero width at the start point. Otherwise the line is stretched to the target distance,
	/// centered at the midpoint, and its endpoints are copied to the reflector.
	/// </summary>
	public void aimLineUpdate()
	{
		if (puppeteerObject.GetComponent<puppeteer>().PauseMenu.IsPaused)
			return;
		GameObject closestTarget = null;
		float smallestDistance = 10000;
		Vector2 mousePointInPanelSpace = new Vector2(0, 0);
		if (cameraOrbitScript.isVR)
		{
			curvedUIsettings.RaycastToCanvasSpace(controllerScript.myRay, ref mousePointInPanelSpace);
		}
		else
		{
			mousePointInPanelSpace = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);
		}
		if (Vector2.Distance(new Vector2(centerPoint.transform.localPosition.x, centerPoint.transform.localPosition.y), new Vector2(mousePointInPanelSpace.x, mousePointInPanelSpace.y)) < GridSize * 0.5f)
		{
			closestTarget = null;
		}
		else
		{
			for (int i = 0; i < targetPoints.Length; i++)
			{
				if (targetPoints[i].activeSelf)
				{
					float distance = Vector2.Distance(new Vector2(mousePointInPanelSpace.x, mousePointInPanelSpace.y), new Vector2(targetPoints[i].transform.localPosition.x, targetPoints[i].transform.localPosition.y));
					if (distance < smallestDistance)
					{
						closestTarget = targetPoints[i];
						smallestDistance = distance;
					}
				}
			}
		}
		if (closestTarget == null)
		{
			Vector2 sizeDelta = aimLockLineRectT.sizeDelta;
			sizeDelta.x = 0;
			aimLockLineRectT.sizeDelta = sizeDelta;
			aimLockLineObject.transform.localPosition = centerPoint.transform.localPosition;
		}
		else
		{
			float distance = Vector2.Distance(new Vector2(closestTarget.transform.localPosition.x, closestTarget.transform.localPosition.y), new Vector2(centerPoint.transform.localPosition.x, centerPoint.transform.localPosition.y));
			Vector2 sizeDelta = aimLockLineRectT.sizeDelta;
			sizeDelta.x = distance;
			aimLockLineRectT.sizeDelta = sizeDelta;
			aimLockLineObject.transform.rotation = Quaternion.identity;
			aimLockLineObject.transform.localPosition = centerPoint.transform.localPosition + ((closestTarget.transform.localPosition - centerPoint.transform.localPosition) / 2);
			aimLockLineReflector.point0 = new Vector2(centerPoint.transform.localPosition.x, centerPoint.transform.localPosition.y);
			aimLockLineReflector.point1 = new Vector2(closestTarget.transform.localPosition.x, closestTarget.transform.localPosition.y);
			// A midpoint within 10 units of the start point in x means the target is straight
			// above or below, so the line turns 90 degrees and its x is snapped exactly. Within 10
			// units in y means the target is horizontal, so y is snapped and no rotation is
			// needed. Otherwise the quadrant picks a +45 or -45 degree diagonal.
			if ((aimLockLineObject.transform.localPosition.x < (centerPoint.transform.localPosition.x + 10)) && (aimLockLineObject.transform.localPosition.x > (centerPoint.transform.localPosition.x - 10)))
			{
				aimLockLineObject.transform.Rotate(0, 0, 90);
				Vector3 alignedPosition = aimLockLineObject.transform.localPosition;
				alignedPosition.x = centerPoint.transform.localPosition.x;
				aimLockLineObject.transform.localPosition = alignedPosition;
				aimLockLineReflector.point0.x = centerPoint.transform.localPosition.x;
				aimLockLineReflector.point1.x = centerPoint.transform.localPosition.x;
			}
			else if ((aimLockLineObject.transform.localPosition.y < (centerPoint.transform.localPosition.y + 10)) && (aimLockLineObject.transform.localPosition.y > (centerPoint.transform.localPosition.y - 10)))
			{
				Vector3 alignedPosition = aimLockLineObject.transform.localPosition;
				alignedPosition.y = centerPoint.transform.localPosition.y;
				aimLockLineObject.transform.localPosition = alignedPosition;
				aimLockLineReflector.point0.y = centerPoint.transform.localPosition.y;
				aimLockLineReflector.point1.y = centerPoint.transform.localPosition.y;
			}
			else if ((aimLockLineObject.transform.localPosition.x <= centerPoint.transform.localPosition.x) && (aimLockLineObject.transform.localPosition.y <= centerPoint.transform.localPosition.y))
			{
				aimLockLineObject.transform.Rotate(0, 0, 45);
			}
			else if ((aimLockLineObject.transform.localPosition.x <= centerPoint.transform.localPosition.x) && (aimLockLineObject.transform.localPosition.y > centerPoint.transform.localPosition.y))
			{
				aimLockLineObject.transform.Rotate(0, 0, 0 - 45);
			}
			else if ((aimLockLineObject.transform.localPosition.x > centerPoint.transform.localPosition.x) && (aimLockLineObject.transform.localPosition.y <= centerPoint.transform.localPosition.y))
			{
				aimLockLineObject.transform.Rotate(0, 0, 0 - 45);
			}
			else if ((aimLockLineObject.transform.localPosition.x > centerPoint.transform.localPosition.x) && (aimLockLineObject.transform.localPosition.y > centerPoint.transform.localPosition.y))
			{
				aimLockLineObject.transform.Rotate(0, 0, 45);
			}
		}
	}

	/// <summary>
	/// Turns the current aim line into a permanent reflector. A zero-width aim line means no target
	/// is chosen, and nothing is placed. A reflector whose midpoint matches an existing one is
	/// refused. This blocks redrawing the same segment from its other end, and also the crossing
	/// diagonal of the same cell, since both diagonals share the cell center.
	/// </summary>
	public void PlaceReflect()
	{
		if (aimLockLineObject)
		{
			if (aimLockLineObject.GetComponent<RectTransform>().sizeDelta.x == 0)
				return;
			bool occupied = false;
			for (int i = 0; i < reflectorLines.length; i++)
			{
				GameObject possibleLine = reflectorLines[i] as GameObject;
				if (possibleLine != null && possibleLine.transform.localPosition == aimLockLineObject.transform.localPosition)
					occupied = true;
			}
			if (!occupied)
			{
				// In tutorial steps 1 and 2, placing as many reflectors as there are point pairs
				// completes the step: normal time resumes, input locks and the guide lines go.
				if (tutorialStage == 1 || tutorialStage == 2)
				{
					tutorialStepCompletion += 1;
					if (tutorialStepCompletion == tutorialAllowedGridPoints.length / 2)
					{
						Time.timeScale = 1;
						disableBoard(null);
						for (int i = 0; i < tutorialDottedLines.length; i++)
							Destroy((Object)tutorialDottedLines[i]);
					}
				}
				// The copy takes the aim line's position, rotation, width and endpoints, so it
				// keeps the snapped alignment applied by aimLineUpdate.
				GameObject newReflector = (GameObject)Instantiate(reflectObjectPrefab, aimLockLineObject.transform.localPosition, aimLockLineObject.transform.rotation);
				newReflector.transform.SetParent(transform, false);
				newReflector.transform.localPosition = aimLockLineObject.transform.localPosition;
				float size = aimLockLineObject.GetComponent<RectTransform>().sizeDelta.x;
				Vector2 newSizeDelta = newReflector.GetComponent<RectTransform>().sizeDelta;
				newSizeDelta.x = size;
				newReflector.GetComponent<RectTransform>().sizeDelta = newSizeDelta;
				newReflector.GetComponent<reflector>().point0 = aimLockLineReflector.point0;
				newReflector.GetComponent<reflector>().point1 = aimLockLineReflector.point1;
				reflectorLines.Push(newReflector);
				AudioController.Play("Gameplay_GUI_Draw_End", new Vector3(0, 0, 1), audioControllerScript.gameObject.transform);
			}
		}
	}

	/// <summary>
	/// Removes the reflector at an index. On a bounce it plays the knocked animation and takes the
	/// entry out of the list, shifting later indices down by one. Otherwise it destroys the object
	/// but keeps the entry, and Update prunes it once it reads as null.
	/// </summary>
	public void DestroyReflect(int reflectorIndex, bool wasBounce)
	{
		GameObject focusReflectorLine = (GameObject)reflectorLines[reflectorIndex];
		if (wasBounce)
		{
			focusReflectorLine.GetComponent<reflector>().AnimateKnocked();
			reflectorLines.RemoveAt(reflectorIndex);
		}
		else
		{
			Destroy(focusReflectorLine);
		}
	}

	//Spawns the ball and target
	public void SpawnBallAndTarget()
	{
		triggersEntered = 0;
		for (int i = 0; i < gridPoints.Length; i++)
			gridPoints[i].GetComponent<gridPoint>().EnablePoint();
		// This roll picks a new random gameplay track, with a chance of 1 in 5.
		int musicRoll = Random.Range(0, 5);
		if (musicRoll == 0)
		{
			int randomMusic = Random.Range(0, 3);
			musicHandlerScript.playMusic("gameplay" + randomMusic, 60, false);
		}
		if (ballTarget != null)
			Destroy(ballTarget);
		if (ball != null)
			Destroy(ball);
		// Random.Range with ints excludes the upper bound, so any slot in potentialSpawns can be
		// picked; the tutorial uses its fixed slot instead.
		int index = Random.Range(0, potentialSpawns.length);
		if (tutorialStage == 1 || tutorialStage == 2)
			index = tutorialTargetPosition;
		Vector3 targetPlacement = (Vector3)potentialSpawns[index];
		ballTarget = (GameObject)Instantiate(ballTargetPrefab, targetPlacement, Quaternion.identity);
		ballTargetScript ballTargetScriptComponent = ballTarget.GetComponent<ballTargetScript>();
		ballTargetScriptComponent.targetInt = index;
		ballTargetSpawn = index;
		ballTarget.transform.SetParent(transform, false);
		// Picks a ball slot different from the goal and more than 100 units from every reflector
		// midpoint. A rejected pick resets i, so the loop retries with a new random slot, and the
		// break at the end leaves after the first accepted pick.
		for (int i = 0; i < 3; i++)
		{
			int ballIndex = Random.Range(0, potentialSpawns.length);
			if (tutorialStage == 1 || tutorialStage == 2)
				ballIndex = tutorialBallPosition;
			Vector3 ballPlacement = (Vector3)potentialSpawns[ballIndex];
			if (ballIndex == ballTargetSpawn || blockingReflector(ballPlacement))
			{
				i = 0;
				continue;
			}
			// Stage progress only moves outside the tutorial; updateStage(0) still refreshes the
			// stage display.
			if (tutorialStage == 0)
				updateStage(stageProgressPlus);
			else
				updateStage(0);
			ball = (GameObject)Instantiate(ballPrefab, ballPlacement, Quaternion.identity);
			ballScript ballComponent = ball.GetComponent<ballScript>();
			ballComponent.puppeteerObject = puppeteerObject;
			ballComponent.boardObject = gameObject;
			// edgeSign is -1 on the left or bottom border and +1 on the right or top. A ball on a
			// side border is pushed horizontally and one on the top or bottom vertically, always
			// toward the board. For example, with GridSize 100 and a width of 5, a ball at x =
			// -250 gets force (+100, 0, 0).
			int edgeSign = 1;
			if (ballPlacement.x == 0 - ((GridSize * currentWidth) / 2) || ballPlacement.y == 0 - ((GridSize * currentHeight) / 2))
				edgeSign = -1;
			if (ballPlacement.x == edgeSign * ((GridSize * currentWidth) / 2))
				ballComponent.force = new Vector3(GridSize * (0 - edgeSign), 0, 0);
			else
				ballComponent.force = new Vector3(0, GridSize * (0 - edgeSign), 0);
			ballSpawn = ballIndex;
			for (int k = 0; k < triggerBoxes.length; k++)
				Destroy((Object)triggerBoxes[k]);
			// Shuffles the cell centers, then walks them in that random order, placing between
			// minSpawn and maxSpawn boxes as set on the chosen prefab. maxSpawn + 1 makes the
			// upper limit inclusive. The box count and its bonus are stored for use outside this
			// method.
			if (triggerType != 0)
			{
				triggerBoxes = new Array();
				RandomizeVector3(permissableDangerTriggers);
				GameObject chosenTriggerPrefab = triggerBoxPrefab[triggerType - 1];
				targetPoint chosenTriggerSettings = chosenTriggerPrefab.GetComponent<targetPoint>();
				int spawnCount = Random.Range(chosenTriggerSettings.minSpawn, chosenTriggerSettings.maxSpawn + 1);
				triggerCumulativeTotal = spawnCount;
				cumulativePointBonus = chosenTriggerSettings.cumulativeBonus;
				foreach (Vector3 cellCenter in permissableDangerTriggers)
				{
					if (spawnCount > 0)
					{
						bool placeTrigger = false;
						// A cell counts as interior when its center lies strictly inside
						// ±GridSize*(n - 2)/2 on both axes. With GridSize 100 and a width of 5,
						// the bound is 150, so of the centers -150, -50, 50 and 150 only ±50
						// qualify. Prefabs without avoidEdge may use any cell. Prefabs with
						// avoidEdge use only interior cells that share neither x nor y with the
						// ball. Once spawnCount reaches zero, the remaining cells are skipped.
						if (!(cellCenter.x <= (0 - (GridSize * (currentWidth - 2)) / 2)) && !(cellCenter.x >= (GridSize * (currentWidth - 2)) / 2) && !(cellCenter.y <= (0 - (GridSize * (currentHeight - 2)) / 2)) && !(cellCenter.y >= (GridSize * (currentHeight - 2)) / 2))
							placeTrigger = true;
						if (!chosenTriggerSettings.avoidEdge)
						{
							placeTrigger = true;
						}
						else if (!(cellCenter.x <= (0 - (GridSize * (currentWidth - 2)) / 2)) && !(cellCenter.x >= (GridSize * (currentWidth - 2)) / 2) && !(cellCenter.y <= (0 - (GridSize * (currentHeight - 2)) / 2)) && !(cellCenter.y >= (GridSize * (currentHeight - 2)) / 2))
						{
							if (ballPlacement.x == cellCenter.x || ballPlacement.y == cellCenter.y)
								placeTrigger = false;
							else
								placeTrigger = true;
						}
						if (placeTrigger)
						{
							GameObject newTriggerBox = (GameObject)Instantiate(triggerBoxPrefab[triggerType - 1], cellCenter, Quaternion.identity);
							newTriggerBox.transform.SetParent(transform, false);
							triggerBoxes.Push(newTriggerBox);
							spawnCount -= 1;
							// Hazards of this kind switch off any grid point lying within 0.1
							// world units of the box; ShowTargets then hides targets on those
							// points until the next spawn re-enables them.
							if (chosenTriggerSettings.disableGridPoints)
							{
								foreach (GameObject point in gridPoints)
								{
									float disableModifier = 0.1f;
									if (Vector3.Distance(point.transform.position, newTriggerBox.transform.position) < disableModifier)
										point.GetComponent<gridPoint>().DisablePoint();
								}
							}
						}
					}
				}
			}
			break;
		}
		// Done after the loop because ball is only assigned on an accepted pick.
		ball.transform.SetParent(transform, false);
	}

	/// <summary>
	/// Reports whether any placed reflector's midpoint lies within 100 units of the given spawn
	/// position; an empty list never blocks.
	/// </summary>
	private bool blockingReflector(Vector3 pos)
	{
		if (reflectorLines.length == 0)
		{
			return false;
		}
		else
		{
			for (int i = 0; i < reflectorLines.length; i++)
			{
				GameObject reflectorLine = reflectorLines[i] as GameObject;
				RectTransform reflectorRect = reflectorLine.GetComponent<RectTransform>();
				if (Vector3.Distance(reflectorRect.localPosition, pos) < 100)
					return true;
			}
			return false;
		}
	}

	public static void RandomizeVector3(Array arr)
	{
		// This Fisher–Yates shuffle works in place on the caller's list.
		for (int i = arr.length - 1; i > 0; i--)
		{
			// The int form of Random.Range excludes its maximum, so j falls in [0, i]. Letting an
			// element stay in place is needed for every ordering to be equally likely.
			int j = Random.Range(0, i + 1);
			object temp = arr[i];
			arr[i] = arr[j];
			arr[j] = temp;
		}
	}
}
