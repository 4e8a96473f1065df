// The game's boot scene built from code: camera rig, puppeteer, UI canvas with the splash, save-slot and pause
// panels, cursor and tooltip, audio, music, surface generator with the museum, the plant and its mods. Later areas
// add their panels and prefabs in host/GameScene.<Area>.cs by implementing one of the partial Build* hooks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CurvedUI;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        // ---- shared scene objects (set by Build before the area hooks run) ----
        public static GameObject PuppeteerObject;
        /// <summary>
        /// Set by Build and its helpers, and read by the area files and Look afterwards; all are
        /// null until Build runs.
        /// </summary>
        public static puppeteer Puppeteer;
        public static GameObject CameraObject;                 // "Main Camera": Camera, cameraOrbit, fadeToBlackEffect
        public static GameObject PostRender;                   // child camera cameraOrbit.Start looks up by name
        public static Transform Canvas;                        // the UI canvas (Canvas, CurvedUISettings); panels live under it
        public static GameObject AudioControllerObject;        // named "AudioController"
        public static AudioController Audio;
        public static musicHandlerV2 MusicHandler;
        public static surfaceGenerator SurfaceGen;             // object named "surfaceGenerator"
        public static plantScript Plant;
        public static Transform Sun;                           // the plant grows towards it
        public static cursorScript Cursor;                     // on "ControllerPivot", which is also its own controllerPivot
        public static RectTransform CursorDot;                 // the pointer on the canvas
        public static GameObject TooltipContainer;
        public static pauseScreen Pause;
        public static GameObject PausePanel, PauseCapsule, MuseumButton;
        public static GameObject SplashPanel, SlotPanel;
        /// <summary>
        /// Three entries, one per save slot; each entry's index equals its playerNo.
        /// </summary>
        public static selectPlayerButton[] SlotButtons;
        public static Text HighScoreText;                      // puppeteer.highScoreObject: inactive under the canvas until an area places it
        public static GameObject HandHUD;                      // puppeteer.handHUDcanvas (handHUDscript, CanvasGroup, child "ScoreContainer")
        public static GameObject GvrControllerObject;          // "GvrControllerMain"
        public static GameObject MuseumPrefab;
        /// <summary>
        /// LeafMaterial and FlowerMaterial are shared by every leaf and flower prefab from
        /// LeafPrefab. StemMaterial also goes to both the surface generator and the plant.
        /// </summary>
        public static Material LeafMaterial, FlowerMaterial, StemMaterial;
        public static Sprite UnknownSprite;
        // Panels other areas link to: each is set by the area that builds it, and read by the others in AfterBuild.
        public static GameObject NewProfilePanel, HubPanel, SettingsPanel, PlanetPanel, CutscenePanel, DialoguePanel,
            WarningPanel, GameplayPanel, ScorePanel, FreePlayScorePanel, StarPanel, PlanetCompletePanel, CreditsPanel,
            SurfaceRemainPanel, FreePlayPanel, CameraScreenPanel;

        // Mod items (puppeteer.modObjects) in order, and the indices of each kind.
        public static List<GameObject> Mods;
        /// <summary>
        /// Each array holds four indices into Mods, one per unlock rank, taken from Mod's return
        /// values. The puppeteer's defaults use entry 0 of each.
        /// </summary>
        public static int[] LeafColourMods, LeafShapeMods, StemColourMods, FlowerShapeMods, FlowerColourMods;

        // Collected by the areas, assigned to the puppeteer at the end of Build.
        public static List<GameObject> Panels;                 // puppeteer.UIPanels; element 0 is the splash
        public static List<GameObject> MissionColImages, MissionColText;
        // Prefabs whose clones at the root count as the backdrop in Look.
        public static List<GameObject> BackdropPrefabs;
        // Run after every area hook, before UIPanels is assigned: cross-links between areas' panels.
        public static List<Action> AfterBuild;
        // Extra lines for Look (an area's HUD, subtitles, warnings...).
        public static List<Action<StringBuilder>> Lookers;

        /// <summary>
        /// These partial methods have no body here. An area file that implements one has it run
        /// from Build; for one left unimplemented, C# removes the call in Build entirely.
        /// </summary>
        static partial void BuildSlots();
        static partial void BuildNewProfile();
        static partial void BuildHub();
        static partial void BuildPlanets();
        static partial void BuildCutscenes();
        static partial void BuildBoard();
        static partial void BuildScore();
        static partial void BuildFreePlay();
        static partial void BuildPause();
        static partial void BuildSettings();
        static partial void BuildControllerAndBackdrops();
        static partial void BuildPhoto();
        static partial void BuildMusicAndVoice();
        static partial void BuildCameraRig();

        /// <summary>
        /// The order matters: audio before anything that takes Audio, camera before canvas,
        /// puppeteer and canvas before panels, splash before the slot panel that links from it,
        /// pause and slots before the cursor that wires them, and cursor before the surface
        /// generator. SetUpPuppeteer follows, then the area hooks, then the AfterBuild links, and
        /// last the collected lists become the puppeteer's arrays.
        /// </summary>
        public static void Build()
        {
            // The lists are recreated on each call, so a second Build starts from empty
            // collections.
            Panels = new List<GameObject>();
            MissionColImages = new List<GameObject>();
            MissionColText = new List<GameObject>();
            BackdropPrefabs = new List<GameObject>();
            AfterBuild = new List<Action>();
            Lookers = new List<Action<StringBuilder>>();

            BuildAudio();
            BuildCamera();
            // The puppeteer exists before the canvas because Panel wires PuppeteerObject into
            // every panel.
            PuppeteerObject = SceneKit.Obj("Puppeteer", null);
            Puppeteer = PuppeteerObject.AddComponent<puppeteer>();
            PuppeteerObject.AddComponent<exitOnEsc>();
            BuildCanvas();
            BuildSplash();
            BuildSlotPanel();
            BuildPausePanel();
            BuildCursor();
            GvrControllerObject = SceneKit.Obj("GvrControllerMain", null, typeof(GvrController));
            BuildHandHUD();
            BuildSurfaceGenerator();
            // The music handler is made after BuildSurfaceGenerator, which is why the generator's
            // musicHandlerScript is set later, in SetUpPuppeteer.
            GameObject music = SceneKit.Obj("MusicHandler", null);
            MusicHandler = music.AddComponent<musicHandlerV2>();
            MusicHandler.audioControllerScript = Audio;
            BuildPlant();
            BuildMods();
            // SetUpPuppeteer needs the mod indices from BuildMods for its defaults and the music
            // handler from just above.
            SetUpPuppeteer();

            BuildNewProfile();
            BuildHub();
            BuildPlanets();
            BuildCutscenes();
            BuildBoard();
            BuildScore();
            BuildFreePlay();
            BuildSlots();
            BuildPause();
            BuildSettings();
            BuildControllerAndBackdrops();
            BuildPhoto();
            BuildMusicAndVoice();
            BuildCameraRig();

            // Actions run in the order they were added, after every hook, so each can read panels
            // that any area set. Adding to AfterBuild during this loop would throw, since a List
            // cannot change while it is enumerated.
            foreach (Action link in AfterBuild) link();
            // Panels keep their creation order, so the splash, the first panel built, is element
            // 0.
            Puppeteer.UIPanels = Panels.ToArray();
            Puppeteer.modObjects = Mods.ToArray();
            Puppeteer.missionColImages = MissionColImages.ToArray();
            Puppeteer.missionColText = MissionColText.ToArray();
        }

        // ---- helpers for the areas ----

        /// <summary>A UI panel under the canvas (RectTransform, CanvasGroup, UIpanel wired to the puppeteer and audio), added to Panels.</summary>
        public static UIpanel Panel(string name, params Type[] components)
        {
            // Creates the object under the canvas with a CanvasGroup, then hands it to the
            // overload that does the wiring.
            return Panel(SceneKit.Ui(name, Canvas, typeof(CanvasGroup)), components);
        }

        // The panel's scripts on an object built before them, so its children's scripts start before the panel hides itself.
        public static UIpanel Panel(GameObject go, params Type[] components)
        {
            ((RectTransform)go.transform).sizeDelta = new Vector2(1200, 800);
            // Every panel gets the same 1200 by 800 size and the same puppeteer, audio and canvas
            // references. Extra script types are added after UIpanel, in the order given.
            var panel = go.AddComponent<UIpanel>();
            panel.puppeteerObject = PuppeteerObject;
            panel.audioControllerScript = Audio;
            panel.audioObject = AudioControllerObject;
            panel.canvasObject = Canvas.gameObject;
            foreach (Type t in components) go.AddComponent(t);
            // The object is added on every call, so passing the same object twice lists it twice
            // in Panels.
            Panels.Add(go);
            return panel;
        }

        /// <summary>A Text showing an I2 term (relocalized when the language changes).</summary>
        public static Text Term(string name, Transform parent, string term)
        {
            Text text = SceneKit.Label(name, parent, term);
            // The label is created with the term as its text, and Localize is given the same term.
            text.gameObject.AddComponent<Localize>().mTerm = term;
            return text;
        }

        /// <summary>A coloured uGUI button with buttonScript (bottom = its Image, "Top" image, "Label" term): click sound, then the handlers.</summary>
        public static buttonScript StyledButton(string name, Transform parent, string term, Color colour, params UnityAction[] onClick)
        {
            // The button's own Image is the bottom layer, and the "Top" picture is a child drawn
            // over it.
            GameObject go = SceneKit.Ui(name, parent, typeof(Image));
            var button = go.AddComponent<Button>();
            Image top = SceneKit.Picture("Top", go.transform);
            var script = go.AddComponent<buttonScript>();
            script.colour = colour;
            script.bottomObject = go;
            script.topObject = top.gameObject;
            script.audioControllerScript = Audio;
            script.cursorScriptRef = Cursor;
            // With a null or empty term no label is made, and textObject and localizeString stay
            // unset.
            if (!string.IsNullOrEmpty(term))
            {
                script.textObject = Term("Label", go.transform, term).gameObject;
                script.localizeString = term;
            }
            button.onClick.AddListener(script.ClickSound);
            // ClickSound was added first, so it runs before the caller's handlers, which follow in
            // array order.
            foreach (UnityAction action in onClick) button.onClick.AddListener(action);
            return script;
        }

        /// <summary>An EventTrigger entry calling a no-argument handler; a copy of the object calls its own copy's handler.</summary>
        public static void Wire(EventTrigger trigger, EventTriggerType type, UnityAction call)
        {
            var entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddVoidPersistentListener(call);
            // Each call adds a new entry, so wiring the same event type twice gives two entries
            // that both fire.
            trigger.triggers.Add(entry);
        }

        /// <summary>Configures one sound of the audio toolkit in a category ("music", "vo", "ambience", "sfx").</summary>
        public static void AddSound(string category, string id, float length = 0f, bool loop = false)
        {
            // A missing category array counts as empty. The array is written back only when a new
            // category has to be added.
            var categories = new List<AudioCategory>(Audio.AudioCategories ?? new AudioCategory[0]);
            AudioCategory cat = categories.Find(c => c.Name == category);
            if (cat == null)
            {
                cat = new AudioCategory(category);
                categories.Add(cat);
                Audio.AudioCategories = categories.ToArray();
            }
            var items = new List<AudioItem>(cat.AudioItems ?? new AudioItem[0]);
            // A duplicate id in the same category is ignored, so the first length and loop flag
            // stay. For example, a later AddSound("sfx", "GUI_ScreenChange", 2f) leaves 0.5.
            if (items.Exists(i => i.Name == id)) return;
            items.Add(new AudioItem(id, length, loop));
            // The items are stored on the found category object, which is a reference type, so
            // Audio.AudioCategories sees the change without being reassigned.
            cat.AudioItems = items.ToArray();
        }

        /// <summary>
        /// Each call makes a new Standard-shader material, so two calls with the same name give two
        /// separate materials.
        /// </summary>
        public static Material NewMaterial(string name) => new Material(Shader.Find("Standard")) { name = name };

        public static Sprite NewSprite(string name) => new Sprite { name = name };

        // ---- the boot scene ----

        static void BuildAudio()
        {
            AudioControllerObject = SceneKit.Obj("AudioController", null);
            Audio = AudioControllerObject.AddComponent<AudioController>();
            AudioControllerObject.AddComponent<audioScript>();
            // Starts from an empty category array; each music id is registered as looping with
            // length 0.
            Audio.AudioCategories = new AudioCategory[0];
            foreach (string id in new[] { "opening", "gameplay0", "gameplay1", "gameplay2" }) AddSound("music", id, 0f, true);
            // Museum and ship ambience come in four speaker sides, L, R, B and F.
            foreach (string side in new[] { "L", "R", "B", "F" })
            {
                AddSound("ambience", "Museum_Amb_Base_" + side, 0f, true);
                AddSound("ambience", "ShipInterior_Amb_Base_" + side, 0f, true);
            }
            foreach (string side in new[] { "B", "F", "L", "R" })
            {
                AddSound("ambience", "Intro_CricketAmb_" + side, 0f, true);
                // The planet ambience has three sets per side, giving ids such as
                // Planet_Amb_Base_02_L.
                for (int set = 1; set <= 3; set++) AddSound("ambience", "Planet_Amb_Base_0" + set + "_" + side, 0f, true);
            }
            AddSound("ambience", "Museum_Birds", 0f, true);
            AddSound("ambience", "Museum_Lights", 0f, true);
            // One-shot sounds carry a length in seconds; looping ones pass 0.
            AddSound("ambience", "Museum_Conversation", 6f);
            AddSound("ambience", "Museum_Footsteps", 3f);
            AddSound("ambience", "ShipInterior_Engine_Hum", 0f, true);
            AddSound("ambience", "ShipInterior_Telemetry", 0f, true);
            // These three winds are the ids that the floor's wind triggers in BuildFloor play.
            AddSound("ambience", "Planet_LongWind", 8f);
            AddSound("ambience", "Planet_ShortWind1", 3f);
            AddSound("ambience", "Planet_ShortWind2", 3f);
            AddSound("sfx", "Intro_Takeoff", 6f);
            AddSound("sfx", "GUI_ScreenChange", 0.5f);
            AddSound("sfx", "GUI_Button_Proceed", 0.3f);
            foreach (string side in new[] { "L", "R" })
            {
                AddSound("sfx", "ShipInterior_WarpDrive_Start_" + side, 3f);
                AddSound("sfx", "ShipInterior_WarpDrive_End_" + side, 3f);
            }
            foreach (string side in new[] { "F", "B", "L", "R", "Btm" }) AddSound("sfx", "ShipInterior_WarpDrive_Loop_" + side, 0f, true);
            // Eleven GUI cues share a length of 0.5, each named Gameplay_GUI_ plus its id, such as
            // Gameplay_GUI_Bounce.
            foreach (string id in new[] { "PointsTile", "SpeedUp", "SlowDown", "Bounce", "ChangeTarget", "RoundComplete", "Draw_Start", "Draw_End", "Appear", "Disappear", "Timer_Alert" })
                AddSound("sfx", "Gameplay_GUI_" + id, 0.5f);
            AddSound("sfx", "Gameplay_GUI_Timer_Refill", 1.5f);
            AddSound("sfx", "Gameplay_GUI_Results_Counter", 0f, true);
            AddSound("sfx", "Gameplay_AirRelease", 1f);
            AddSound("sfx", "Gameplay_PlantGrow", 0.2f);
            AddSound("sfx", "Gameplay_OuterPlantsGrow", 1f);
        }

        static void BuildCamera()
        {
            CameraObject = SceneKit.Obj("Main Camera", null, typeof(Camera));
            // The camera sits at height 2, the same height as the canvas built 3 units ahead of
            // it.
            CameraObject.transform.position = new Vector3(0, 2, 0);
            CameraObject.AddComponent<cameraOrbit>();
            // The fade intensity starts at 1, and Look prints this field.
            CameraObject.AddComponent<fadeToBlackEffect>().intensity = 1f;
            PostRender = SceneKit.Obj("PostRender", CameraObject.transform, typeof(Camera));
        }

        static void BuildCanvas()
        {
            GameObject canvas = SceneKit.Ui("Canvas", null, typeof(UnityEngine.Canvas), typeof(CurvedUISettings));
            // The canvas is 3 units in front of the camera. At 0.002 scale its 1600 by 1000 units
            // span 3.2 by 2 in the world.
            canvas.transform.position = new Vector3(0, 2, 3);
            canvas.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1600, 1000);
            Canvas = canvas.transform;

            var orbit = CameraObject.GetComponent<cameraOrbit>();
            orbit.canvasObject = canvas;
            // -1 sets every layer bit and 0 sets none; hudOnly, 1 << 5 (32), is layer 5 alone.
            orbit.everythingMask = -1;
            orbit.nothingMask = 0;
            orbit.hudOnly = 1 << 5;
            // LookWorld finds clones of this prefab by the name "CinematicCamera(Clone)".
            orbit.cinematicCameraPrefab = SceneKit.Prefab("CinematicCamera", typeof(Camera));

            HighScoreText = SceneKit.Label("HighScore", Canvas, "0");
            HighScoreText.gameObject.SetActive(false);
        }

        static void BuildSplash()
        {
            UIpanel panel = Panel("SplashPanel", typeof(splashLogo));
            // firstScreen marks the splash as the starting panel, and being the first Panel call
            // also makes it element 0 of Panels.
            panel.firstScreen = true;
            // autoTimedTransition is 5; the splash's nextPanel is set to the slot panel in
            // BuildSlotPanel.
            panel.autoTimedTransition = 5f;
            SplashPanel = panel.gameObject;
            Image logo = SceneKit.Picture("Logo", SplashPanel.transform);
            logo.sprite = NewSprite("StarseekerLogo");
            ((RectTransform)logo.transform).sizeDelta = new Vector2(400, 400);
            var grow = SplashPanel.GetComponent<splashLogo>();
            grow.logoImage = logo.gameObject;
            grow.scaleSpeed = 20f;
        }

        static void BuildSlotPanel()
        {
            UIpanel panel = Panel("SaveSlotPanel", typeof(starseekerSelectScript));
            panel.starseekerSelect = true;
            SlotPanel = panel.gameObject;
            SplashPanel.GetComponent<UIpanel>().nextPanel = SlotPanel;
            Term("Title", SlotPanel.transform, "UI_TITLE_SELECTSTARSEEKER").transform.localPosition = new Vector3(0, 300, 0);
            // Three 150-high rows at y 170, 0 and -170, which leaves 20 units between them.
            SlotButtons = new selectPlayerButton[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject slot = SceneKit.Ui("Slot" + i, SlotPanel.transform, typeof(Image), typeof(Button));
                // Stacked rows, full width at x 0: deleteAccountButton narrows them and slides delete buttons in beside them.
                slot.transform.localPosition = new Vector3(0, 170 - 170 * i, 0);
                ((RectTransform)slot.transform).sizeDelta = new Vector2(442, 150);
                Image top = SceneKit.Picture("Top", slot.transform);
                top.transform.localPosition = new Vector3(-180, 0, 0);
                Text name = SceneKit.Label("Name", slot.transform);
                name.transform.localPosition = new Vector3(-40, 30, 0);
                Term("RankLabel", slot.transform, "UI_RANK").transform.localPosition = new Vector3(-40, -30, 0);
                Text rank = SceneKit.Label("Rank", slot.transform);
                rank.transform.localPosition = new Vector3(40, -30, 0);
                // Name and rank sit left of centre, and the star icon and count to the right.
                Picture("StarIcon", slot.transform, new Vector3(110, -30, 0));
                Text stars = SceneKit.Label("Stars", slot.transform);
                stars.transform.localPosition = new Vector3(170, -30, 0);

                var look = slot.AddComponent<buttonScript>();
                look.bottomObject = slot;
                look.topObject = top.gameObject;
                look.audioControllerScript = Audio;
                // Only currentPanel is set on the slot's movePanel here.
                var move = slot.AddComponent<movePanel>();
                move.currentPanel = SlotPanel;
                move.puppeteerObject = PuppeteerObject;
                var select = slot.AddComponent<selectPlayerButton>();
                // playerNo matches the slot index, 0 to 2.
                select.playerNo = i;
                select.textObject = name.gameObject;
                select.rankObject = rank.gameObject;
                select.starObject = stars.gameObject;
                select.puppeteerObject = PuppeteerObject;
                select.defaultColour = new Color(0.5f, 0.5f, 0.5f, 1f);
                SlotButtons[i] = select;
            }
            var exit = SlotPanel.AddComponent<prototypeExit>();
            // The exit button is placed at the panel's top left and calls prototypeExit.Exit after
            // its click sound.
            StyledButton("ExitButton", SlotPanel.transform, "UI_BUTTON_EXIT", new Color(0.5f, 0.5f, 0.5f, 1f), exit.Exit).transform.localPosition = new Vector3(-450, 320, 0);
            var script = SlotPanel.GetComponent<starseekerSelectScript>();
            script.playerOneSlot = SlotButtons[0];
            script.playerTwoSlot = SlotButtons[1];
            // The select script gets the three slots in index order.
            script.playerThreeSlot = SlotButtons[2];
        }

        static Image Picture(string name, Transform parent, Vector3 position)
        {
            Image image = SceneKit.Picture(name, parent);
            image.transform.localPosition = position;
            return image;
        }

        static void BuildPausePanel()
        {
            UIpanel panel = Panel("PausePanel", typeof(pauseScreen));
            panel.pauseScreen = true;
            PausePanel = panel.gameObject;
            // The capsule holds the title and the museum button, and pauseScreen is given the
            // capsule.
            PauseCapsule = SceneKit.Ui("PauseCapsule", PausePanel.transform);
            Term("Title", PauseCapsule.transform, "UI_TITLE_PAUSED").transform.localPosition = new Vector3(0, 250, 0);
            MuseumButton = SceneKit.Ui("MuseumButton", PauseCapsule.transform, typeof(Image), typeof(Button));
            MuseumButton.transform.localPosition = new Vector3(0, -150, 0);
            Term("Label", MuseumButton.transform, "UI_BUTTON_MUSEUM");
            Pause = PausePanel.GetComponent<pauseScreen>();
            Pause.Capsule = PauseCapsule;
            Pause.MuseumButton = MuseumButton;
            Pause.PuppeteerScript = Puppeteer;
            // Look prints the time scale whenever it is not exactly 1.
            Pause.TimescaleOnReturn = 1f;
        }

        // The buttons that show no words of their own: pointing at one shows its entry in cursorScript.additionalTooltips.
        static readonly string[] TooltipButtons = { "LanguagePrevious", "LanguageNext", "Colour0", "Colour1", "Colour2", "Colour3", "Colour4", "Colour5" };

        static void WireTooltips()
        {
            // Runs from AfterBuild, once every area's buttons exist. Only objects named in
            // TooltipButtons that also carry buttonScript get an EventTrigger; two objects with
            // the same name would both be wired.
            foreach (GameObject go in EngineLoop.AllObjects)
            {
                // The position in TooltipButtons is the tooltip index, matching additionalTooltips
                // built from the same array. "Colour2" is index 4 and shows UI_TOOLTIP_COLOUR2.
                int i = Array.IndexOf(TooltipButtons, go.name);
                buttonScript button = go.GetComponent<buttonScript>();
                if (i < 0 || button == null) continue;
                var hover = go.AddComponent<EventTrigger>();
                // i is declared inside the loop, so each lambda keeps its own index.
                Wire(hover, EventTriggerType.PointerEnter, () => button.TooltipShow(i));
                Wire(hover, EventTriggerType.PointerExit, button.TooltipHide);
            }
        }

        static void BuildCursor()
        {
            // A 15 by 15 dot on the canvas.
            CursorDot = (RectTransform)SceneKit.Ui("Cursor", Canvas, typeof(Image)).transform;
            CursorDot.sizeDelta = new Vector2(15, 15);
            TooltipContainer = SceneKit.Ui("TooltipContainer", Canvas, typeof(Image));
            TooltipContainer.transform.localPosition = new Vector3(0, -420, 0);
            ((RectTransform)TooltipContainer.transform).sizeDelta = new Vector2(500, 0);
            // The container and its text start fully transparent, and the container starts with
            // zero height.
            TooltipContainer.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            Text tip = SceneKit.Label("TooltipText", TooltipContainer.transform);
            tip.color = new Color(1, 1, 1, 0);
            Localize tipTerm = tip.gameObject.AddComponent<Localize>();

            GameObject pivot = SceneKit.Obj("ControllerPivot", null);
            Cursor = pivot.AddComponent<cursorScript>();
            // The pivot is its own controllerPivot, so the script and the object it moves are one
            // and the same.
            Cursor.controllerPivot = pivot;
            Cursor.cameraObject = CameraObject;
            Cursor.primaryCanvasObject = Canvas.gameObject;
            Cursor.cursorObject = CursorDot.gameObject;
            Cursor.tooltipContainer = TooltipContainer;
            Cursor.tooltipText = tipTerm;
            Cursor.tooltipTextBox = tip;
            // Each tooltip term is UI_TOOLTIP_ plus the upper-cased name, for example
            // UI_TOOLTIP_LANGUAGENEXT.
            Cursor.additionalTooltips = Array.ConvertAll(TooltipButtons, b => "UI_TOOLTIP_" + b.ToUpperInvariant());
            AfterBuild.Add(WireTooltips);
            // Links the cursor and the pause screen both ways, which needs BuildPausePanel to have
            // run.
            Cursor.PauseScreen = Pause;
            Pause.CursorScript = Cursor;
            // The slot buttons were built before the cursor existed, so they get its reference
            // only now.
            foreach (selectPlayerButton slot in SlotButtons) slot.GetComponent<buttonScript>().cursorScriptRef = Cursor;
            CameraObject.GetComponent<cameraOrbit>().VRcursor = CursorDot.gameObject;
        }

        static void BuildHandHUD()
        {
            // A separate root canvas at 0.001 scale. It starts at alpha 0, so LookWorld reports it
            // hidden until the alpha rises above 0.5.
            HandHUD = SceneKit.Ui("HandHUD", null, typeof(UnityEngine.Canvas), typeof(CanvasGroup), typeof(handHUDscript));
            HandHUD.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            HandHUD.GetComponent<CanvasGroup>().alpha = 0f;
            HandHUD.GetComponent<handHUDscript>().scoreContainer = SceneKit.Ui("ScoreContainer", HandHUD.transform);
        }

        static void BuildSurfaceGenerator()
        {
            GameObject go = SceneKit.Obj("surfaceGenerator", null);
            SurfaceGen = go.AddComponent<surfaceGenerator>();
            SurfaceGen.colourPalette = new Color[24];
            // 24 hues evenly spaced round the wheel at i / 24; entry 8 is hue 1/3, a green.
            for (int i = 0; i < 24; i++) SurfaceGen.colourPalette[i] = Color.HSVToRGB(i / 24f, 0.55f, 0.85f);
            SurfaceGen.puppeteerObject = PuppeteerObject;
            SurfaceGen.cameraObject = CameraObject;
            SurfaceGen.additionalCameraObjects = new[] { PostRender };
            SurfaceGen.cursorObject = Cursor.gameObject;
            SurfaceGen.audioControllerScript = Audio;
            // These stay empty until BuildSurfacePrefabs fills them, and capsuleSeasonalPrefab
            // holds 12 null slots.
            SurfaceGen.landscapePropPrefabsLine = new GameObject[0];
            SurfaceGen.landscapePropPrefabsSplotch = new GameObject[0];
            SurfaceGen.landscapePropPrefabsMix = new GameObject[0];
            SurfaceGen.snowRockPrefabs = new GameObject[0];
            SurfaceGen.closeLandscapePropPrefabs = new GameObject[0];
            SurfaceGen.smallSnowMoundPrefabs = new GameObject[0];
            SurfaceGen.moonPrefabs = new GameObject[0];
            SurfaceGen.cloudPrefabs = new GameObject[0];
            SurfaceGen.ringPrefabs = new GameObject[0];
            SurfaceGen.HorizonLowPrefabs = new GameObject[0];
            SurfaceGen.HorizonHighPrefabs = new GameObject[0];
            SurfaceGen.capsuleSeasonalPrefab = new GameObject[12];
            // A rock size is an index into these ranges: planetSelect saves 0 to 3.
            SurfaceGen.landscapePropScaleRanges = new[] { new Vector2(0.5f, 1f), new Vector2(1f, 2f), new Vector2(1.5f, 2.5f), new Vector2(2f, 3f) };
            // Three count ranges, from 10-15 up to 20-30.
            SurfaceGen.landscapePropCountRanges = new[] { new Vector2(10, 15), new Vector2(15, 25), new Vector2(20, 30) };
            // A line from 0.5 at distance 0 to 1.5 at 30, so 1.0 at 15.
            SurfaceGen.landscapePropScaleFalloff = AnimationCurve.Linear(0f, 0.5f, 30f, 1.5f);
            // Large props closer than 30 units are hidden by GenerateSurface, so they are placed beyond it.
            SurfaceGen.landscapeNearDist = 30f;
            SurfaceGen.landscapeFarDist = 80f;
            SurfaceGen.closeLandscapeNearDist = 1f;
            SurfaceGen.minMoonSize = 2f;
            SurfaceGen.maxMoonSize = 6f;
            SurfaceGen.minMoonCount = 0f;
            SurfaceGen.maxMoonCount = 4f;
            SurfaceGen.moonDistance = 40f;
            SurfaceGen.weatherSeed = new[] { PlanetWeather.Clear, PlanetWeather.Clear, PlanetWeather.Snow, PlanetWeather.Rain, PlanetWeather.Wind, PlanetWeather.ShootingStars };
            // The material order matches the rock families in BuildSurfacePrefabs: 0 line, 1
            // splotch, 2 mix.
            SurfaceGen.rockMaterials = new[] { NewMaterial("RockLine"), NewMaterial("RockSplotch"), NewMaterial("RockMix") };
            SurfaceGen.snowRockMaterials = new[] { NewMaterial("SnowRock") };
            SurfaceGen.moonMaterials = new[] { NewMaterial("Moon") };
            SurfaceGen.floorMaterial = NewMaterial("Floor");
            SurfaceGen.skyboxMaterial = NewMaterial("Skybox");
            SurfaceGen.SnowMoundMaterial = NewMaterial("SnowMound");
            StemMaterial = NewMaterial("Stem");
            SurfaceGen.stemMaterial = StemMaterial;
            SurfaceGen.characterMaterials = new[] { NewMaterial("CharacterSuit"), NewMaterial("CharacterHands") };
            SurfaceGen.atmosphericColor = new Color(0.8f, 0.85f, 1f);
            SurfaceGen.museumAmbient = new Color(0.55f, 0.5f, 0.45f);
            SurfaceGen.capsuleAmbience = new Color(0.35f, 0.4f, 0.5f);
            SurfaceGen.capsuleRim = new Color(0.3f, 0.6f, 1f);
            SurfaceGen.musicHandlerScript = null; // set after the music handler exists (SetUpPuppeteer)

            MuseumPrefab = SceneKit.Prefab("Museum");
            GameObject floor = SceneKit.Obj("Floor", MuseumPrefab.transform, typeof(MeshFilter), typeof(MeshRenderer));
            floor.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube("MuseumFloor");
            floor.GetComponent<MeshRenderer>().sharedMaterial = NewMaterial("MuseumFloor");
            floor.transform.localScale = new Vector3(30, 0.1f, 30);
            SceneKit.Obj("Exhibits", MuseumPrefab.transform);
            foreach (float x in new[] { 3f, -3f })
            {
                // The lamp at x 3 is named LightLeft and the one at x -3 LightRight.
                GameObject lamp = SceneKit.Obj(x > 0 ? "LightLeft" : "LightRight", MuseumPrefab.transform, typeof(Light), typeof(lightFlicker));
                lamp.transform.localPosition = new Vector3(x, 4, 0);
            }
            // The Crowd object carries two environmentalSoundTriggers, each with its own sound,
            // delay range and three positions. Both ids match ambience items from BuildAudio.
            GameObject crowd = SceneKit.Obj("Crowd", MuseumPrefab.transform, typeof(environmentalSoundTrigger));
            var talk = crowd.GetComponent<environmentalSoundTrigger>();
            talk.audioString = "Museum_Conversation";
            talk.delayRange = new Vector2(8, 20);
            talk.locations = new[] { new Vector3(6, 2, 4), new Vector3(-6, 2, 4), new Vector3(0, 2, -7) };
            var steps = crowd.AddComponent<environmentalSoundTrigger>();
            steps.audioString = "Museum_Footsteps";
            steps.delayRange = new Vector2(5, 15);
            steps.locations = new[] { new Vector3(4, 0, -4), new Vector3(-4, 0, -4), new Vector3(5, 0, 5) };
            SurfaceGen.museumPrefab = MuseumPrefab;
            BackdropPrefabs.Add(MuseumPrefab);
        }

        static void BuildPlant()
        {
            Sun = SceneKit.Obj("Sun", null, typeof(Light)).transform;
            // The plant grows towards this position, high above and ahead of the scene's origin.
            Sun.position = new Vector3(10, 60, 40);
            GameObject go = SceneKit.Obj("Plant", null);
            Plant = go.AddComponent<plantScript>();
            Plant.puppeteerObject = PuppeteerObject;
            Plant.audioControllerScript = Audio;
            Plant.sunTransform = Sun;
            Plant.stemMaterial = StemMaterial;
            Plant.lineTex = new Texture2D(8, 64) { name = "StemLine" };
            Plant.cheapPlantDist = new Vector2(4, 12);
            Plant.cheapPlantGaps = new Vector2(0.5f, 1.5f);
            GameObject cheap = SceneKit.Prefab("CheapPlant", typeof(cheapPlantScript));
            var cheapScript = cheap.GetComponent<cheapPlantScript>();
            cheapScript.leafCount = new Vector2(2, 5);
            cheapScript.leafScale = new Vector2(0.1f, 0.3f);
            cheapScript.plantScale = Vector3.one;
            Plant.cheapPlantPrefab = cheap;
            // The generator gets the live plant object, not a prefab.
            SurfaceGen.plantObject = go;
        }

        static void BuildMods()
        {
            LeafMaterial = NewMaterial("Leaf");
            FlowerMaterial = NewMaterial("Flower");
            UnknownSprite = NewSprite("Unknown");
            Mods = new List<GameObject>();
            GameObject holder = SceneKit.Obj("Mods", null);
            Color[] leafColours = { new Color(0.3f, 0.7f, 0.25f), new Color(0.6f, 0.8f, 0.2f), new Color(0.1f, 0.5f, 0.45f), new Color(0.75f, 0.35f, 0.15f) };
            Color[] stemColours = { new Color(0.35f, 0.55f, 0.2f), new Color(0.5f, 0.35f, 0.2f), new Color(0.2f, 0.4f, 0.4f), new Color(0.6f, 0.2f, 0.3f) };
            Color[] flowerColours = { new Color(1f, 0.85f, 0.2f), new Color(0.95f, 0.4f, 0.6f), new Color(0.55f, 0.4f, 0.95f), new Color(1f, 1f, 1f) };
            // Stem colours unlock with the leaf colours of the same rank: the plant picks both with one index.
            int[] colourUnlocks = { 0, 3, 6, 9 }, leafShapeUnlocks = { 0, 2, 5, 8 }, flowerShapeUnlocks = { 0, 4, 7, 10 }, flowerColourUnlocks = { 0, 1, 5, 11 };
            LeafColourMods = new int[4];
            LeafShapeMods = new int[4];
            StemColourMods = new int[4];
            FlowerShapeMods = new int[4];
            FlowerColourMods = new int[4];
            // The five loops run in this order, so Mods holds LeafColour at 0-3, LeafShape at 4-7,
            // StemColour at 8-11, FlowerShape at 12-15 and FlowerColour at 16-19. The index arrays
            // record these positions.
            for (int i = 0; i < 4; i++) LeafColourMods[i] = Mod(holder, "LeafColour" + i, colourUnlocks[i], leafColours[i], null, m => m.leafColourMod = true);
            // Each shape mod gets a new prefab of its own from LeafPrefab.
            for (int i = 0; i < 4; i++) LeafShapeMods[i] = Mod(holder, "LeafShape" + i, leafShapeUnlocks[i], Color.white, LeafPrefab("Leaf" + i, false), m => m.leafShapeMod = true);
            for (int i = 0; i < 4; i++) StemColourMods[i] = Mod(holder, "StemColour" + i, colourUnlocks[i], stemColours[i], null, m => m.stemColourMod = true);
            for (int i = 0; i < 4; i++) FlowerShapeMods[i] = Mod(holder, "FlowerShape" + i, flowerShapeUnlocks[i], Color.white, LeafPrefab("Flower" + i, true), m => m.flowerShapeMod = true);
            for (int i = 0; i < 4; i++) FlowerColourMods[i] = Mod(holder, "FlowerColour" + i, flowerColourUnlocks[i], flowerColours[i], null, m => m.flowerColourMod = true);
        }

        static int Mod(GameObject holder, string name, int unlockAt, Color colour, GameObject leafObject, Action<modItem> kind)
        {
            GameObject go = SceneKit.Ui(name, holder.transform);
            var item = go.AddComponent<modItem>();
            // modID is the item's position in Mods, the same value the method returns.
            item.modID = Mods.Count;
            item.unlockAt = unlockAt;
            // Cost and multiplier grow with the unlock level: unlockAt 5 gives starCost 20 and
            // pointMultiply 1.25.
            item.starCost = 5 + 3 * unlockAt;
            item.pointMultiply = 1f + 0.05f * unlockAt;
            item.colour = colour;
            item.leafObject = leafObject;
            item.image = NewSprite(name + "Icon");
            item.iconObject = SceneKit.Picture("Icon", go.transform).gameObject;
            item.puppeteerObject = PuppeteerObject;
            // The kind callback sets the one flag that names the mod's type.
            kind(item);
            Mods.Add(go);
            return Mods.Count - 1;
        }

        static GameObject LeafPrefab(string name, bool flower)
        {
            // Flowers get flowerScript and leaves get leafScript; all of them share FlowerMaterial
            // or LeafMaterial.
            GameObject leaf = SceneKit.Prefab(name, typeof(MeshFilter), typeof(MeshRenderer), flower ? typeof(flowerScript) : typeof(leafScript));
            leaf.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube(name + "Mesh");
            leaf.GetComponent<MeshRenderer>().sharedMaterial = flower ? FlowerMaterial : LeafMaterial;
            return leaf;
        }

        static void SetUpPuppeteer()
        {
            puppeteer p = Puppeteer;
            p.cameraObject = CameraObject;
            p.surfaceGeneratorObject = SurfaceGen.gameObject;
            p.plantObject = Plant.gameObject;
            p.highScoreObject = HighScoreText.gameObject;
            p.PauseMenu = Pause;
            p.handHUDcanvas = HandHUD;
            // Three tables of 25 levels, filled by the loop below.
            p.levelThresholds = new int[25];
            p.starsPerLevel = new int[25];
            p.cellUnlockLevels = new int[25];
            for (int level = 0; level < 25; level++)
            {
                // Level 0 needs 250 and each level after it 125 more, so level 4 needs 750.
                p.levelThresholds[level] = 250 + 125 * level;
                // Two stars for levels 0-4, three for 5-9, and so on up to six for 20-24.
                p.starsPerLevel[level] = 2 + level / 5;
                // (level + 1) / 2 capped at 9: levels 1 and 2 give 1, level 3 gives 2, and level
                // 17 reaches the cap.
                p.cellUnlockLevels[level] = Mathf.Min(9, (level + 1) / 2);
            }
            // The indicator arrays and plantCombos are left empty.
            p.levelIndicatorNumbers = new GameObject[0];
            p.levelIndicatorFills = new GameObject[0];
            p.starIndicatorNumbers = new GameObject[0];
            p.plantCombos = new string[0];
            p.playerColours = new[]
            {
                new Color(0.95f, 0.35f, 0.25f), new Color(1f, 0.8f, 0.2f), new Color(0.35f, 0.8f, 0.35f),
                new Color(0.25f, 0.75f, 0.9f), new Color(0.35f, 0.4f, 0.95f), new Color(0.85f, 0.35f, 0.85f),
            };
            // The defaults are entry 0 of each kind, Mods 0, 4, 8, 12 and 16, all with unlockAt 0.
            p.defaultLeafColour = LeafColourMods[0];
            p.defaultLeafShape = LeafShapeMods[0];
            p.defaultStemColour = StemColourMods[0];
            p.defaultFlowerShape = FlowerShapeMods[0];
            p.defaultFlowerColour = FlowerColourMods[0];
            p.slowMoStart = 0.5f;
            p.slowMoDuration = 1f;
            p.uiWhite = new Color(0.95f, 0.95f, 0.95f);
            p.uiBlack = new Color(0.1f, 0.1f, 0.12f);
            // Fills the link left null in BuildSurfaceGenerator, now that the music handler
            // exists.
            SurfaceGen.musicHandlerScript = MusicHandler;
        }

        /// <summary>Whether a UI object lies within the canvas's area (the scripts hide buttons by moving them far off it).</summary>
        public static bool OnCanvas(GameObject ui)
        {
            // Walks up the parents; an object not under the canvas counts as on it and returns
            // true.
            Transform up = ui.transform;
            while (up != null && up != Canvas) up = up.parent;
            if (up == null) return true;
            // Otherwise the object's position in canvas space must lie within half the canvas size
            // on both axes. With 1600 by 1000, x 790 is on and x 900 is off.
            Vector3 p = Canvas.InverseTransformPoint(ui.transform.position);
            Vector2 half = ((RectTransform)Canvas).sizeDelta / 2f;
            return Mathf.Abs(p.x) <= half.x && Mathf.Abs(p.y) <= half.y;
        }

        // ---- look ----

        public static void Look(StringBuilder sb)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            UIpanel current = Puppeteer != null ? Puppeteer.CurrentPanel : null;
            if (current == null) sb.AppendLine("panel: none");
            else
            {
                sb.Append("panel: ").Append(current.name);
                var group = current.GetComponent<CanvasGroup>();
                // The panel's alpha is printed only while it is below 1.
                if (group != null && group.alpha < 1f) sb.Append(string.Format(inv, " (alpha {0:0.##})", group.alpha));
                sb.AppendLine();
                Session.Describe(sb, current.transform, "  ");
                var logo = current.GetComponent<splashLogo>();
                if (logo != null && logo.logoImage != null && logo.logoImage.activeInHierarchy)
                {
                    Vector2 size = ((RectTransform)logo.logoImage.transform).sizeDelta;
                    sb.AppendLine(string.Format(inv, "  logo size {0:0} x {1:0}", size.x, size.y));
                }
            }
            if (Pause != null && Pause.IsPaused)
            {
                sb.AppendLine("paused:");
                Session.Describe(sb, PausePanel.transform, "  ");
            }

            if (SurfaceGen != null)
            {
                int env = SurfaceGen.currentEnvironment;
                // Environments 0, 1 and 2 are the museum, capsule and surface; any other value
                // prints "none".
                string kind = env == 0 ? "museum" : env == 1 ? "capsule" : env == 2 ? "surface" : "none";
                var clones = new List<string>();
                // Only active root objects whose name is a backdrop prefab's name plus "(Clone)"
                // are listed, each once.
                foreach (GameObject root in EngineLoop.Roots)
                {
                    if (!root.activeInHierarchy) continue;
                    foreach (GameObject prefab in BackdropPrefabs)
                        if (prefab != null && root.name == prefab.name + "(Clone)") { clones.Add(root.name); break; }
                }
                sb.Append("backdrop: ").Append(kind);
                if (clones.Count > 0) sb.Append(" (").Append(string.Join(", ", clones)).Append(')');
                sb.AppendLine();
            }
            var fade = CameraObject != null ? CameraObject.GetComponent<fadeToBlackEffect>() : null;
            if (fade != null) sb.AppendLine(string.Format(inv, "fade: {0:0.##}", fade.intensity));
            if (Time.timeScale != 1f) sb.AppendLine(string.Format(inv, "time scale: {0:0.###}", Time.timeScale));
            // A tooltip of -1 means none is showing, so no line is added.
            if (Cursor != null && Cursor.currentTooltip != -1 && Cursor.tooltipTextBox != null)
                sb.AppendLine("tooltip: " + Cursor.tooltipTextBox.text);
            // The area reports run last, in the order they registered; LookWorld is one of them.
            foreach (Action<StringBuilder> looker in Lookers) looker(sb);
        }
    }
}
