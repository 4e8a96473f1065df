// The game scene's after-board panels built from code: the campaign and free-play score screens, the star,
// planet-complete (constellation sky), credits and surface-remain panels, and the free-play panel with its
// trigger and stage rows, mod palettes and the trigger fruit machine.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        public const int TriggerTypes = 10, FreePlayStages = 5;
        public static scoreScreen Score, FreePlayScore;
        public static freePlayScreen FreePlay;
        public static fruitMachineScript FruitMachine;

        /// <summary>
        /// Only hands building over to ScoreArea; BuildScore and BuildFreePlay each run every step
        /// of their part of the scene.
        /// </summary>
        static partial void BuildScore() => ScoreArea.BuildScore();

        static partial void BuildFreePlay() => ScoreArea.BuildFreePlay();

        /// <summary>
        /// Keeps the built parts in static fields so that LinkScore and LinkFreePlay, which run
        /// from AfterBuild, can wire in panels from other areas that may not exist yet while these
        /// builders run.
        /// </summary>
        static class ScoreArea
        {
            static readonly Color Gold = new Color(1f, 0.8f, 0.25f), Teal = new Color(0.25f, 0.75f, 0.9f), Grey = new Color(0.6f, 0.6f, 0.65f);
            /// <summary>
            /// These cutscene and move components are kept past building only because their
            /// cutscene, hub, planet and warning targets are set later, in LinkScore.
            /// </summary>
            static triggerCutscene scoreContinueCutscene, remainLeaveCutscene, completeCutscene;
            static movePanel remainLeaveMove, remainAgainMove, completeMove;
            static movePanel freeAgainMove, freeDoneMove, freePlayMove, freeBackMove;
            static starPanelScript star;

            /// <summary>
            /// None of the six builders reads another's fields, so their order only sets the order
            /// of creation. LinkScore dereferences every static field set here, so it must run
            /// after all of them, which the AfterBuild registration gives. LookScore joins the
            /// lookers that add to a panel's description.
            /// </summary>
            public static void BuildScore()
            {
                BuildCampaignScore();
                BuildFreePlayScore();
                BuildStarPanel();
                BuildPlanetComplete();
                BuildCredits();
                BuildSurfaceRemain();
                AfterBuild.Add(LinkScore);
                Lookers.Add(LookScore);
            }

            // ---- campaign score screen ----

            static void BuildCampaignScore()
            {
                // The scoreScreen component is read back from the panel's own GameObject.
                // environmentType 2 is shared with the star, planet-complete and surface-remain
                // panels; credits use 0 and free play uses 1.
                UIpanel panel = Panel("ScorePanel", typeof(scoreScreen));
                panel.isCampaignScoreScreen = true;
                panel.environmentType = 2;
                ScorePanel = panel.gameObject;
                Transform t = ScorePanel.transform;
                Score = ScorePanel.GetComponent<scoreScreen>();
                Score.puppeteerObject = PuppeteerObject;
                Score.plantObject = Plant.gameObject;
                Score.audioControllerScript = Audio;
                Score.cursorScriptLink = Cursor;

                // Title at y 340 and running score at y 280 sit above the completion ring, whose
                // centre is at y 40.
                Score.highScoreText = At(Term("Title", t, "UI_SCORE"), 0, 340).gameObject;
                Score.scoreText = At(SceneKit.Label("Score", t, "0"), 0, 280).gameObject;
                // The ring starts empty (fillAmount 0) and serves as both ringImage and
                // completionFill. The percentage label sits at the same y of 40, so it reads in
                // the ring's centre.
                Image ring = Picture("Ring", t, new Vector3(0, 40, 0));
                ((RectTransform)ring.transform).sizeDelta = new Vector2(500, 500);
                ring.fillAmount = 0f;
                Score.ringImage = ring;
                Score.completionFill = ring.gameObject;
                Score.completionText = At(SceneKit.Label("Completion", t, "0%"), 0, 40).gameObject;

                // Star and star-line prefabs are built once here and handed to the score screen.
                // Each star has an Animator and is tinted the same Gold as the star bar icon.
                GameObject starPrefab = SceneKit.UiPrefab("Star", typeof(Image), typeof(Animator));
                starPrefab.GetComponent<Image>().color = Gold;
                starPrefab.GetComponent<Image>().sprite = NewSprite("Star");
                Score.starPrefab = starPrefab;
                Score.starLinePrefab = SceneKit.UiPrefab("StarLine", typeof(Image));

                // The star bar sits at the lower left, with the star icon 40 to the left of its
                // centre and the count 40 to the right.
                GameObject bar = SceneKit.Ui("StarBar", t, typeof(Image), typeof(Animator));
                bar.transform.localPosition = new Vector3(-450, -240, 0);
                Picture("StarIcon", bar.transform, new Vector3(-40, 0, 0)).sprite = NewSprite("Star");
                Score.starTextObject = At(SceneKit.Label("Stars", bar.transform, "0"), 40, 0).gameObject;
                Score.starBar = bar;

                GameObject traits = SceneKit.Ui("Traits", t);
                traits.transform.localPosition = new Vector3(60, -240, 0);
                // All four arrays are sized for the five trait slots below. modItems is allocated
                // here but not filled by these builders.
                Score.modItems = new modItem[5];
                Score.plantTraits = new GameObject[5];
                Score.plantCosts = new GameObject[5];
                Score.plantStarIcons = new GameObject[5];
                for (int i = 0; i < 5; i++)
                {
                    // Slot x is -260 + 130 * i, giving -260, -130, 0, 130, 260, a row centred on
                    // the panel. go is declared inside the loop, so each click lambda captures its
                    // own slot rather than the last one.
                    paletteButton trait = PaletteButton(i.ToString(), traits.transform, new Vector2(-260 + 130 * i, 0));
                    GameObject go = trait.gameObject;
                    go.GetComponent<Button>().onClick.AddListener(() => Score.PressGeneBuy(go));
                    Score.plantTraits[i] = go;
                    // Under each slot the cost label at (15, -70) sits just right of its star icon
                    // at (-25, -70).
                    Score.plantCosts[i] = At(SceneKit.Label("Cost", go.transform, ""), 15, -70).gameObject;
                    Score.plantStarIcons[i] = Picture("StarIcon", go.transform, new Vector3(-25, -70, 0)).gameObject;
                }

                GameObject buttons = SceneKit.Ui("Buttons", t);
                buttons.transform.localPosition = new Vector3(0, -360, 0);
                // Leave-surface goes on the right at x 180 and stay-on-surface on the left at
                // -180.
                buttonScript next = StyledButton("ContinueButton", buttons.transform, "UI_BUTTON_LEAVESURFACE", Teal);
                next.transform.localPosition = new Vector3(180, 0, 0);
                // The movePanel is attached with pressOnClick false, so its Press is not on the
                // click. The click goes only to Score.LeaveScoreBoard with this button, and the
                // same holds for the remain button below.
                Move(next.gameObject, ScorePanel, false);
                // The cutscene on the continue button is not wired to the click either; its
                // cutscenePanelObject is filled in LinkScore.
                scoreContinueCutscene = next.gameObject.AddComponent<triggerCutscene>();
                scoreContinueCutscene.puppeteerObject = PuppeteerObject;
                next.GetComponent<Button>().onClick.AddListener(() => Score.LeaveScoreBoard(next.gameObject));
                Score.continueButton = next.gameObject;
                buttonScript remain = StyledButton("RemainButton", buttons.transform, "UI_BUTTON_STAYSURFACE", Gold);
                remain.transform.localPosition = new Vector3(-180, 0, 0);
                Move(remain.gameObject, ScorePanel, false);
                remain.GetComponent<Button>().onClick.AddListener(() => Score.LeaveScoreBoard(remain.gameObject));
                Score.remainButton = remain.gameObject;
            }

            /// <summary>
            /// The free-play board is a lighter scoreScreen with no campaign flag and no plant or
            /// cursor links. Each of its two buttons presses its own movePanel on click. LinkScore
            /// later points Play Again back to FreePlayPanel and Done to HubPanel.
            /// </summary>
            static void BuildFreePlayScore()
            {
                UIpanel panel = Panel("FreePlayScorePanel", typeof(scoreScreen));
                panel.environmentType = 2;
                FreePlayScorePanel = panel.gameObject;
                Transform t = FreePlayScorePanel.transform;
                FreePlayScore = FreePlayScorePanel.GetComponent<scoreScreen>();
                FreePlayScore.isLight = true;
                FreePlayScore.puppeteerObject = PuppeteerObject;
                FreePlayScore.audioControllerScript = Audio;
                // Title at y 200 and score at y 100, with the buttons at -200 below; there is no
                // ring or trait row on this panel.
                FreePlayScore.highScoreText = At(Term("Title", t, "UI_SCORE"), 0, 200).gameObject;
                FreePlayScore.scoreText = At(SceneKit.Label("Score", t, "0"), 0, 100).gameObject;
                buttonScript again = StyledButton("AgainButton", t, "UI_BUTTON_PLAYAGAIN", Gold);
                again.transform.localPosition = new Vector3(-180, -200, 0);
                freeAgainMove = Move(again.gameObject, FreePlayScorePanel);
                buttonScript done = StyledButton("DoneButton", t, "UI_BUTTON_DONE", Teal);
                done.transform.localPosition = new Vector3(180, -200, 0);
                freeDoneMove = Move(done.gameObject, FreePlayScorePanel);
            }

            // ---- star, planet-complete, credits, surface-remain ----

            static void BuildStarPanel()
            {
                // starScoreScreen marks this UIpanel as the star board. starPanelScript gets its
                // planet, hub and surface-remain targets in LinkScore.
                UIpanel panel = Panel("StarPanel", typeof(starPanelScript));
                panel.starScoreScreen = true;
                panel.environmentType = 2;
                StarPanel = panel.gameObject;
                star = StarPanel.GetComponent<starPanelScript>();
                star.puppeteerObject = PuppeteerObject;
                Term("Title", StarPanel.transform, "UI_TITLE_STARS").transform.localPosition = new Vector3(0, 250, 0);
                Picture("StarIcon", StarPanel.transform, new Vector3(-60, 60, 0)).sprite = NewSprite("Star");
                star.starText = At(SceneKit.Label("StarText", StarPanel.transform, ""), 60, 60).gameObject;
                // The accept button's label is a separate Term child (see TermButton). The click
                // calls star.Press only, because the movePanel is attached without pressOnClick.
                buttonScript accept = TermButton("ContinueButton", StarPanel.transform, "UI_ACCEPTSTARS_0", Gold, -200);
                Move(accept.gameObject, StarPanel, false);
                accept.GetComponent<Button>().onClick.AddListener(star.Press);
                star.continueButton = accept.gameObject;
            }

            static void BuildPlanetComplete()
            {
                // The panel shows the title, the constellation sky and a launch button. Launch
                // moves on through the take-off cutscene to the planet panel.
                UIpanel panel = Panel("PlanetCompletePanel", typeof(planetCompletePanelScript));
                panel.planetCompleteScreen = true;
                panel.environmentType = 2;
                PlanetCompletePanel = panel.gameObject;
                Transform t = PlanetCompletePanel.transform;
                Term("Title", t, "UI_TITLE_PLANETCOMPLETE").transform.localPosition = new Vector3(0, 250, 0);
                // The constellation sky: prototypeSphere spawns its stars into heroStars' particle system (made first, so heroStars.Start runs first).
                GameObject hero = SceneKit.Obj("HeroStars", t, typeof(ParticleSystem), typeof(heroStars));
                // The particle system does not play on creation; its particles are the ones
                // prototypeSphere spawns into it, and LookScore reports their count.
                hero.GetComponent<ParticleSystem>().playOnAwake = false;
                GameObject sky = SceneKit.Obj("Constellations", t, typeof(prototypeSphere));
                var sphere = sky.GetComponent<prototypeSphere>();
                sphere.heroStarsObject = hero;
                // The constellation lines use a fresh 16x16 texture named for them.
                sphere.prototypeLineTex = new Texture2D(16, 16) { name = "ConstellationLine" };
                sphere.colour = new Color(0.7f, 0.8f, 1f, 0.5f);
                sphere.thickness = 2f;
                sphere.size = 10f;
                sphere.distance = 180f;
                sphere.count = 12;
                sphere.minSize = 0.1f;
                sphere.maxSize = 0.4f;
                sphere.nonAlignedStarDensity = 200;
                // There are four star tints, the last being the same Gold as the score-screen
                // stars.
                sphere.starColours = new Color[] { Color.white, new Color(1f, 0.9f, 0.7f), new Color(0.7f, 0.8f, 1f), Gold };
                // Launch: the take-off cutscene (controls to press in the capsule), then planet choice.
                buttonScript launch = TermButton("ContinueButton", t, "UI_LAUNCH_0", Teal, -250);
                // One click runs completeCutscene.Press and then completeMove.Press, in the order
                // added. LinkScore sends the move to CutscenePanel and the cutscene on to
                // PlanetPanel.
                completeMove = Move(launch.gameObject, PlanetCompletePanel, false);
                completeCutscene = ProfileKit.Cutscene(launch.gameObject, "takeoff");
                launch.GetComponent<Button>().onClick.AddListener(completeCutscene.Press);
                launch.GetComponent<Button>().onClick.AddListener(completeMove.Press);
                PlanetCompletePanel.GetComponent<planetCompletePanelScript>().continueButton = launch.gameObject;
            }

            static void BuildCredits()
            {
                // Credits use a bare UIpanel with no script and environmentType 0, plus a timed
                // transition of 30.
                UIpanel panel = Panel("CreditsPanel");
                panel.environmentType = 0;
                panel.autoTimedTransition = 30f;
                CreditsPanel = panel.gameObject;
                Term("Title", CreditsPanel.transform, "UI_TITLE_CREDITS").transform.localPosition = new Vector3(0, 300, 0);
                Term("Credits", CreditsPanel.transform, "UI_CREDITS").transform.localPosition = new Vector3(0, 50, 0);
                buttonScript done = StyledButton("DoneButton", CreditsPanel.transform, "UI_BUTTON_DONE", Teal);
                done.transform.localPosition = new Vector3(0, -300, 0);
                // Assignment runs right to left: panel.nextPanel gets SlotPanel first, then the
                // done button's movePanel gets the same value. The timer and the button therefore
                // lead to the same panel. SlotPanel is read here at build time, not in LinkScore,
                // so it must already be built.
                Move(done.gameObject, CreditsPanel).nextPanel = panel.nextPanel = SlotPanel;
            }

            static void BuildSurfaceRemain()
            {
                // The surface-remain panel offers play again or leave. Its move targets are set in
                // LinkScore: again goes to WarningPanel, and leave goes to CutscenePanel, whose
                // "enter" cutscene then goes on to HubPanel.
                UIpanel panel = Panel("SurfaceRemainPanel");
                panel.environmentType = 2;
                SurfaceRemainPanel = panel.gameObject;
                Transform t = SurfaceRemainPanel.transform;
                Term("Title", t, "UI_TITLE_SURFACEREMAIN").transform.localPosition = new Vector3(0, 250, 0);
                buttonScript again = StyledButton("PlayAgainButton", t, "UI_BUTTON_PLAYAGAIN", Gold);
                again.transform.localPosition = new Vector3(-180, -200, 0);
                remainAgainMove = Move(again.gameObject, SurfaceRemainPanel);
                buttonScript leave = StyledButton("LeaveButton", t, "UI_BUTTON_LEAVESURFACE", Teal);
                leave.transform.localPosition = new Vector3(180, -200, 0);
                remainLeaveMove = Move(leave.gameObject, SurfaceRemainPanel, false);
                remainLeaveCutscene = ProfileKit.Cutscene(leave.gameObject, "enter");
                // The cutscene's Press is added before the move's Press, so it runs first on the
                // same click, as with the launch button.
                leave.GetComponent<Button>().onClick.AddListener(remainLeaveCutscene.Press);
                leave.GetComponent<Button>().onClick.AddListener(remainLeaveMove.Press);
            }

            // ---- free play ----

            public static void BuildFreePlay()
            {
                // Sets up the free-play screen script and its links: the trigger and stage rows,
                // five mod palettes, a buy-for-stars button, the fruit machine, and play and back
                // buttons. LinkFreePlay and LookFreePlay are registered at the end.
                UIpanel panel = Panel("FreePlayPanel", typeof(freePlayScreen));
                panel.isFreePlay = true;
                panel.environmentType = 1;
                FreePlayPanel = panel.gameObject;
                Transform t = FreePlayPanel.transform;
                FreePlay = FreePlayPanel.GetComponent<freePlayScreen>();
                FreePlay.puppeteerObject = PuppeteerObject;
                FreePlay.unknownSprite = UnknownSprite;
                FreePlay.cursorScriptLink = Cursor;
                // Plant gets a link back to this panel.
                Plant.freePlayObject = FreePlayPanel;

                Term("Title", t, "UI_TITLE_FREEPLAY").transform.localPosition = new Vector3(-150, 370, 0);
                Term("HighScoreLabel", t, "UI_HIGHSCORE").transform.localPosition = new Vector3(300, 370, 0);
                // The shared high-score text is moved into this panel with worldPositionStays
                // false. The local position set next is therefore relative to the panel, 120 right
                // of its label.
                HighScoreText.transform.SetParent(t, false);
                HighScoreText.transform.localPosition = new Vector3(420, 370, 0);

                // Trigger (gene) and stage rows: SetUpScreen puts their selectors at (35 + index * 85, -145).
                Transform genes = Row("Triggers", t, "UI_FREEPLAY_TRIGGER", 420, out FreePlay.geneSelector);
                for (int i = 0; i < TriggerTypes; i++)
                {
                    paletteButton gene = PaletteButton(i.ToString(), genes, new Vector2(35 + i * 85, -145), false);
                    gene.SetImage(NewSprite("Trigger" + i));
                    gene.GetComponent<Button>().onClick.AddListener(() => FreePlay.PressGene(gene.gameObject));
                }
                Transform stages = Row("Stages", t, "UI_FREEPLAY_STAGE", 300, out FreePlay.stageSelector);
                // Stages run from 1 to 5, and s doubles as name and label. Positions use s - 1, so
                // stage 1 shares trigger 0's x of 35 and stage 5 sits at 375.
                for (int s = 1; s <= FreePlayStages; s++)
                {
                    paletteButton stage = PaletteButton(s.ToString(), stages, new Vector2(35 + (s - 1) * 85, -145), false);
                    SceneKit.Label("Label", stage.transform, s.ToString());
                    stage.GetComponent<Button>().onClick.AddListener(() => FreePlay.PressStage(stage.gameObject));
                }

                // Mod palettes: button k of a palette is the k-th mod of that kind in puppeteer.modObjects, named "k".
                FreePlay.stemButtons = Palette("StemPalette", t, "UI_FREEPLAY_STEMCOLOUR", 40, out FreePlay.stemSelector, b => FreePlay.PressStem(b));
                FreePlay.leafColourButtons = Palette("LeafColourPalette", t, "UI_FREEPLAY_LEAFCOLOUR", -50, out FreePlay.leafColourSelector, b => FreePlay.PressLeafColour(b));
                FreePlay.leafShapeButtons = Palette("LeafShapePalette", t, "UI_FREEPLAY_LEAFSHAPE", -140, out FreePlay.leafShapeSelector, b => FreePlay.PressLeafShape(b));
                FreePlay.flowerColourButtons = Palette("FlowerColourPalette", t, "UI_FREEPLAY_FLOWERCOLOUR", -230, out FreePlay.flowerColourSelector, b => FreePlay.PressFlowerColour(b));
                FreePlay.flowerShapeButtons = Palette("FlowerShapePalette", t, "UI_FREEPLAY_FLOWERSHAPE", -320, out FreePlay.flowerShapeSelector, b => FreePlay.PressFlowerShape(b));

                // A mod on sale for stars: its label shows the cost, then the stars left; the palettes then show the bought mod.
                GameObject buy = SceneKit.Btn("BuyButton", t).gameObject;
                buy.transform.localPosition = new Vector3(-20, -400, 0);
                var forStars = buy.AddComponent<buyForStars>();
                forStars.puppeteerObject = PuppeteerObject;
                forStars.mod = Mods[LeafColourMods[1]];
                forStars.textObject = At(SceneKit.Label("Cost", buy.transform, forStars.mod.GetComponent<modItem>().starCost.ToString()), 0, 0).gameObject;
                buy.GetComponent<Button>().onClick.AddListener(forStars.Press);
                buy.GetComponent<Button>().onClick.AddListener(FreePlay.SetUpScreen);

                BuildFruitMachine(t);

                // Play runs SetUpGameplay before its movePanel's Press, since both are added as
                // listeners. LinkFreePlay sends that move to WarningPanel and the back button to
                // HubPanel.
                buttonScript play = StyledButton("PlayButton", t, "UI_BUTTON_PLAY", Gold);
                play.transform.localPosition = new Vector3(420, -360, 0);
                freePlayMove = Move(play.gameObject, FreePlayPanel, false);
                play.GetComponent<Button>().onClick.AddListener(FreePlay.SetUpGameplay);
                play.GetComponent<Button>().onClick.AddListener(freePlayMove.Press);
                buttonScript back = StyledButton("BackButton", t, "UI_BUTTON_BACK", Grey);
                back.transform.localPosition = new Vector3(180, -360, 0);
                freeBackMove = Move(back.gameObject, FreePlayPanel);
                AfterBuild.Add(LinkFreePlay);
                Lookers.Add(LookFreePlay);
            }

            static void BuildFruitMachine(Transform panel)
            {
                // The fruit machine is a 320x440 image at (400, 20) on the free-play panel. The
                // ten trigger lines are stacked down it, 40 apart.
                GameObject machine = SceneKit.Ui("FruitMachine", panel, typeof(Image));
                machine.transform.localPosition = new Vector3(400, 20, 0);
                ((RectTransform)machine.transform).sizeDelta = new Vector2(320, 440);
                FruitMachine = machine.AddComponent<fruitMachineScript>();
                FruitMachine.puppeteerObject = PuppeteerObject;
                FruitMachine.scrollSpeed = 0.1f;
                // The selected bar, 300x36, sits at y 180, the same height as trigger 0's line.
                FruitMachine.selectedBar = Picture("SelectedBar", machine.transform, new Vector3(0, 180, 0)).gameObject;
                ((RectTransform)FruitMachine.selectedBar.transform).sizeDelta = new Vector2(300, 36);
                FruitMachine.triggerTexts = new GameObject[TriggerTypes];
                FruitMachine.rankIcons = new GameObject[TriggerTypes];
                FruitMachine.rankCounts = new GameObject[TriggerTypes];
                FruitMachine.rankRequirements = new int[TriggerTypes];
                // For each trigger, the inner loop finds the first level whose unlock count is at
                // least i, and it stops at the last index. For example, with counts {1, 3, 6}:
                // trigger 0 gives 0, trigger 2 gives 1, and trigger 9 stops at 2. An empty array
                // gives 0 for every trigger.
                int[] unlocks = Puppeteer.cellUnlockLevels;
                for (int i = 0; i < TriggerTypes; i++)
                {
                    // Trigger i is in play from the first level whose cell unlock count reaches it (rising with i, as the script needs).
                    int level = 0;
                    while (level < unlocks.Length - 1 && unlocks[level] < i) level++;
                    FruitMachine.rankRequirements[i] = level;
                    // y runs from 180 for trigger 0 down to -180 for trigger 9. Trigger 0 uses the
                    // "none" title term, and the others use their numbered term. Each rank icon
                    // and its count share the spot at x -120.
                    float y = 180 - 40 * i;
                    FruitMachine.triggerTexts[i] = At(Term("Trigger" + i, machine.transform, i == 0 ? "UI_TITLE_TRIGGERNONE" : "UI_TRIGGER_TITLE_" + i), 30, y).gameObject;
                    FruitMachine.rankIcons[i] = Picture("Rank" + i, machine.transform, new Vector3(-120, y, 0)).gameObject;
                    FruitMachine.rankCounts[i] = At(SceneKit.Label("RankCount" + i, machine.transform, ""), -120, y).gameObject;
                }
                // Spin calls SetUpFruitMachine, and the stop button's click calls EndFruitMachine.
                // Both are Teal buttons from Btn.
                Btn("SpinButton", machine.transform, "UI_BUTTON_SPIN", -80, -250, FruitMachine.SetUpFruitMachine);
                // Off to the side until a spin starts (SetUpFruitMachine brings it to x = 0).
                FruitMachine.stopSpinButton = Btn("StopButton", machine.transform, "UI_BUTTON_STOP", 10000, -250, FruitMachine.EndFruitMachine);
            }

            // ---- links to other areas' panels (run after every hook) ----

            static void LinkScore()
            {
                // Runs after every build hook, so all panels named here exist, or are null if
                // never built. Each assignment only fills a reference.
                Score.hubPanel = HubPanel;
                Score.cutscenePanel = CutscenePanel;
                Score.creditsPanel = CreditsPanel;
                Score.surfaceRemainPanel = SurfaceRemainPanel;
                Score.starPanel = StarPanel;
                Score.planetCompletePanel = PlanetCompletePanel;
                Score.voHandlerScript = VoHandler;
                // Chained assignment gives all three cutscenes the same CutscenePanel.
                scoreContinueCutscene.cutscenePanelObject = remainLeaveCutscene.cutscenePanelObject = completeCutscene.cutscenePanelObject = CutscenePanel;
                remainLeaveCutscene.afterCutscenePanel = HubPanel;
                remainLeaveMove.nextPanel = CutscenePanel;
                remainAgainMove.nextPanel = WarningPanel;
                completeMove.nextPanel = CutscenePanel;
                completeCutscene.afterCutscenePanel = PlanetPanel;
                star.planetPanel = PlanetPanel;
                star.hubPanel = HubPanel;
                star.surfaceRemainPanel = SurfaceRemainPanel;
                freeAgainMove.nextPanel = FreePlayPanel;
                freeDoneMove.nextPanel = HubPanel;
            }

            static void LinkFreePlay()
            {
                // The play move and the panel's trigger-warning link both point at WarningPanel.
                FreePlay.gameplayPanel = GameplayPanel;
                FreePlay.triggerWarningPanel = WarningPanel;
                freePlayMove.nextPanel = WarningPanel;
                freeBackMove.nextPanel = HubPanel;
                // Free play is reached from the hub (the ship's command room), whose rank unlocks the triggers.
                if (HubPanel == null) return;
                // The null check above skips only this hub entry button; the links before it are
                // always set. The button presses its own movePanel on click to open FreePlayPanel.
                buttonScript open = StyledButton("FreePlayButton", HubPanel.transform, "UI_BUTTON_FREEPLAY", Gold);
                open.transform.localPosition = new Vector3(-480, -320, 0);
                Move(open.gameObject, HubPanel).nextPanel = FreePlayPanel;
            }

            // ---- look: what Describe does not show ----

            static void LookScore(StringBuilder sb)
            {
                // Adds text about the current panel only when it is the campaign board or the
                // planet-complete panel; any other panel adds nothing.
                UIpanel current = Puppeteer.CurrentPanel;
                if (current == null) return;
                if (current.gameObject == ScorePanel && Score.stars != null)
                {
                    int lit = 0, ahead = 0, passed = 0;
                    // Stars are sorted by image alpha: 1 or more counts as earned, above 0 as
                    // ahead, and the rest as passed. For example, alphas 1, 1, 0.5, 0 read "2
                    // earned, 1 ahead, 1 passed before". Entries that are not GameObjects are
                    // skipped.
                    for (int i = 0; i < Score.stars.length; i++)
                    {
                        var s = Score.stars[i] as GameObject;
                        if (s == null) continue;
                        float a = s.GetComponent<Image>().color.a;
                        if (a >= 1f) lit++; else if (a > 0f) ahead++; else passed++;
                    }
                    sb.AppendLine("stars: " + lit + " earned, " + ahead + " ahead, " + passed + " passed before");
                    string bar = Score.starBar.GetComponent<Animator>().currentState;
                    // The star-bar line is added only when the reported state is non-empty.
                    if (!string.IsNullOrEmpty(bar)) sb.AppendLine("star bar: " + bar);
                }
                if (current.gameObject == PlanetCompletePanel)
                {
                    var sky = PlanetCompletePanel.GetComponentInChildren<heroStars>();
                    // The count is of particles alive in heroStars' system right now.
                    if (sky != null) sb.AppendLine("constellations: " + sky.GetComponent<ParticleSystem>().particleCount + " stars");
                }
            }

            static void LookFreePlay(StringBuilder sb)
            {
                UIpanel current = Puppeteer.CurrentPanel;
                // Reports nothing unless free play is the current panel. While scrolling it names
                // the trigger shown. Once still, it reports a stop only when the next line's text
                // alpha is 0. The modulo wraps trigger 9 to check trigger 0.
                if (current == null || current.gameObject != FreePlayPanel) return;
                var m = FruitMachine;
                if (m.scrolling) sb.AppendLine("fruit machine: spinning, on " + TriggerTerm(m.currentTrigger));
                else if (m.triggerTexts[(m.currentTrigger + 1) % TriggerTypes].GetComponent<Text>().color.a == 0f)
                    sb.AppendLine("fruit machine: stopped on " + TriggerTerm(m.currentTrigger));
            }

            /// <summary>
            /// Returns the text shown on trigger line i, which must be from 0 to TriggerTypes - 1.
            /// </summary>
            static string TriggerTerm(int i) => FruitMachine.triggerTexts[i].GetComponent<Text>().text;

            // ---- builders ----

            static T At<T>(T c, float x, float y) where T : Component
            {
                // Sets the local position with z kept at 0 and returns the same component, so
                // calls can wrap a builder inline.
                c.transform.localPosition = new Vector3(x, y, 0);
                return c;
            }

            static movePanel Move(GameObject button, GameObject panel, bool pressOnClick = true)
            {
                // The movePanel starts from panel. When pressOnClick is true its Press goes on the
                // click; otherwise the caller wires or triggers it. Callers set nextPanel on the
                // returned component.
                var move = button.AddComponent<movePanel>();
                move.currentPanel = panel;
                move.puppeteerObject = PuppeteerObject;
                if (pressOnClick) button.GetComponent<Button>().onClick.AddListener(move.Press);
                return move;
            }

            // A coloured button whose label term is set by its panel's script (so the button itself keeps no term).
            static buttonScript TermButton(string name, Transform parent, string term, Color colour, float y)
            {
                // A null term leaves the button itself without a label term; the Term child
                // becomes textObject, which the panel's script can retitle.
                buttonScript button = StyledButton(name, parent, null, colour);
                button.transform.localPosition = new Vector3(0, y, 0);
                button.textObject = Term("Label", button.transform, term).gameObject;
                return button;
            }

            static GameObject Btn(string name, Transform parent, string term, float x, float y, UnityEngine.Events.UnityAction onClick)
            {
                // Every Btn is Teal, and its onClick is passed straight to StyledButton.
                buttonScript button = StyledButton(name, parent, term, Teal, onClick);
                button.transform.localPosition = new Vector3(x, y, 0);
                return button.gameObject;
            }

            // A palette-style button: its Image is the paletteButton's surface, a click plays its sound; hover shows the mod's
            // tooltip (mod buttons only: the trigger and stage buttons name no mod).
            static paletteButton PaletteButton(string name, Transform parent, Vector2 position, bool modTooltip = true)
            {
                // The button is 70x70, placed by anchoredPosition rather than localPosition.
                // ClickSound is its first listener, so it plays before any handler added later.
                GameObject go = SceneKit.Ui(name, parent, typeof(Image));
                ((RectTransform)go.transform).anchoredPosition = position;
                ((RectTransform)go.transform).sizeDelta = new Vector2(70, 70);
                var button = go.AddComponent<Button>();
                var palette = go.AddComponent<paletteButton>();
                palette.surface = go;
                palette.audioControllerScript = Audio;
                palette.cursorScriptLink = Cursor;
                button.onClick.AddListener(palette.ClickSound);
                // Trigger and stage buttons return here without the EventTrigger, so only mod
                // buttons get hover enter and exit.
                if (!modTooltip) return palette;
                var hover = go.AddComponent<EventTrigger>();
                Wire(hover, EventTriggerType.PointerEnter, palette.OnHover);
                Wire(hover, EventTriggerType.PointerExit, palette.OnUnHover);
                return palette;
            }

            static Transform Row(string name, Transform panel, string term, float y, out GameObject selector)
            {
                // A row starts at x -560 with its label 60 left of the first slot. The selector,
                // 84x84 and 14 larger than a button, starts on slot 0 at (35, -145).
                Transform row = SceneKit.Ui(name, panel).transform;
                row.localPosition = new Vector3(-560, y, 0);
                At(Term("Label", row, term), -60, -145);
                selector = Picture("Selector", row, new Vector3(35, -145, 0)).gameObject;
                ((RectTransform)selector.transform).sizeDelta = new Vector2(84, 84);
                return row;
            }

            static GameObject[] Palette(string name, Transform panel, string term, float y, out GameObject selector, Action<GameObject> press)
            {
                Transform row = Row(name, panel, term, y + 145, out selector);
                // Each palette has four buttons, named "0" to "3", using the same 85 spacing as
                // the trigger row.
                var buttons = new GameObject[4];
                for (int i = 0; i < buttons.Length; i++)
                {
                    paletteButton entry = PaletteButton(i.ToString(), row, new Vector2(35 + i * 85, -145));
                    GameObject go = entry.gameObject;
                    // The tick starts hidden in the button's top-right corner; plantListEntry
                    // holds it.
                    GameObject tick = Picture("Tick", go.transform, new Vector3(25, 25, 0)).gameObject;
                    tick.SetActive(false);
                    go.AddComponent<plantListEntry>().tickObject = tick;
                    // go is fresh each iteration, so each button passes itself to the palette's
                    // press handler.
                    go.GetComponent<Button>().onClick.AddListener(() => press(go));
                    buttons[i] = go;
                }
                return buttons;
            }
        }
    }
}
