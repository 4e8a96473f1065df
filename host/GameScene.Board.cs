// The board area of the game scene: the trigger-warning panel, the gameplay panel with prototypeBoard and every prefab it
// instantiates (grid point, target point, ball, ball target, the nine trigger tiles, reflector, aim line, tutorial guide,
// score pop), the score on the hand HUD, and the pause panel's buttons.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// Set in BuildWarningPanel. LinkBoard later reaches through it to hand the free-play panel
        /// both to the screen and to its play button.
        /// </summary>
        public static cellWarningScreen Warning;
        /// <summary>
        /// Assigned in BuildGameplayPanel before BuildBoardPrefabs runs. Tile reads
        /// triggerBoxPrefab through this static field, so the prefabs can only be configured once
        /// it is set.
        /// </summary>
        public static prototypeBoard Board;
        /// <summary>
        /// LookBoard reports this label only while the hand HUD's CanvasGroup alpha is above zero
        /// and the label is active in the hierarchy.
        /// </summary>
        public static Text ScoreText;                          // on the hand HUD's score container
        /// <summary>
        /// Assigned at the end of BuildPause, after both click listeners are on its Button.
        /// </summary>
        public static GameObject ResumeButton;                 // pauseButton on the pause capsule

        // Trigger types 1..9 (0 is none): the tile prefab's name and the score bonus the warning shows (prototypeBoard.UpdateScore's
        // multiplier); the tiles' settings are in BuildBoardPrefabs.
        static readonly string[] TriggerNames = { "TimeTile", "PointsTile", "SpeedTile", "SlowTile", "SolidTile", "SwapTile", "FreezeTile", "CollectTile", "WallTile" };
        /// <summary>
        /// Both arrays are indexed by trigger type minus one: index 0 is "TimeTile" with "+0%",
        /// index 8 is "WallTile" with "+150%". BuildWarningPanel and BuildBoardPrefabs loop i from
        /// 0 to 8 over them, so each must keep nine entries.
        /// </summary>
        static readonly string[] TriggerBonus = { "+0%", "+0%", "+50%", "+0%", "+50%", "+100%", "+150%", "+50%", "+150%" };

        /// <summary>
        /// The gameplay panel is built first because the warning panel's play button stores
        /// GameplayPanel; with the calls reversed it would receive whatever GameplayPanel held
        /// before. LinkBoard is queued on AfterBuild rather than called here, so it reads the score
        /// and free-play panels only when that list is run.
        /// </summary>
        static partial void BuildBoard()
        {
            BuildGameplayPanel();
            BuildWarningPanel();
            AfterBuild.Add(LinkBoard);
            // LookBoard joins Lookers; each looker appends lines to a shared StringBuilder.
            Lookers.Add(LookBoard);
        }

        static void BuildWarningPanel()
        {
            // Panel gets the cellWarningScreen type along with the name, and the GetComponent call
            // below fetches that component from the same object.
            UIpanel panel = Panel("WarningPanel", typeof(cellWarningScreen));
            panel.cellWarning = true;
            // The value 2 is the same environmentType the gameplay panel gets.
            panel.environmentType = 2;
            panel.shuffle = true;                               // on the surface already: re-dress it and give the hands back
            WarningPanel = panel.gameObject;
            Warning = WarningPanel.GetComponent<cellWarningScreen>();
            Transform window = SceneKit.Ui("Window", WarningPanel.transform).transform;
            // Placed sets a local position with z 0 and returns the same component, so one
            // expression can create, position and take .gameObject.
            Warning.title = Placed(Term("Title", window, "UI_TITLE_TRIGGERWARNING"), 0, 300).gameObject;
            Warning.intro = Placed(Term("Intro", window, "UI_TRIGGERINTRO"), 0, 220).gameObject;
            Image icon = Picture("TriggerIcon", window, new Vector3(-320, 20, 0));
            ((RectTransform)icon.transform).sizeDelta = new Vector2(160, 160);
            Warning.triggerIcon = icon.gameObject;
            Warning.percentageText = Placed(SceneKit.Label("Bonus", window), -320, -100).gameObject;
            Warning.cellTitle = Placed(Term("TriggerName", window, "UI_TRIGGER_TITLE_1"), 80, 80).gameObject;
            Warning.descriptionText = Placed(Term("Description", window, "UI_TRIGGER_DESC_1"), 80, -20).gameObject;
            // The four arrays share one index, trigger type minus one, and are filled together in
            // the loop below. Each is sized 9 to match TriggerNames and TriggerBonus.
            Warning.cellTitleStrings = new string[9];
            Warning.cellDescriptionStrings = new string[9];
            Warning.cellPlusStrings = new string[9];
            Warning.triggerSprites = new Sprite[9];
            for (int i = 0; i < 9; i++)
            {
                // The keys are 1-based. At i = 0 this gives "UI_TRIGGER_TITLE_1", the same key the
                // title placeholder above starts with.
                Warning.cellTitleStrings[i] = "UI_TRIGGER_TITLE_" + (i + 1);
                Warning.cellDescriptionStrings[i] = "UI_TRIGGER_DESC_" + (i + 1);
                Warning.cellPlusStrings[i] = TriggerBonus[i];
                // The sprite name is the tile prefab's name plus "Icon"; for example, i = 4 gives
                // "SolidTileIcon".
                Warning.triggerSprites[i] = NewSprite(TriggerNames[i] + "Icon");
            }
            Warning.puppeteerObject = PuppeteerObject;
            Warning.plantObject = Plant.gameObject;

            // The play button sits three levels below the panel (playButton.onTriggerScreen).
            Transform row = SceneKit.Ui("Buttons", window).transform;
            row.localPosition = new Vector3(0, -260, 0);
            buttonScript look = StyledButton("PlayButton", row, "UI_BUTTON_PLAY", new Color(0.35f, 0.8f, 0.35f));
            // The playButton is added to the styled button's own object. Press reaches it only
            // through the onClick listener added below.
            var play = look.gameObject.AddComponent<playButton>();
            play.gameplayPanel = GameplayPanel;
            play.puppeteerObject = PuppeteerObject;
            play.onTriggerScreen = true;
            look.GetComponent<Button>().onClick.AddListener(play.Press);
            // LinkBoard depends on this reference to set the play button's freePlayObject after
            // the other areas are built.
            Warning.playButton = look.gameObject;
        }

        static void BuildGameplayPanel()
        {
            // The prototypeBoard is added to the panel's own object and fetched with GetComponent.
            // Board is set before BuildBoardPrefabs, which needs it.
            UIpanel panel = Panel("GameplayPanel", typeof(prototypeBoard));
            panel.isGamePlay = true;
            panel.environmentType = 2;
            GameplayPanel = panel.gameObject;
            // Puppeteer and the warning's play button both point at this same panel object.
            Puppeteer.gameplayPanel = GameplayPanel;
            Transform t = GameplayPanel.transform;
            Board = GameplayPanel.GetComponent<prototypeBoard>();
            // b is only a short alias for Board, used for the long run of settings below.
            prototypeBoard b = Board;
            // A 5 x 5 board: the tutorial's fixed points and spawns (19, 23, 1, 5, 3, 9; spawns 3, 11, 12, 15) assume it.
            b.MinWidth = 5;
            b.MaxWidth = 6;
            b.MinHeight = 5;
            b.MaxHeight = 6;
            // These gameplay numbers are handed to prototypeBoard unchanged. No code in this file
            // reads them back.
            b.GridSize = 100;
            b.ballSpeed = 2f;
            b.timeCap = 15f;
            b.timeBonusOnGoal = 0.5f;
            b.pointsPerSecond = 1;
            b.pointsPerBounce = 10;
            b.pointsPerGoal = 50;
            b.stageMultiplier = 1.2f;
            b.stageProgressPlus = 0.25f;
            b.puppeteerObject = PuppeteerObject;
            b.plantObject = Plant.gameObject;
            b.cameraObject = CameraObject;
            b.myCanvas = Canvas.GetComponent<UnityEngine.Canvas>();
            b.controllerObject = Cursor.gameObject;
            b.audioControllerScript = Audio;
            b.musicHandlerScript = MusicHandler;
            // Seven slots are allocated here; nothing in this file fills them.
            b.tutorialStrings = new string[7];
            // Serialized arrays load empty, never null, before a board fills them.
            b.gridPoints = new GameObject[0];
            b.targetPoints = new GameObject[0];

            // HUD on the panel: time bar (transparent target and solid fill), its pulse, stage number and bar.
            Image timeBack = Picture("TimeBar", t, new Vector3(0, 330, 0));
            // The backing is at 35% alpha. The fill has the same position and 500 x 24 size, so it
            // is drawn over the backing.
            timeBack.color = new Color(1, 1, 1, 0.35f);
            ((RectTransform)timeBack.transform).sizeDelta = new Vector2(500, 24);
            b.timeBarTransparent = timeBack.gameObject;
            Image timeFill = Picture("TimeBarFill", t, new Vector3(0, 330, 0));
            ((RectTransform)timeFill.transform).sizeDelta = new Vector2(500, 24);
            b.timeBarFill = timeFill.gameObject;
            // The pulse object gets its own Animator and timerPulse, and shares the scene's Audio
            // controller with the board.
            GameObject pulse = SceneKit.Ui("TimerPulse", t, typeof(Animator), typeof(timerPulse));
            pulse.transform.localPosition = new Vector3(-280, 330, 0);
            pulse.GetComponent<timerPulse>().audioControllerScript = Audio;
            b.timerPulse = pulse;
            Term("StageLabel", t, "UI_STAGE").transform.localPosition = new Vector3(380, 330, 0);
            b.stageNumber = Placed(SceneKit.Label("Stage", t, "1"), 460, 330).gameObject;
            Image stageBar = Picture("StageBar", t, new Vector3(420, 295, 0));
            ((RectTransform)stageBar.transform).sizeDelta = new Vector2(160, 10);
            // A fillAmount of 0 starts the stage bar empty.
            stageBar.fillAmount = 0f;
            b.stageBar = stageBar.gameObject;
            Text tutorial = Term("TutorialText", t, "UI_TUTE_00");
            tutorial.transform.localPosition = new Vector3(0, -340, 0);
            ((RectTransform)tutorial.transform).sizeDelta = new Vector2(900, 80);
            b.tutorialText = tutorial.gameObject;
            GameObject slow = SceneKit.Ui("SlowdownGraphic", t, typeof(Image), typeof(Animator));
            ((RectTransform)slow.transform).sizeDelta = new Vector2(120, 120);
            b.slowdownGraphic = slow;
            GameObject splash = SceneKit.Ui("TargetSplash", t, typeof(Image), typeof(Animator), typeof(targetSplash));
            splash.transform.localPosition = new Vector3(0, 0, -10);
            b.targetSplash = splash;

            // The score is worn on the hand HUD (handHandleScript shows it while a board runs).
            Transform container = HandHUD.GetComponent<handHUDscript>().scoreContainer.transform;
            // The icon sits at x -60 and the label at x 20 in the hand HUD's score container, not
            // on the gameplay panel.
            b.scoreObject = Picture("ScoreIcon", container, new Vector3(-60, 0, 0)).gameObject;
            ScoreText = Placed(SceneKit.Label("Score", container, "0"), 20, 0);
            b.scoreText = ScoreText.gameObject;

            // This call comes last because Tile, inside it, reads Board.triggerBoxPrefab through
            // the static field set above.
            BuildBoardPrefabs(b);
        }

        static void BuildBoardPrefabs(prototypeBoard b)
        {
            // Grid point: pressing starts a drag, dragging aims, releasing places the reflector (the scene's EventTrigger).
            GameObject point = SceneKit.UiPrefab("gridPoint", typeof(Image), typeof(Button), typeof(EventTrigger), typeof(gridPoint));
            ((RectTransform)point.transform).sizeDelta = new Vector2(40, 40);
            SceneKit.Picture("Dot", point.transform);
            var gp = point.GetComponent<gridPoint>();
            var trigger = point.GetComponent<EventTrigger>();
            // Each pointer event goes to its own gridPoint method on the same prefab: down starts,
            // drag updates, up ends the interaction.
            Wire(trigger, EventTriggerType.PointerDown, gp.dragStart);
            Wire(trigger, EventTriggerType.Drag, gp.drag);
            Wire(trigger, EventTriggerType.PointerUp, gp.InteractionEnd);
            b.gridPointPrefab = point;

            GameObject target = SceneKit.UiPrefab("gridTarget", typeof(Image), typeof(targetPoint));
            ((RectTransform)target.transform).sizeDelta = new Vector2(30, 30);
            b.gridTargetPrefab = target;

            GameObject ball = SceneKit.UiPrefab("ball", typeof(Image), typeof(ballScript));
            ((RectTransform)ball.transform).sizeDelta = new Vector2(36, 36);
            Image surround = SceneKit.Picture("Surround", ball.transform);
            // The surround starts at alpha 0, invisible, and is 60 x 60 around the 36 x 36 ball.
            surround.color = new Color(1, 1, 1, 0);
            ((RectTransform)surround.transform).sizeDelta = new Vector2(60, 60);
            var ballComponent = ball.GetComponent<ballScript>();
            ballComponent.ballSurround = surround.gameObject;
            // The margin and fade values are passed to ballScript unchanged.
            ballComponent.marginOfError = 50;
            ballComponent.bounceSpeedFade = 1f;
            b.ballPrefab = ball;

            GameObject goal = SceneKit.UiPrefab("ballTarget", typeof(Image), typeof(ballTargetScript));
            ((RectTransform)goal.transform).sizeDelta = new Vector2(60, 60);
            b.ballTargetPrefab = goal;

            GameObject reflect = SceneKit.UiPrefab("reflector", typeof(Image), typeof(reflector));
            ((RectTransform)reflect.transform).sizeDelta = new Vector2(100, 14);
            b.reflectObjectPrefab = reflect;
            // The aim line reuses the reflector component at half alpha. Its width starts at 0, so
            // it shows nothing until resized.
            GameObject aim = SceneKit.UiPrefab("aimLine", typeof(Image), typeof(reflector));
            aim.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            ((RectTransform)aim.transform).sizeDelta = new Vector2(0, 10);
            b.aimLockLinePrefab = aim;
            GameObject guide = SceneKit.UiPrefab("tutorialGuide", typeof(Image));
            ((RectTransform)guide.transform).sizeDelta = new Vector2(100, 6);
            b.tutorialDottedLinePrefab = guide;

            // Score pop: its fade-out animation ends the clip, then it is removed.
            GameObject pop = SceneKit.UiPrefab("scorePop", typeof(Text), typeof(scorePopScript), typeof(Animator), typeof(deleteAfterAnimation));
            // This sets the Animator's current state to "scorePop" and records that state's length
            // as 1.
            Animated(pop, "scorePop", 1f);
            b.scorePopTextPrefab = pop;

            // There is one prefab per trigger type, in TriggerNames order. Tile below addresses
            // them by the same index.
            b.triggerBoxPrefab = new GameObject[9];
            for (int i = 0; i < 9; i++)
            {
                GameObject tile = SceneKit.UiPrefab(TriggerNames[i], typeof(Image), typeof(targetPoint));
                ((RectTransform)tile.transform).sizeDelta = new Vector2(90, 90);
                b.triggerBoxPrefab[i] = tile;
            }
            // Arguments are index, minimum spawn, maximum spawn, then the effect. For example,
            // index 1 ("PointsTile") spawns 2 to 4 and rewards 25 points. Index 4 is solid and
            // avoids the edge, while index 8 is solid only.
            Tile(0, 2, 3, p => p.addTimePercentage = 0.1f);
            Tile(1, 2, 4, p => p.pointsReward = 25);
            Tile(2, 2, 3, p => p.speedEffect = 1);
            Tile(3, 2, 3, p => p.speedEffect = -1);
            Tile(4, 1, 2, p => { p.isSolid = true; p.avoidEdge = true; });
            Tile(5, 1, 2, p => p.swapsTarget = true);
            Tile(6, 1, 2, p => p.freezeBall = true);
            Tile(7, 3, 4, p => { p.pointsReward = 10; p.cumulativeBonus = 100; });
            Tile(8, 2, 4, p => p.isSolid = true);
            // Only index 6 ("FreezeTile") carries the frost particle child, centred on the tile.
            GameObject frost = SceneKit.Ui("Frost", b.triggerBoxPrefab[6].transform, typeof(ParticleSystem), typeof(frozenParticles));
            frost.transform.localPosition = Vector3.zero;
            GameObject burst = SceneKit.UiPrefab("pointsBurst", typeof(ParticleSystem), typeof(Animator), typeof(deleteAfterAnimation));
            Animated(burst, "burst", 1f);
            // The burst is a separate prefab referenced only by index 7 ("CollectTile") as its
            // hitEffect.
            b.triggerBoxPrefab[7].GetComponent<targetPoint>().hitEffect = burst;
        }

        /// <summary>
        /// Requires Board and its filled triggerBoxPrefab array. Called earlier, the array lookup
        /// would hit null. The effect delegate runs after the spawn range is set.
        /// </summary>
        static void Tile(int index, int min, int max, Action<targetPoint> effect)
        {
            var tile = Board.triggerBoxPrefab[index].GetComponent<targetPoint>();
            tile.minSpawn = min;
            tile.maxSpawn = max;
            effect(tile);
        }

        /// <summary>
        /// The object must already carry an Animator. The length is stored in stateLengths under
        /// the state's name, so a second call with the same state overwrites it.
        /// </summary>
        static void Animated(GameObject go, string state, float length)
        {
            var animator = go.GetComponent<Animator>();
            animator.currentState = state;
            animator.stateLengths[state] = length;
        }

        /// <summary>
        /// Being generic, this returns the caller's own type, so a Text stays a Text for later use.
        /// </summary>
        static T Placed<T>(T component, float x, float y) where T : Component
        {
            component.transform.localPosition = new Vector3(x, y, 0);
            return component;
        }

        static partial void BuildPause()
        {
            // Resume: the play/pause icon button on the capsule, then the pause toggle.
            GameObject resume = SceneKit.Ui("ResumeButton", PauseCapsule.transform, typeof(Image), typeof(Button), typeof(pauseButton));
            resume.transform.localPosition = new Vector3(0, 0, 0);
            Image icon = SceneKit.Picture("Icon", resume.transform);
            var toggle = resume.GetComponent<pauseButton>();
            toggle.playImage = NewSprite("PlayIcon");
            toggle.pauseImage = NewSprite("PauseIcon");
            toggle.iconObject = icon.gameObject;
            // The icon starts showing the play sprite. pauseButton holds both sprites for
            // switching.
            icon.sprite = toggle.playImage;
            Button button = resume.GetComponent<Button>();
            // Listeners run in the order added: the icon toggle first, then the pause logic.
            button.onClick.AddListener(toggle.Press);
            button.onClick.AddListener(Pause.PauseButton);
            ResumeButton = resume;
            // Back to the museum: every panel out, then the save-slot screen (a museum panel) in. Offered by default; the
            // opening and closing cutscenes turn it off, other cutscenes and the campaign score screen back on.
            Pause.CanReturnMuseum = true;
            // The slot panel is fetched once, and its transitionIn is added after ReturnToMuseum
            // so it runs second.
            UIpanel slots = SlotPanel.GetComponent<UIpanel>();
            MuseumButton.GetComponent<Button>().onClick.AddListener(Pause.ReturnToMuseum);
            MuseumButton.GetComponent<Button>().onClick.AddListener(slots.transitionIn);
        }

        static void LinkBoard()
        {
            // This runs later from AfterBuild. The free-play panel is handed to three holders: the
            // board, the warning screen and its play button.
            Board.campaignScoreScreen = ScorePanel;
            Board.simpleScoreScreen = FreePlayScorePanel;
            Board.freePlayObject = FreePlayPanel;
            Warning.freePlayObject = FreePlayPanel;
            // This reaches the playButton through the object stored in Warning.playButton by
            // BuildWarningPanel.
            Warning.playButton.GetComponent<playButton>().freePlayObject = FreePlayPanel;
        }

        static void LookBoard(StringBuilder sb)
        {
            // The invariant culture keeps the decimal point as "." in the plant report whatever
            // the machine's locale.
            CultureInfo inv = CultureInfo.InvariantCulture;
            // With no hand HUD, hud stays null and the score line is skipped.
            var hud = HandHUD != null ? HandHUD.GetComponent<CanvasGroup>() : null;
            if (hud != null && hud.alpha > 0f && ScoreText != null && ScoreText.gameObject.activeInHierarchy)
                sb.AppendLine("hand HUD score: " + ScoreText.text);
            // A growthDuration of zero or less means no plant report at all.
            if (Plant != null && Plant.growthDuration > 0f)
            {
                int leaves = 0, flowers = 0;
                // Entries are read as object. Anything that is not a live GameObject yields null
                // here and is skipped.
                foreach (object o in Plant.leaves)
                {
                    var go = o as GameObject;
                    if (go == null) continue;
                    // An entry carrying flowerScript counts as a flower; every other GameObject
                    // counts as a leaf.
                    if (go.GetComponent<flowerScript>() != null) flowers++; else leaves++;
                }
                int outer = 0;
                foreach (object o in Plant.cheapPlants) if (o as GameObject != null) outer++;
                // The stem height is the plant's world y with two decimals; for example, 1.234
                // prints as "1.23".
                sb.AppendLine(string.Format(inv, "plant: stem {0:0.00} m high, {1} leaves, {2} flowers, {3} outer plants",
                    Plant.transform.position.y, leaves, flowers, outer));
            }
        }
    }
}
