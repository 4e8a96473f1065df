// The journey between planets: the planet-choice panel (planetSelect, planetScroller, the eight planetScript globes,
// the warp), the cutscene panel (cutsceneHandler, its prompts, arrows and interaction control) with the cutscene
// prefabs and the capsule controls to point at, the typed dialogue panel (cutscenePanel), the voice handler with its
// subtitles and the ambient music mix (musicHandler).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        public static planetSelect PlanetSelect;
        public static cutsceneHandler Cutscenes;               // on "pan_Cutscene" (handHandleScript finds it by that name)
        public static cutscenePanel Dialogue;
        public static voHandler VoHandler;
        public static musicHandler AmbientMusic;
        public static AudioMixer AmbientMixer;
        // The capsule controls by id (0 navigation .. 5 environment): names of the objects to point at.
        public static readonly string[] CapsuleControls = { "Navigation", "LandingGear", "Stabilizers", "Thrust", "Steering", "Environment" };

        /// <summary>
        /// The three partial builders of GameScene only forward to JourneyArea, which keeps its own
        /// private state.
        /// </summary>
        static partial void BuildPlanets() => JourneyArea.BuildPlanets();

        static partial void BuildCutscenes() => JourneyArea.BuildCutscenes();

        static partial void BuildMusicAndVoice() => JourneyArea.BuildMusicAndVoice();

        /// <summary>
        /// Holds the movePanel and triggerCutscene references that the build methods create and
        /// LinkJourney later completes with nextPanel and panel targets. LinkJourney must therefore
        /// run after BuildPlanets and BuildCutscenes.
        /// </summary>
        static class JourneyArea
        {
            // Yaw of each control (by id) round the seat: the centre of the cursor sector cutsceneHandler maps to that id.
            static readonly float[] ControlYaws = { 315f, 0f, 45f, 135f, 180f, 225f };
            // Gesture and sound lengths of each control's animation (cutsceneHandler.InteractionPress).
            static readonly string[] ControlAnimations = { "navigation", "landing gear", "stabilizers", "thrust", "steering", "environment" };
            /// <summary>
            /// The three arrays are indexed by control id like CapsuleControls. BuildCutscenes
            /// registers "CapsuleInterior_" plus each animation name with its duration; for
            /// example, id 1 gives "CapsuleInterior_landing gear" at 13.967.
            /// </summary>
            static readonly float[] ControlDurations = { 7.967f, 13.967f, 9.967f, 6f, 6f, 7.567f };
            /// <summary>
            /// Green is used for the warp button and grey for back and skip.
            /// </summary>
            static readonly Color Green = new Color(0.3f, 0.75f, 0.35f, 1f), Grey = new Color(0.5f, 0.5f, 0.5f, 1f);

            /// <summary>
            /// Set in BuildPlanets. LinkJourney later gives it the cutscene panel and the panel to
            /// show afterwards.
            /// </summary>
            static triggerCutscene landingTrigger;
            /// <summary>
            /// Created in BuildPlanets and BuildDialogue with only currentPanel set; their
            /// nextPanel comes from LinkJourney.
            /// </summary>
            static movePanel toCutscene, planetBack, dialogueSkip;

            // ---- planet choice and warp ----

            public static void BuildPlanets()
            {
                // The planet panel itself carries planetSelect, a movePanel and a triggerCutscene.
                // The last two are configured at the end of this method.
                UIpanel panel = Panel("PlanetPanel", typeof(planetSelect), typeof(movePanel), typeof(triggerCutscene));
                panel.planetScreen = true;
                panel.environmentType = 1;
                PlanetPanel = panel.gameObject;
                Transform t = PlanetPanel.transform;
                Term("Title", t, "UI_TITLE_CHOOSEPLANET").transform.localPosition = new Vector3(0, 330, 0);

                // The chained assignment stores the component both in the static PlanetSelect and
                // in the local used below.
                var select = PlanetSelect = PlanetPanel.GetComponent<planetSelect>();
                select.puppeteerObject = PuppeteerObject;
                select.surfaceGeneratorObject = SurfaceGen.gameObject;
                select.audioControllerScript = Audio;
                select.cursorPivotObject = Cursor.gameObject;
                select.canvasObject = Canvas.gameObject;
                select.scaleMiltiplier = 1f;
                select.minPlanetSize = 0.6f;
                select.maxPlanetSize = 1.2f;
                select.minMoonSize = 0.1f;
                select.maxMoonSize = 0.25f;
                select.minMoonCount = 1f;              // SavePlanet reads the first moon, so every planet has one
                select.maxMoonCount = 3f;
                select.maxMoonOrbit = 0.6f;
                select.minMoonSpeed = 10f;
                select.maxMoonSpeed = 40f;
                select.maxRingSize = 0.8f;
                select.ringOdds = 3;
                select.ringRolls = 2;
                select.minSylables = 2;
                select.maxSylables = 6;
                // The syllable range of 2 to 6 and these two pools are passed to planetSelect
                // unchanged.
                select.vowelSounds = new[] { "a", "e", "i", "o", "u", "ae", "ou", "y" };
                select.consonantSounds = new[] { "b", "d", "k", "l", "m", "n", "r", "s", "t", "v", "z", "th", "x" };
                // The minimum and maximum travel times are passed to planetSelect unchanged.
                select.minTime = 4;
                select.maxTime = 60;
                select.warpDuration = 6f;
                select.planetPrefab = PlanetPrefab();
                select.moonPrefab = SceneKit.Prefab("PlanetMoon");
                // The moon prefab gets a mesh child at its origin. Its mesh is named
                // "MoonBodyMesh" by MeshPart.
                MeshPart("MoonBody", select.moonPrefab.transform, Vector3.zero);
                select.ringPrefab = SceneKit.Prefab("PlanetRing", typeof(MeshFilter), typeof(MeshRenderer));
                select.ringPrefab.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube("RingDisc");
                select.snowPrefab = Particles("PlanetSnow", Vector3.zero);
                select.windPrefab = Particles("PlanetWind", new Vector3(0, 0.05f, 0));
                select.shootingStarsPrefab = Particles("PlanetShootingStars", new Vector3(0, 0.4f, 0));

                // What the chosen planet offers: name, travel time and its trigger cell (hidden for cell 0).
                GameObject info = SceneKit.Ui("PlanetInfo", t);
                select.planetName = Placed(SceneKit.Label("PlanetName", info.transform), 0, 200).gameObject;
                Placed(Term("TravelTimeLabel", info.transform, "UI_TRAVELTIME"), -120, 130);
                select.planetTime = Placed(SceneKit.Label("TravelTime", info.transform), 120, 130).gameObject;
                // The container at y 20 holds the icon at x -200, the name at 0 and the bonus at
                // 200, so hiding it hides all three.
                select.cellContainer = SceneKit.Ui("Cell", info.transform);
                select.cellContainer.transform.localPosition = new Vector3(0, 20, 0);
                select.cellIconSlot = Picture("CellIcon", select.cellContainer.transform, new Vector3(-200, 0, 0));
                Text cellName = Placed(SceneKit.Label("CellName", select.cellContainer.transform), 0, 0);
                // Localize is added because the name is set from the cellNameStrings keys, not
                // from literal text.
                cellName.gameObject.AddComponent<Localize>();
                select.cellTextSlot = cellName.gameObject;
                select.cellMultiplierSlot = Placed(SceneKit.Label("CellBonus", select.cellContainer.transform), 200, 0).gameObject;
                select.cellNameStrings = new string[9];
                select.cellPlusStrings = new string[9];
                select.cellIcons = new Sprite[9];
                // These are defaults. i = 0 gives "+0%" and "Trigger1Icon", and i = 8 gives
                // "+200%". LinkJourney replaces each slot from the warning screen where that
                // screen exists.
                for (int i = 0; i < 9; i++)
                {
                    select.cellNameStrings[i] = "UI_TRIGGER_TITLE_" + (i + 1);
                    select.cellPlusStrings[i] = "+" + (25 * i) + "%";
                    select.cellIcons[i] = NewSprite("Trigger" + (i + 1) + "Icon");
                }

                // Warp is wired as the click handler. The button is then placed at the bottom
                // centre, 300 x 90.
                buttonScript warp = StyledButton("WarpButton", t, "UI_BUTTON_WARP", Green, select.Warp);
                Size(warp.gameObject, 0, -250, 300, 90);
                buttonScript back = StyledButton("PlanetBack", t, "UI_BUTTON_BACK", Grey);
                Size(back.gameObject, -400, -250, 200, 90);
                planetBack = back.gameObject.AddComponent<movePanel>();
                planetBack.currentPanel = PlanetPanel;
                planetBack.puppeteerObject = PuppeteerObject;
                Button backButton = back.GetComponent<Button>();
                // Listeners fire in this order: backClick, endPlanetSelect, then the movePanel
                // press that leaves the panel.
                backButton.onClick.AddListener(select.backClick);
                backButton.onClick.AddListener(select.endPlanetSelect);
                backButton.onClick.AddListener(planetBack.Press);

                // The warp: progress bar shown while the info and buttons hide.
                GameObject progress = SceneKit.Ui("WarpProgress", t);
                Placed(Term("WarpLabel", progress.transform, "UI_WARPING"), 0, 60);
                select.warpFill = Picture("WarpFill", progress.transform, new Vector3(0, -20, 0));
                ((RectTransform)select.warpFill.transform).sizeDelta = new Vector2(600, 40);
                // While warping, the info block and both buttons are hidden and only the progress
                // block is shown.
                select.hideWhenWarping = new[] { info, warp.gameObject, back.gameObject };
                select.showWhenWarping = new[] { progress };

                // The scroller eases the planet camera onto a planet; dragging it moves that camera.
                GameObject planetCamera = SceneKit.Obj("PlanetCamera", null, typeof(Camera), typeof(planetCameraScript));
                planetCamera.GetComponent<Camera>().enabled = false;
                planetCamera.GetComponent<planetCameraScript>().cameraBox = new Vector2(0, 400);
                GameObject scrollerObject = SceneKit.Ui("PlanetScroller", t, typeof(ScrollRect), typeof(EventTrigger), typeof(planetScroller));
                ((RectTransform)scrollerObject.transform).sizeDelta = new Vector2(1000, 300);
                scrollerObject.transform.localPosition = new Vector3(0, -100, 0);
                var scroller = scrollerObject.GetComponent<planetScroller>();
                scroller.planetCameraObject = planetCamera;
                scroller.planetSelectObject = PlanetPanel;
                var trigger = scrollerObject.GetComponent<EventTrigger>();
                Wire(trigger, EventTriggerType.BeginDrag, scroller.BeginDrag);
                Wire(trigger, EventTriggerType.EndDrag, scroller.EndDrag);
                // Every ScrollRect value change goes to ScrollPlanets, while drag begin and end go
                // through the EventTrigger entries above.
                scrollerObject.GetComponent<ScrollRect>().onValueChanged.AddListener(scroller.ScrollPlanets);

                // EndWarp: this panel moves on to the cutscene panel and starts a landing cutscene.
                toCutscene = PlanetPanel.GetComponent<movePanel>();
                toCutscene.currentPanel = PlanetPanel;
                toCutscene.puppeteerObject = PuppeteerObject;
                landingTrigger = PlanetPanel.GetComponent<triggerCutscene>();
                landingTrigger.cutsceneType = "landing";
                landingTrigger.puppeteerObject = PuppeteerObject;

                // Four music ids are registered with length 0 and the last flag true, unlike the
                // sfx and voice sounds.
                foreach (string id in new[] { "landing", "takeoff", "discovery", "closing" }) AddSound("music", id, 0f, true);
                AfterBuild.Add(LinkJourney);
                Lookers.Add(LookJourney);
            }

            static GameObject PlanetPrefab()
            {
                GameObject planet = SceneKit.Prefab("Planet", typeof(MeshFilter), typeof(MeshRenderer), typeof(planetScript));
                planet.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube("PlanetSphere");
                planet.GetComponent<MeshRenderer>().sharedMaterial = NewMaterial("PlanetVertexColour");
                // aboveLight is given an alpha of 0.
                planet.GetComponent<planetScript>().aboveLight = new Color(0.3f, 0.3f, 0.25f, 0f);
                return planet;
            }

            /// <summary>
            /// Particle prefabs differ only in name and local offset.
            /// </summary>
            static GameObject Particles(string name, Vector3 position)
            {
                GameObject go = SceneKit.Prefab(name, typeof(ParticleSystem));
                go.transform.localPosition = position;
                return go;
            }

            /// <summary>
            /// The mesh is named after the part plus "Mesh"; for example, "Lander" gets
            /// "LanderMesh".
            /// </summary>
            static GameObject MeshPart(string name, Transform parent, Vector3 position)
            {
                GameObject go = SceneKit.Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
                go.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube(name + "Mesh");
                go.transform.localPosition = position;
                return go;
            }

            /// <summary>
            /// This is the same helper as GameScene.Placed, declared inside JourneyArea.
            /// </summary>
            static T Placed<T>(T c, float x, float y) where T : Component
            {
                c.transform.localPosition = new Vector3(x, y, 0);
                return c;
            }

            /// <summary>
            /// Sets position and size together. The cast requires a RectTransform and throws
            /// InvalidCastException on a plain Transform.
            /// </summary>
            static void Size(GameObject go, float x, float y, float w, float h)
            {
                go.transform.localPosition = new Vector3(x, y, 0);
                ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            }

            // ---- the cutscene panel, its prefabs, the dialogue panel ----

            public static void BuildCutscenes()
            {
                // The panel name must stay "pan_Cutscene" for the lookup noted on the Cutscenes
                // field.
                UIpanel panel = Panel("pan_Cutscene", typeof(cutsceneHandler));
                panel.isCutscene = true;
                CutscenePanel = panel.gameObject;
                Transform t = CutscenePanel.transform;
                var handler = Cutscenes = CutscenePanel.GetComponent<cutsceneHandler>();
                handler.puppeteerObject = PuppeteerObject;
                handler.surfaceObject = SurfaceGen.gameObject;
                handler.cursorPivotObject = Cursor.gameObject;
                handler.canvasObject = Canvas.gameObject;
                handler.musicHandlerScript = MusicHandler;
                handler.earthSkyColour = new Color(0.45f, 0.65f, 0.95f);
                handler.earthGroundColour = new Color(0.35f, 0.55f, 0.25f);
                // Six prompt string slots, one per control id, are allocated here and not filled
                // in this file.
                handler.localisedPromptStrings = new string[6];
                handler.buttonIcons = new Sprite[6];
                // Icons follow the control names; for example, id 3 gives "ThrustIcon".
                for (int i = 0; i < 6; i++) handler.buttonIcons[i] = NewSprite(CapsuleControls[i] + "Icon");

                handler.titleObject = Placed(Term("Title", t, "UI_CUTSCENE_TITLE"), 0, 301).gameObject;
                Image icon = Picture("ButtonIcon", t, new Vector3(0, -150, 0));
                handler.buttonIcon = icon.gameObject;
                Text prompt = Placed(SceneKit.Label("ButtonPrompt", t), 0, -210);
                prompt.gameObject.AddComponent<Localize>();
                handler.buttonPrompt = prompt.gameObject;
                // The control press: offered (y -300) only while the control still needed is pointed at.
                Button press = SceneKit.Btn("Interaction", t);
                // A y of 10000 parks the press button far off-screen until it is moved in.
                Size(press.gameObject, 0, 10000, 260, 90);
                Term("Label", press.transform, "UI_BUTTON_ACTIVATE");
                var interaction = press.gameObject.AddComponent<interactionScript>();
                interaction.cutsceneHandlerObject = CutscenePanel;
                press.onClick.AddListener(interaction.Press);
                handler.interaction = press.gameObject;
                // Both arrows also start parked at y 10000.
                handler.arrowLeft = Picture("ArrowLeft", t, new Vector3(-300, 10000, 0)).gameObject;
                handler.arrowRight = Picture("ArrowRight", t, new Vector3(300, 10000, 0)).gameObject;

                // A prompt: the control's icon, its backing (dimmed once done) and the task text.
                GameObject promptPrefab = SceneKit.UiPrefab("Prompt", typeof(Image));
                GameObject backing = SceneKit.Ui("Backing", promptPrefab.transform, typeof(Image));
                backing.transform.localPosition = new Vector3(160, 0, 0);
                SceneKit.Label("Text", backing.transform).gameObject.AddComponent<Localize>();
                handler.promptPrefab = promptPrefab;
                // promptTextPrefab is the Backing child inside promptPrefab, not a separate
                // prefab. LookJourney reads the task text at child 0 of child 0, which relies on
                // Backing and its Text staying first.
                handler.promptTextPrefab = backing;

                BuildCutscenePrefabs(handler);
                // One sound per control, named from ControlAnimations and timed from
                // ControlDurations.
                for (int i = 0; i < 6; i++) AddSound("sfx", "CapsuleInterior_" + ControlAnimations[i], ControlDurations[i]);
                AddSound("sfx", "Cutscene_LandingBurn", 6f);
                AddSound("sfx", "Cutscene_TakeOffBurn", 6f);
                AddSound("sfx", "Cutscene_Touchdown", 3f);
                AddSound("sfx", "Cutscene_Asteroids", 5f);
                AddSound("sfx", "Cutscene_AirlockHiss", 2f);

                BuildDialogue();
            }

            static void BuildCutscenePrefabs(cutsceneHandler handler)
            {
                // Landing: press one of the descent controls, then the burn, the voice line and the sky brightening;
                // then the touchdown outside, the lander lowering onto the surface.
                GameObject touchdown = Cutscene("CS_Touchdown", 2, 5f, "landing", cs =>
                {
                    cs.externalObject = MeshPart("Lander", cs.transform, new Vector3(0, 3, 6));
                    Sound(cs, "Cutscene_Touchdown", new Vector3(0, 0, 6), false);
                });
                GameObject landing = Cutscene("CS_Landing", 1, 8f, "landing", cs =>
                {
                    // Landing sets capsuleSkyBoxChange to 1 and takeoff to 2. The values are
                    // passed as they are.
                    cs.capsuleSkyBoxChange = 1;
                    cs.landingVO = true;
                    cs.handAnimation = "thumbsUp";
                    cs.handAnimationCue = 5f;
                    cs.nextCutscene = touchdown;
                    // The pairs are id and task key: landing offers controls 1, 2 and 3, and
                    // takeoff offers 0, 4 and 5.
                    Controls(cs, "UI_CUTSCENE_LANDING", 1, "UI_CAPSULE_TASK_LANDING", 2, "UI_CAPSULE_TASK_STABILIZE", 3, "UI_CAPSULE_TASK_THRUST");
                    // Only the two burns pass true for waitsForInteraction. The other cutscene
                    // sounds pass false.
                    Sound(cs, "Cutscene_LandingBurn", new Vector3(0, 0, 0), true);
                });
                GameObject takeOff = Cutscene("CS_TakeOff", 1, 8f, "takeoff", cs =>
                {
                    cs.capsuleSkyBoxChange = 2;
                    cs.takeoffVO = true;
                    cs.handAnimation = "pointForward";
                    cs.handAnimationCue = 5f;
                    Controls(cs, "UI_CUTSCENE_TAKEOFF", 0, "UI_CAPSULE_TASK_NAVIGATION", 4, "UI_CAPSULE_TASK_STEERING", 5, "UI_CAPSULE_TASK_ENVIRO");
                    Sound(cs, "Cutscene_TakeOffBurn", new Vector3(0, 0, 0), true);
                });
                GameObject space = Cutscene("CS_SpaceEstablish", 1, 8f, "discovery", cs =>
                {
                    cs.asteroidsVO = true;
                    cs.handAnimation = "wave";
                    cs.handAnimationCue = 2f;
                    // A ship warps in beside the capsule and orbits with its rings turning.
                    GameObject ship = MeshPart("Ship", cs.transform, new Vector3(-16, 3, 20));
                    ship.transform.localScale = new Vector3(4, 1.5f, 1.5f);
                    var warpIn = ship.AddComponent<shipAnimation>();
                    warpIn.warpInTime = 1.5f;
                    warpIn.Spinner1 = MeshPart("Spinner1", ship.transform, new Vector3(-0.3f, 0, 0));
                    warpIn.Spinner2 = MeshPart("Spinner2", ship.transform, new Vector3(0.3f, 0, 0));
                    Sound(cs, "Cutscene_Asteroids", new Vector3(0, 2, 10), false);
                });
                // This link is set after the fact because the space cutscene is created after
                // takeOff's setup delegate has already run.
                takeOff.GetComponent<cutsceneScript>().nextCutscene = space;   // the ship in space, then the planet choice
                GameObject enter = Cutscene("CS_Enter", 1, 5f, "discovery", cs =>
                {
                    cs.leakVO = true;
                    cs.handAnimation = "thumbsUp";
                    cs.handAnimationCue = 1f;
                    Sound(cs, "Cutscene_AirlockHiss", new Vector3(0, 1, -1), false);
                });
                GameObject exit = Cutscene("CS_Exit", 2, 4f, "discovery", cs => Sound(cs, "Cutscene_AirlockHiss", new Vector3(0, 1, 1), false));
                // Earth (any other environment): the launch that opens the game and the return that closes it.
                GameObject opening = Cutscene("CS_Opening", 3, 12f, "opening", cs =>
                {
                    cs.takeoffVO = true;
                    Sound(cs, "Intro_Takeoff", new Vector3(0, 0, 20), false);
                });
                GameObject closing = Cutscene("CS_Closing", 3, 12f, "closing", cs =>
                {
                    cs.landingVO = true;
                    cs.externalObject = MeshPart("Lander", cs.transform, new Vector3(0, 3, 8));
                    Sound(cs, "Cutscene_Touchdown", new Vector3(0, 0, 8), false);
                });
                // Each cutscene list holds exactly one prefab, so any choice cutsceneHandler makes
                // among them yields that one.
                handler.csOpening = opening;
                handler.csClosing = closing;
                handler.csLandings = new[] { landing };
                handler.csTakeOffs = new[] { takeOff };
                handler.csSpaceEstablish = new[] { space };
                handler.csOnLandEstablish = new[] { touchdown };
                handler.csEnters = new[] { enter };
                handler.csExits = new[] { exit };
            }

            /// <summary>
            /// Empty arrays and an empty titleID are set before setUp runs, so cutscenes that never
            /// call Controls still have non-null arrays.
            /// </summary>
            static GameObject Cutscene(string name, int environment, float duration, string music, Action<cutsceneScript> setUp)
            {
                GameObject go = SceneKit.Prefab(name, typeof(cutsceneScript));
                var cs = go.GetComponent<cutsceneScript>();
                cs.environmentType = environment;
                cs.duration = duration;
                cs.musicString = music;
                cs.interactionsAvailable = new int[0];
                cs.interactionDescriptionIDs = new string[0];
                cs.titleID = "";
                setUp(cs);
                return go;
            }

            /// <summary>
            /// Arguments come in id and task pairs. Six arguments give n = 3, and an odd trailing
            /// argument is dropped by the integer division. A wrong type in any slot throws
            /// InvalidCastException.
            /// </summary>
            static void Controls(cutsceneScript cs, string title, params object[] idAndTask)
            {
                int n = idAndTask.Length / 2;
                cs.titleID = title;
                // interactionsUsed is set to 1 for every cutscene that calls Controls.
                cs.interactionsUsed = 1;
                cs.interactionsAvailable = new int[n];
                cs.interactionDescriptionIDs = new string[n];
                for (int i = 0; i < n; i++)
                {
                    cs.interactionsAvailable[i] = (int)idAndTask[2 * i];
                    cs.interactionDescriptionIDs[i] = (string)idAndTask[2 * i + 1];
                }
            }

            /// <summary>
            /// Each call adds another cutsceneAudio component, so calling it twice on one cutscene
            /// gives it two sounds.
            /// </summary>
            static void Sound(cutsceneScript cs, string id, Vector3 at, bool waitsForInteraction)
            {
                var audio = cs.gameObject.AddComponent<cutsceneAudio>();
                audio.audioString = id;
                audio.audioPosition = at;
                audio.waitsForInteraction = waitsForInteraction;
            }

            // The typed dialogue: speaker, line, the next button and the skip button.
            static void BuildDialogue()
            {
                UIpanel panel = Panel("DialoguePanel", typeof(cutscenePanel));
                panel.environmentType = 1;
                DialoguePanel = panel.gameObject;
                Transform t = DialoguePanel.transform;
                var dialogue = Dialogue = DialoguePanel.GetComponent<cutscenePanel>();
                dialogue.puppeteerObject = PuppeteerObject;
                // Both text boxes get Localize because their content is set as keys.
                Text name = Placed(SceneKit.Label("NameBox", t), -300, -120);
                name.gameObject.AddComponent<Localize>();
                dialogue.nameBox = name.gameObject;
                Text line = Placed(SceneKit.Label("DialogueBox", t), 0, -200);
                line.gameObject.AddComponent<Localize>();
                ((RectTransform)line.transform).sizeDelta = new Vector2(900, 120);
                dialogue.dialogueBox = line.gameObject;
                // The next button calls ProgressDialogue. The skip button leaves through its
                // movePanel, whose target LinkJourney sets.
                Size(SceneKit.Btn("NextButton", t, dialogue.ProgressDialogue).gameObject, 450, -320, 160, 80);
                buttonScript skip = StyledButton("SkipButton", t, "UI_BUTTON_SKIP", Grey);
                Size(skip.gameObject, 450, 320, 160, 80);
                dialogueSkip = skip.gameObject.AddComponent<movePanel>();
                dialogueSkip.currentPanel = DialoguePanel;
                dialogueSkip.puppeteerObject = PuppeteerObject;
                skip.GetComponent<Button>().onClick.AddListener(dialogueSkip.Press);
                dialogue.skipButton = skip.gameObject;
            }

            // ---- voice lines and the ambient music mix ----

            public static void BuildMusicAndVoice()
            {
                // The voice handler object has no parent and sits outside the canvas.
                GameObject vo = SceneKit.Obj("VOHandler", null);
                // Subtitles sit on the canvas, outside the panels, so they show over whichever panel is up.
                GameObject subtitles = SceneKit.Ui("Subtitles", Canvas);
                subtitles.transform.localPosition = new Vector3(0, -380, 0);
                Text text = SceneKit.Label("SubtitleText", subtitles.transform);
                // The subtitle starts at alpha 0. LookJourney reports it only while alpha is above
                // zero and the text is non-empty.
                text.color = new Color(1, 1, 1, 0);
                text.gameObject.AddComponent<Localize>();
                ((RectTransform)text.transform).sizeDelta = new Vector2(900, 80);
                var handler = VoHandler = vo.AddComponent<voHandler>();
                handler.audioControllerScript = Audio;
                handler.subtitleText = text.gameObject;
                handler.quoteLeft = Picture("QuoteLeft", subtitles.transform, new Vector3(-470, 0, 0));
                handler.quoteRight = Picture("QuoteRight", subtitles.transform, new Vector3(470, 0, 0));
                // VoiceLines("VO_TakeOff_", 3, 4f) yields "VO_TakeOff_0" to "VO_TakeOff_2" and
                // registers each at 4.
                handler.takeOffStrings = VoiceLines("VO_TakeOff_", 3, 4f);
                handler.landStrings = VoiceLines("VO_Land_", 3, 4.5f);
                handler.asteroidStrings = VoiceLines("VO_Asteroids_", 2, 5f);
                handler.airLeakStrings = VoiceLines("VO_AirLeak_", 2, 4f);
                handler.completeStrings = VoiceLines("VO_Complete_", 3, 3f);
                // Requires BuildCutscenes to have run first, since Cutscenes is null until then.
                Cutscenes.voHandlerScript = handler;

                // The ambient mix: five loops through one mixer; musicHandler fades its groups as the backdrop changes.
                GameObject ambient = SceneKit.Obj("AmbientMusic", null);
                // Loop order matters: LookJourney's groups array maps these same indices to mixer
                // parameter names.
                string[] loops = { "Punch_Arrival", "Ambient_Surface", "Punch_Discovery", "Ambient_Space", "Ambient_Capsule" };
                var sources = new AudioSource[loops.Length];
                for (int i = 0; i < loops.Length; i++)
                {
                    var source = SceneKit.Obj("MusicLoop" + i, ambient.transform).AddComponent<AudioSource>();
                    // Loops whose names start with "Punch" get 30-length clips that do not loop;
                    // the others get 120-length looping clips.
                    bool punch = loops[i].StartsWith("Punch", StringComparison.Ordinal);
                    source.clip = new AudioClip(loops[i], punch ? 30f : 120f);
                    source.loop = !punch;
                    source.playOnAwake = false;
                    sources[i] = source;
                }
                var music = AmbientMusic = ambient.AddComponent<musicHandler>();
                music.musicLoops = sources;
                // The same mixer is stored in AmbientMixer so LookJourney can read its levels.
                music.mixer = AmbientMixer = new AudioMixer { name = "AmbientMixer" };
                music.surfaceGeneratorObject = SurfaceGen.gameObject;
                music.puppeteerObject = PuppeteerObject;
            }

            /// <summary>
            /// Each id is the prefix plus a 0-based index. Every id is also registered as a "vo"
            /// sound with the given length.
            /// </summary>
            static string[] VoiceLines(string prefix, int count, float length)
            {
                var ids = new string[count];
                for (int i = 0; i < count; i++)
                {
                    ids[i] = prefix + i;
                    AddSound("vo", ids[i], length);
                }
                return ids;
            }

            // ---- links to the other areas' panels and the capsule ----

            static void LinkJourney()
            {
                // The first non-null of WarningPanel, HubPanel and SlotPanel follows the landing
                // cutscene.
                GameObject afterLanding = WarningPanel ?? HubPanel ?? SlotPanel;
                toCutscene.nextPanel = CutscenePanel;
                landingTrigger.cutscenePanelObject = CutscenePanel;
                landingTrigger.afterCutscenePanel = afterLanding;
                planetBack.nextPanel = SlotPanel;
                // Skipping dialogue goes to the hub, or to the slot panel when there is no hub.
                dialogueSkip.nextPanel = HubPanel ?? SlotPanel;

                // The planet panel shows each trigger cell as the warning screen does, where that screen is built.
                var warning = WarningPanel != null ? WarningPanel.GetComponent<cellWarningScreen>() : null;
                if (warning != null)
                {
                    for (int i = 0; i < PlanetSelect.cellIcons.Length; i++)
                    {
                        // A slot is replaced only when the warning array is long enough and its
                        // entry is non-null. For example, i = 1 goes from "+25%" to the warning's
                        // "+0%".
                        if (warning.triggerSprites != null && i < warning.triggerSprites.Length && warning.triggerSprites[i] != null) PlanetSelect.cellIcons[i] = warning.triggerSprites[i];
                        if (warning.cellPlusStrings != null && i < warning.cellPlusStrings.Length && warning.cellPlusStrings[i] != null) PlanetSelect.cellPlusStrings[i] = warning.cellPlusStrings[i];
                        if (warning.cellTitleStrings != null && i < warning.cellTitleStrings.Length && warning.cellTitleStrings[i] != null) PlanetSelect.cellNameStrings[i] = warning.cellTitleStrings[i];
                    }
                }

                // The fallback is used only when no capsule prefab was set.
                if (SurfaceGen.capsulePrefab == null) SurfaceGen.capsulePrefab = CapsuleFallback();
                // AddCapsuleControls returns early if a "Controls" child already exists, so
                // calling this again does not add a second set.
                AddCapsuleControls(SurfaceGen.capsulePrefab);
            }

            // Only when the backdrops area has not built the capsule: the shell, its sky and the animated interior.
            static GameObject CapsuleFallback()
            {
                GameObject capsule = SceneKit.Prefab("Capsule", typeof(capsuleScript));
                GameObject sky = SceneKit.Obj("CapsuleSkybox", capsule.transform, typeof(capsuleSkybox));
                var skybox = sky.GetComponent<capsuleSkybox>();
                skybox.skyMaterial = NewMaterial("CapsuleSky");
                skybox.starTexture = new Texture2D(256, 256) { name = "StarField" };
                skybox.warpTexture = new Texture2D(256, 256) { name = "WarpStreaks" };
                capsule.GetComponent<capsuleScript>().skyboxObject = sky;
                SceneKit.Obj("CapsuleInterior_Rig_EXPORT", capsule.transform, typeof(Animator)).GetComponent<Animator>().currentState = "idle";
                // The fallback capsule is added to BackdropPrefabs like any other backdrop.
                BackdropPrefabs.Add(capsule);
                return capsule;
            }

            // The six controls round the seat, each in the cursor sector cutsceneHandler maps to its id.
            static void AddCapsuleControls(GameObject capsule)
            {
                if (capsule.transform.Find("Controls") != null) return;
                GameObject controls = SceneKit.Obj("Controls", capsule.transform);
                for (int id = 0; id < CapsuleControls.Length; id++)
                {
                    // Positions lie on a circle of radius 1.1 at height 1.5: yaw 0 (id 1) gives
                    // (0, 1.5, 1.1), and yaw 315 (id 0) gives about (-0.78, 1.5, 0.78).
                    float yaw = ControlYaws[id] * Mathf.Deg2Rad;
                    GameObject control = MeshPart(CapsuleControls[id], controls.transform, new Vector3(Mathf.Sin(yaw) * 1.1f, 1.5f, Mathf.Cos(yaw) * 1.1f));
                    control.transform.localScale = new Vector3(0.15f, 0.08f, 0.15f);
                }
            }

            // ---- look ----

            static void LookJourney(StringBuilder sb)
            {
                CultureInfo inv = CultureInfo.InvariantCulture;
                // The planet list is printed only while a selection is ongoing and at least one
                // planet exists.
                if (PlanetSelect != null && PlanetSelect.planetSelectionOngoing && PlanetSelect.planets != null && PlanetSelect.planets.length > 0)
                {
                    var names = new List<string>();
                    for (int i = 0; i < PlanetSelect.planets.length; i++)
                    {
                        var planet = PlanetSelect.planets[i] as GameObject;
                        if (planet == null) continue;
                        string name = planet.GetComponent<planetScript>().nameOfPlanet;
                        // The current planet is bracketed; for example, "A, [B], C".
                        names.Add(i == PlanetSelect.currentPlanet ? "[" + name + "]" : name);
                    }
                    sb.AppendLine("planets: " + string.Join(", ", names));
                }

                GameObject skyObject = SurfaceGen != null ? SurfaceGen.capsuleSkyboxObject : null;
                // The sky is reported only when currentEnvironment is 1.
                if (skyObject != null && SurfaceGen.currentEnvironment == 1)
                {
                    var sky = skyObject.GetComponent<capsuleSkybox>();
                    float tint = sky.skyMaterial.GetFloat("_skyTint");
                    // State 1 wins. Otherwise a tint of 0.7 reads as "planet sky" and 0.4 as
                    // "stars".
                    string view = sky.state == 1 ? "warp streaks" : tint >= 0.65f ? "planet sky" : "stars";
                    sb.AppendLine(string.Format(inv, "sky: {0}, tint {1:0.##}", view, tint));
                    Transform interior = SurfaceGen.capsuleObject != null ? SurfaceGen.capsuleObject.transform.Find("CapsuleInterior_Rig_EXPORT") : null;
                    var animator = interior != null ? interior.GetComponent<Animator>() : null;
                    // The idle and empty animation states are left out of the report.
                    if (animator != null && animator.currentState != "idle" && animator.currentState != "")
                        sb.AppendLine("capsule animation: " + animator.currentState);
                }

                if (Cutscenes != null && Cutscenes.cutsceneObject != null)
                {
                    var cs = Cutscenes.cutsceneObject.GetComponent<cutsceneScript>();
                    sb.Append("cutscene: ").Append(Cutscenes.cutsceneObject.name).Append(cs.paused ? " (waiting for a control)" : " (playing)");
                    if (cs.externalObject != null) sb.Append(string.Format(inv, ", {0} at height {1:0.##}", cs.externalObject.name, cs.externalObject.transform.localPosition.y));
                    foreach (shipAnimation ship in Cutscenes.cutsceneObject.GetComponentsInChildren<shipAnimation>())
                        if (ship.transform.localScale.x > 0f) sb.Append(", ").Append(ship.name).Append(" in view");
                    sb.AppendLine();
                }
                if (Cutscenes != null && Cutscenes.prompts != null)
                {
                    var shown = new List<string>();
                    foreach (object entry in Cutscenes.prompts)
                    {
                        var prompt = entry as GameObject;
                        if (prompt == null) continue;
                        string task = prompt.transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
                        // A prompt whose image alpha is below 1 is reported as done.
                        shown.Add(prompt.GetComponent<Image>().color.a < 1f ? task + " (done)" : task);
                    }
                    if (shown.Count > 0) sb.AppendLine("prompts: " + string.Join(", ", shown));
                }

                if (VoHandler != null)
                {
                    Text subtitle = VoHandler.subtitleText.GetComponent<Text>();
                    if (subtitle.enabled && subtitle.color.a > 0f && subtitle.text != "")
                        sb.AppendLine(string.Format(inv, "subtitle: \"{0}\"{1}", subtitle.text, subtitle.color.a < 1f ? string.Format(inv, " (fading, {0:0.##})", subtitle.color.a) : ""));
                }

                if (AmbientMusic != null && AmbientMixer != null)
                {
                    var mix = new List<string>();
                    // Only loops 1, 3 and 4 have mixer parameter names. Loops 0 and 2 are listed
                    // without a level.
                    string[] groups = { null, "music1", null, "music3", "music4" };
                    for (int i = 0; i < AmbientMusic.musicLoops.Length; i++)
                    {
                        AudioSource loop = AmbientMusic.musicLoops[i];
                        if (loop == null || !loop.isPlaying) continue;
                        float db;
                        // The level is printed rounded to whole decibels, so -6.4 shows as "-6
                        // dB". If GetFloat fails, only the clip name is listed.
                        if (groups[i] != null && AmbientMixer.GetFloat(groups[i], out db)) mix.Add(string.Format(inv, "{0} {1:0} dB", loop.clip.name, db));
                        else mix.Add(loop.clip.name);
                    }
                    if (mix.Count > 0) sb.AppendLine("ambient music: " + string.Join(", ", mix));
                }
            }
        }
    }
}
