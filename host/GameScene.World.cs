// The game scene's world: the hand rig and controller warning, every prefab the
// surface generator places (floor, props, moons, rings, clouds, weather, horizons, capsule, seasonal props), the
// camera-screen panel with its photo capture, and the camera rig's extra scripts (screenshot, trailer, Vectrosity).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CurvedUI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        public static GameObject HandHandlerPrefab, FloorPrefab, CapsulePrefab;
        public static GameObject ControllerWarning, WarningCapsule;    // disconnectCheck and the capsule it shows
        public static cameraTakePhoto PhotoScript;
        public static CaptureAndSave PhotoCapture;
        public static GameObject CameraButton;                         // on the hub: opens the camera screen
        public static GameObject TrailerCameraObject;                  // inactive unless a trailer is recorded (--trailer)
        static GameObject[] s_cursorParts;
        static HashSet<string> s_rockNames, s_smallPropNames;

        static partial void BuildControllerAndBackdrops()
        {
            // An empty object with no parent given, handed to the surface generator as its
            // testOrient before any of the rig or prefabs are built.
            SurfaceGen.testOrient = SceneKit.Obj("ControllerOrientation", null);
            BuildHandRig();
            BuildControllerWarning();
            BuildSurfacePrefabs();
            BuildCapsule();
            // Registers the world report, so Look appends these lines after its own, in the order
            // the Lookers were added.
            Lookers.Add(LookWorld);
        }

        // ---- controller: hands, warning, tooltips ----

        static void BuildHandRig()
        {
            // The rig is built as a prefab and handed to the generator at the end of this method;
            // LookWorld reaches the live copy through Puppeteer.handHandler instead.
            HandHandlerPrefab = SceneKit.Prefab("HandHandler", typeof(handHandleScript));
            var rig = HandHandlerPrefab.GetComponent<handHandleScript>();
            // n sizes every per-hand array, but armLengths is a literal of exactly two values, so
            // a different n needs that literal changed too.
            int n = 2;
            rig.hands = new GameObject[n];
            rig.hoses = new GameObject[n];
            rig.buttonPresses = new GameObject[n];
            rig.tubeGlows = new GameObject[n];
            rig.lightGlows = new GameObject[n];
            rig.shoulders = new GameObject[n];
            rig.elbows = new GameObject[n];
            rig.armLengths = new[] { 0.3f, 0.3f };
            for (int i = 0; i < n; i++)
            {
                float side = i == 0 ? 1f : -1f; // hand 0 is the right hand
                GameObject shoulder = SceneKit.Obj("Shoulder" + i, HandHandlerPrefab.transform);
                // Shoulder x is 0.2 * side: +0.2 for hand 0 and -0.2 for hand 1, which mirrors the
                // arms. Because shoulder, elbow and hand are nested, the hand ends 0.55 forward of
                // its shoulder (0.25 + 0.3) and 0.05 lower.
                shoulder.transform.localPosition = new Vector3(0.2f * side, -0.35f, 0f);
                GameObject elbow = SceneKit.Obj("Elbow" + i, shoulder.transform);
                elbow.transform.localPosition = new Vector3(0f, -0.05f, 0.25f);
                GameObject hand = SceneKit.Obj("Hand" + i, elbow.transform, typeof(Animator), typeof(SkinnedMeshRenderer));
                hand.transform.localPosition = new Vector3(0f, 0f, 0.3f);
                hand.GetComponent<Animator>().currentState = "idle";
                hand.GetComponent<SkinnedMeshRenderer>().sharedMaterials = SurfaceGen.characterMaterials;
                rig.shoulders[i] = shoulder;
                rig.elbows[i] = elbow;
                rig.hands[i] = hand;
                // The press, tube glow and light glow are children of the hose, so their offsets
                // are in hose units. With the hose's 0.05 scale they sit 0.03 up, 0.05 forward and
                // 0.1 forward in hand space, and their zero scale leaves them invisible as built.
                rig.hoses[i] = Part("Hose" + i, hand.transform, new Vector3(0f, -0.02f, 0.12f), Vector3.one * 0.05f);
                rig.buttonPresses[i] = Part("ButtonPress" + i, rig.hoses[i].transform, new Vector3(0f, 0.6f, 0f), Vector3.zero);
                rig.tubeGlows[i] = Part("TubeGlow" + i, rig.hoses[i].transform, new Vector3(0f, 0f, 1f), Vector3.zero);
                rig.lightGlows[i] = Part("LightGlow" + i, rig.hoses[i].transform, new Vector3(0f, 0f, 2f), Vector3.zero);
                // Each wristband's colouredImage gets the hand index, 0 or 1, as its colour.
                SceneKit.Obj("Wristband" + i, hand.transform, typeof(colouredImage)).GetComponent<colouredImage>().colour = i;
            }
            // The HUD's tilt off the primary hand (degrees), so it faces the player over the wrist.
            rig.xSpin = 70f;
            rig.ySpin = 15f;
            rig.zSpin = 10f;
            // Handed to the generator only after every array on the rig is filled.
            SurfaceGen.handHandlerPrefab = HandHandlerPrefab;
        }

        /// <summary>
        /// Builds a child cube at a local position and scale and sets no material, unlike PropMesh.
        /// It requests a cube mesh named after the part on each call.
        /// </summary>
        static GameObject Part(string name, Transform parent, Vector3 position, Vector3 scale)
        {
            GameObject go = SceneKit.Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
            go.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube(name + "Mesh");
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            return go;
        }

        static void BuildControllerWarning()
        {
            // The check stays active and finds "GvrControllerMain" by name; the capsule it shows sits under it.
            ControllerWarning = SceneKit.Ui("ControllerWarning", Canvas, typeof(disconnectCheck));
            WarningCapsule = SceneKit.Ui("WarningCapsule", ControllerWarning.transform, typeof(Image));
            ((RectTransform)WarningCapsule.transform).sizeDelta = new Vector2(700, 300);
            WarningCapsule.GetComponent<Image>().color = new Color(0.1f, 0.1f, 0.12f, 0.9f);
            // The title and hint sit 60 above and below the capsule's centre, inside its 300-high
            // box (half height 150).
            Term("Title", WarningCapsule.transform, "UI_WARNING_CONTROLLER_DISCONNECTED").transform.localPosition = new Vector3(0, 60, 0);
            Term("Hint", WarningCapsule.transform, "UI_WARNING_CONTROLLER_RECONNECT").transform.localPosition = new Vector3(0, -60, 0);
            ControllerWarning.GetComponent<disconnectCheck>().capsule = WarningCapsule;
        }

        // ---- backdrops: everything the surface generator places ----

        static GameObject PropMesh(string name, Material material, Vector3 position, Vector3 scale, params Type[] components)
        {
            // Unlike Part, this makes a root prefab, sets a world position rather than a local
            // one, and adds the extra script types before the mesh filter and renderer.
            GameObject go = SceneKit.Prefab(name, components);
            go.AddComponent<MeshFilter>().sharedMesh = SceneKit.Cube(name + "Mesh");
            go.AddComponent<MeshRenderer>().sharedMaterial = material;
            go.transform.position = position;
            go.transform.localScale = scale;
            return go;
        }

        static GameObject[] Props(string name, int count, Material material, float size, HashSet<string> kind)
        {
            var props = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                // Variant i is 0.6 + 0.2 * i times size tall, so a set of three runs 0.6, 0.8 and
                // 1.0. With size 0.2 the pebbles are 0.12, 0.16 and 0.2 high.
                props[i] = PropMesh(name + i, material, Vector3.zero, new Vector3(size, size * (0.6f + 0.2f * i), size));
                // Records the name a clone will carry, for example "RockLine0(Clone)". LookWorld
                // matches the generator's children against these names to count them by kind.
                kind.Add(props[i].name + "(Clone)");
            }
            return props;
        }

        static GameObject Weather(string name, Vector3 position, bool playOnAwake)
        {
            // A particle-system prefab at a world position; playOnAwake is set per prefab by the
            // caller.
            GameObject go = SceneKit.Prefab(name, typeof(ParticleSystem));
            go.transform.position = position;
            go.GetComponent<ParticleSystem>().playOnAwake = playOnAwake;
            return go;
        }

        static void BuildSurfacePrefabs()
        {
            surfaceGenerator gen = SurfaceGen;
            // New sets on each build, filled by the Props calls below. Rocks and small props go to
            // separate sets so LookWorld counts them apart.
            s_rockNames = new HashSet<string>();
            s_smallPropNames = new HashSet<string>();
            // Each rock family takes the rockMaterials entry of its own index, so this needs the
            // three materials set in BuildSurfaceGenerator. The pebbles reuse material 0 at a
            // fifth of the size.
            gen.landscapePropPrefabsLine = Props("RockLine", 3, gen.rockMaterials[0], 1f, s_rockNames);
            gen.landscapePropPrefabsSplotch = Props("RockSplotch", 3, gen.rockMaterials[1], 1f, s_rockNames);
            gen.landscapePropPrefabsMix = Props("RockMix", 3, gen.rockMaterials[2], 1f, s_rockNames);
            gen.snowRockPrefabs = Props("SnowRock", 2, gen.snowRockMaterials[0], 1f, s_rockNames);
            gen.closeLandscapePropPrefabs = Props("Pebble", 3, gen.rockMaterials[0], 0.2f, s_smallPropNames);
            gen.smallSnowMoundPrefabs = Props("SnowMound", 2, gen.SnowMoundMaterial, 0.4f, s_smallPropNames);
            // The only moon shape; LookWorld counts its clones by the name "Moon(Clone)".
            gen.moonPrefabs = new[] { PropMesh("Moon", gen.moonMaterials[0], Vector3.zero, Vector3.one) };

            // Ring type 0 is clouds; ring types 1 and 2 pick these two (planetSelect saves ring types 0..2).
            gen.cloudPrefabs = new[]
            {
                PropMesh("Clouds0", NewMaterial("Clouds"), new Vector3(0, 35, 0), new Vector3(120, 1, 120), typeof(cloudRotate)),
                PropMesh("Clouds1", NewMaterial("CloudsWispy"), new Vector3(0, 45, 0), new Vector3(150, 1, 150), typeof(cloudRotate)),
            };
            // A flat slab 60 up, 400 across and 0.5 thick, which becomes ringPrefabs entry 0.
            GameObject ring = PropMesh("PlanetRing", NewMaterial("PlanetRing"), new Vector3(0, 60, 0), new Vector3(400, 0.5f, 400));
            GameObject belt = SceneKit.Prefab("AsteroidBelt", typeof(asteroidSpin));
            belt.transform.position = new Vector3(0, 50, 0);
            var spin = belt.GetComponent<asteroidSpin>();
            spin.asteroidMaterial = NewMaterial("Asteroid");
            spin.rimColour = new Color(0.6f, 0.7f, 1f);
            // Eight asteroids are spaced evenly round a circle of radius 90 at angle i * 2π / 8.
            // Asteroid 2, at π/2, lands at local (0, 0, 90).
            spin.asteroids = new GameObject[8];
            for (int i = 0; i < spin.asteroids.Length; i++)
            {
                GameObject rock = SceneKit.Obj("Asteroid" + i, belt.transform, typeof(MeshFilter), typeof(MeshRenderer));
                rock.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube("AsteroidMesh");
                // Every asteroid holds the same material reference from asteroidSpin, so a change
                // to that material shows on all eight.
                rock.GetComponent<MeshRenderer>().sharedMaterial = spin.asteroidMaterial;
                float angle = i * Mathf.PI * 2f / spin.asteroids.Length;
                rock.transform.localPosition = new Vector3(Mathf.Cos(angle) * 90f, 0f, Mathf.Sin(angle) * 90f);
                // The scale cycles 3, 4, 5 with i % 3, giving 3, 4, 5, 3, 4, 5, 3, 4 for the eight
                // rocks.
                rock.transform.localScale = Vector3.one * (3f + i % 3);
                spin.asteroids[i] = rock;
            }
            // The ring slab and the asteroid belt are the only ring prefabs; the clouds are kept
            // in their own array.
            gen.ringPrefabs = new[] { ring, belt };

            gen.snowPrefab = Weather("Snow", new Vector3(0, 12, 0), true);
            gen.windPrefab = Weather("Wind", new Vector3(0, 2, -20), true);
            gen.shootingStarsPrefab = Weather("ShootingStars", new Vector3(0, 60, 30), true);

            // The low and high horizons differ only in height (10 or 6 against 30 or 20) and width
            // (200 against 260). The two variants of each share a material name, but NewMaterial
            // makes a separate instance for each call.
            gen.HorizonLowPrefabs = new[]
            {
                PropMesh("HorizonLowHills", NewMaterial("HorizonLow"), Vector3.zero, new Vector3(200, 10, 200)),
                PropMesh("HorizonLowDunes", NewMaterial("HorizonLow"), Vector3.zero, new Vector3(200, 6, 200)),
            };
            gen.HorizonHighPrefabs = new[]
            {
                PropMesh("HorizonHighPeaks", NewMaterial("HorizonHigh"), Vector3.zero, new Vector3(260, 30, 260)),
                PropMesh("HorizonHighMesas", NewMaterial("HorizonHigh"), Vector3.zero, new Vector3(260, 20, 260)),
            };
            // Only clouds and rings, among the prefabs made here, go into BackdropPrefabs, so Look
            // names their active clones at the root. The rocks, moon, weather and horizons are
            // left out.
            BackdropPrefabs.AddRange(gen.cloudPrefabs);
            BackdropPrefabs.AddRange(gen.ringPrefabs);
            // BuildFloor reads floorMaterial and skyboxMaterial, which BuildSurfaceGenerator set
            // earlier in Build.
            BuildFloor();
        }

        static void BuildFloor()
        {
            FloorPrefab = SceneKit.Prefab("Floor", typeof(surfaceScript));
            var surface = FloorPrefab.GetComponent<surfaceScript>();
            GameObject terrain = SceneKit.Obj("Terrain", FloorPrefab.transform, typeof(MeshFilter), typeof(MeshRenderer));
            terrain.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube("Terrain");
            terrain.GetComponent<MeshRenderer>().sharedMaterial = SurfaceGen.floorMaterial;
            // A thin 60 by 60 slab; the lander's FollowTerrain is given this transform below.
            terrain.transform.localScale = new Vector3(60, 0.1f, 60);

            GameObject lander = SceneKit.Obj("Lander", FloorPrefab.transform, typeof(Animator), typeof(idleLander), typeof(FollowTerrain));
            lander.transform.localPosition = new Vector3(4, 0, 7);
            lander.transform.localEulerAngles = new Vector3(0, 200, 0);
            lander.GetComponent<FollowTerrain>().terrain = terrain.transform;
            var landerAnim = lander.GetComponent<Animator>();
            // The idle states idle0 to idle3 last 4, 5, 6 and 7 seconds.
            for (int i = 0; i < 4; i++) landerAnim.stateLengths["idle" + i] = 4f + i;
            GameObject dust = SceneKit.Obj("LandingDust", lander.transform, typeof(Animator), typeof(deleteAfterAnimation));
            var dustAnim = dust.GetComponent<Animator>();
            dustAnim.currentState = "dustSettle";
            dustAnim.stateLengths["dustSettle"] = 2f;
            // The dust starts in the 2-second dustSettle state, and deleteAfterAnimation gets a
            // delay of 0.5.
            dust.GetComponent<deleteAfterAnimation>().delay = 0.5f;

            GameObject pot = Part("PlantPot", FloorPrefab.transform, new Vector3(0, 0, 1.5f), new Vector3(0.4f, 0.3f, 0.4f));
            GameObject tank = Part("WaterTank", FloorPrefab.transform, new Vector3(-1.2f, 0, 1.8f), new Vector3(0.5f, 0.8f, 0.5f));
            GameObject burst = SceneKit.Obj("GrowBurst", pot.transform, typeof(ParticleSystem));
            // The grow burst does not start by itself; it is listed in the surface's plantrEffects
            // below.
            burst.GetComponent<ParticleSystem>().playOnAwake = false;
            GameObject spores = SceneKit.Obj("Spores", FloorPrefab.transform, typeof(ParticleSystem), typeof(moveUp));
            spores.transform.localPosition = new Vector3(0, 0.5f, 5);

            GameObject sky = SceneKit.Obj("Skybox", FloorPrefab.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(rotatingSky));
            sky.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube("SkyDome");
            sky.GetComponent<MeshRenderer>().sharedMaterial = SurfaceGen.skyboxMaterial;
            sky.transform.localScale = new Vector3(300, 300, 300);
            sky.GetComponent<rotatingSky>().rotationSpeed = 0.5f;

            // The pot and tank are listed as the objects hidden in cutscenes, while the lander
            // script and sky are passed as direct references.
            surface.invisibleInCutscene = new[] { pot, tank };
            surface.plantrEffects = new[] { burst };
            surface.landerScript = lander.GetComponent<idleLander>();
            surface.skyboxObject = sky;
            // The wind around the player (the Earth surface removes these).
            Wind(FloorPrefab, "Planet_LongWind", new Vector2(10, 25));
            // The two short winds share one delay range of 6 to 14; the long wind waits 10 to 25.
            Wind(FloorPrefab, "Planet_ShortWind1", new Vector2(6, 14));
            Wind(FloorPrefab, "Planet_ShortWind2", new Vector2(6, 14));
            SurfaceGen.floorPrefab = FloorPrefab;
        }

        static void Wind(GameObject floor, string id, Vector2 delay)
        {
            // Each call adds another environmentalSoundTrigger to the same floor object, so the
            // floor ends with three. Every id must match an ambience item that BuildAudio added.
            var wind = floor.AddComponent<environmentalSoundTrigger>();
            wind.audioString = id;
            wind.delayRange = delay;
            // Four corners 8 units out on each axis and 3 up around the floor's origin.
            wind.locations = new[] { new Vector3(8, 3, 8), new Vector3(-8, 3, 8), new Vector3(8, 3, -8), new Vector3(-8, 3, -8) };
        }

        static void BuildCapsule()
        {
            CapsulePrefab = SceneKit.Prefab("Capsule", typeof(capsuleScript));
            GameObject sky = SceneKit.Obj("CapsuleSkybox", CapsulePrefab.transform, typeof(MeshFilter), typeof(MeshRenderer), typeof(capsuleSkybox));
            sky.GetComponent<MeshFilter>().sharedMesh = SceneKit.Cube("CapsuleSkyDome");
            var skybox = sky.GetComponent<capsuleSkybox>();
            skybox.skyMaterial = NewMaterial("CapsuleSky");
            // The star and warp textures are blank 256 by 256 textures that carry only a name.
            skybox.starTexture = new Texture2D(256, 256) { name = "StarField" };
            skybox.warpTexture = new Texture2D(256, 256) { name = "WarpStreaks" };
            sky.GetComponent<MeshRenderer>().sharedMaterial = skybox.skyMaterial;
            sky.transform.localScale = new Vector3(200, 200, 200);
            // The capsule script gets the sky object directly, as the floor's surfaceScript does.
            CapsulePrefab.GetComponent<capsuleScript>().skyboxObject = sky;

            // The interior the cutscenes animate (handHandleScript finds it by this name).
            GameObject interior = SceneKit.Obj("CapsuleInterior_Rig_EXPORT", CapsulePrefab.transform, typeof(Animator), typeof(SkinnedMeshRenderer));
            interior.GetComponent<Animator>().currentState = "idle";
            interior.GetComponent<SkinnedMeshRenderer>().sharedMaterial = NewMaterial("CapsuleInterior");
            GameObject console = SceneKit.Obj("ConsoleLight", CapsulePrefab.transform, typeof(Light), typeof(lightFlicker));
            console.transform.localPosition = new Vector3(0, 1.2f, 1.4f);
            // The console light's lightFlicker starts at 0.5, and the light sits 1.2 up and 1.4
            // forward in the capsule.
            console.GetComponent<lightFlicker>().startTime = 0.5f;
            SurfaceGen.capsulePrefab = CapsulePrefab;

            // Seasonal props (surfaceGenerator.Awake's date ranges: February 11-17, December 1-30).
            SurfaceGen.capsuleSeasonalPrefab[1] = PropMesh("SeasonalHearts", NewMaterial("Hearts"), new Vector3(0, 1.6f, 1.3f), new Vector3(0.3f, 0.3f, 0.05f));
            // Only slots 1 and 11 of the 12-slot array sized in BuildSurfaceGenerator are filled;
            // the other ten stay null.
            SurfaceGen.capsuleSeasonalPrefab[11] = PropMesh("SeasonalTree", NewMaterial("Tree"), new Vector3(1.1f, 0, 0.9f), new Vector3(0.4f, 0.9f, 0.4f));
            // The capsule and both seasonal props count as backdrops, so Look names their active
            // clones at the root.
            BackdropPrefabs.Add(CapsulePrefab);
            BackdropPrefabs.Add(SurfaceGen.capsuleSeasonalPrefab[1]);
            BackdropPrefabs.Add(SurfaceGen.capsuleSeasonalPrefab[11]);
        }

        // ---- photo: the camera screen ----

        static partial void BuildPhoto()
        {
            // The capture component lives on its own root object and is handed to the camera
            // script below.
            PhotoCapture = SceneKit.Obj("CaptureAndSave", null, typeof(CaptureAndSave)).GetComponent<CaptureAndSave>();
            // Panel adds the camera screen to Panels, so it becomes one of the puppeteer's UI
            // panels.
            UIpanel panel = Panel("CameraScreenPanel", typeof(cameraTakePhoto));
            panel.isCameraScreen = true;
            CameraScreenPanel = panel.gameObject;
            GameObject finder = SceneKit.Ui("ViewFinder", CameraScreenPanel.transform, typeof(Image));
            ((RectTransform)finder.transform).sizeDelta = new Vector2(800, 600);
            // The viewfinder is 600 high (half 300), so a hint at -360 sits 60 below its lower
            // edge.
            Term("Hint", CameraScreenPanel.transform, "UI_CAMERA_TAKEPHOTO").transform.localPosition = new Vector3(0, -360, 0);

            s_cursorParts = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                Image corner = SceneKit.Picture("FrameCorner" + i, CursorDot);
                // The corners are parented to the cursor dot, so the frame moves with the pointer.
                // Even i goes left and odd i right; i 0 and 1 are on top and 2 and 3 below, so
                // corner 3 sits at (40, -30). Each starts hidden.
                corner.transform.localPosition = new Vector3(i % 2 == 0 ? -40 : 40, i < 2 ? 30 : -30, 0);
                ((RectTransform)corner.transform).sizeDelta = new Vector2(12, 12);
                corner.gameObject.SetActive(false);
                s_cursorParts[i] = corner.gameObject;
            }
            PhotoScript = CameraScreenPanel.GetComponent<cameraTakePhoto>();
            PhotoScript.captureObjectScript = PhotoCapture;
            // cursorPivot is the ControllerPivot object holding cursorScript, not the dot on the
            // canvas.
            PhotoScript.cursorPivot = Cursor.gameObject;
            PhotoScript.viewFinder = finder;
            // The viewfinder camera is a child of the main camera, so it follows the view; its 800
            // by 600 texture matches the viewfinder's size.
            PhotoScript.viewFinderCam = SceneKit.Obj("ViewFinderCamera", CameraObject.transform, typeof(Camera)).GetComponent<Camera>();
            PhotoScript.viewFinderTex = new Texture2D(800, 600) { name = "ViewFinder" };
            PhotoScript.cursorParts = s_cursorParts;

            // The hub (the ship's command room) has the camera button; the photo hands back to it.
            AfterBuild.Add(() =>
            {
                // This is deferred to AfterBuild because the hub area sets HubPanel. Without a
                // hub, no camera button is made and CameraButton stays null.
                if (HubPanel == null) return;
                buttonScript look = StyledButton("CameraButton", HubPanel.transform, "UI_BUTTON_CAMERA", new Color(0.3f, 0.6f, 0.9f));
                CameraButton = look.gameObject;
                CameraButton.transform.localPosition = new Vector3(480, -320, 0);
                var move = CameraButton.AddComponent<movePanel>();
                move.currentPanel = HubPanel;
                move.nextPanel = CameraScreenPanel;
                move.puppeteerObject = PuppeteerObject;
                // StyledButton already added ClickSound, so the sound plays before Press switches
                // from the hub to the camera screen.
                CameraButton.GetComponent<Button>().onClick.AddListener(move.Press);
            });
        }

        // ---- camera rig ----

        static partial void BuildCameraRig()
        {
            CameraObject.AddComponent<vectorCamera>();
            CameraObject.AddComponent<screengrab>().canvasObject = Canvas.gameObject;
            // Switched on to record a trailer (start option --trailer): drifts forward and shows the title after six seconds.
            TrailerCameraObject = SceneKit.Obj("TrailerCamera", null, typeof(Camera), typeof(trailerCamera));
            TrailerCameraObject.transform.position = new Vector3(0, 2, -6);
            GameObject title = SceneKit.Obj("TrailerTitle", TrailerCameraObject.transform, typeof(Animator));
            title.transform.localPosition = new Vector3(0, 0, 3);
            // The title starts inactive and becomes trailerCamera's animObject; LookWorld reports
            // it on or off from that same field.
            title.SetActive(false);
            TrailerCameraObject.GetComponent<trailerCamera>().animObject = title;
            // The trailer camera is built in every session but is active only when the option is
            // given.
            TrailerCameraObject.SetActive(Session.Option("--trailer"));
        }

        // ---- look ----

        static void LookWorld(StringBuilder sb)
        {
            // The invariant culture keeps numbers printed with dots whatever the machine's locale.
            CultureInfo inv = CultureInfo.InvariantCulture;
            // Reported only while the capsule is active in the hierarchy.
            if (WarningCapsule != null && WarningCapsule.activeInHierarchy)
            {
                sb.AppendLine("controller warning:");
                Session.Describe(sb, WarningCapsule.transform, "  ");
            }

            if (Cursor != null)
            {
                var settings = Canvas.GetComponent<CurvedUISettings>();
                Vector2 p = Vector2.zero;
                // Casts the cursor's ray onto the curved canvas. p starts at zero and holds canvas
                // coordinates only when hit is true; they are printed rounded to whole units.
                bool hit = settings.RaycastToCanvasSpace(Cursor.myRay, ref p);
                sb.Append("cursor: ").Append(hit ? string.Format(inv, "({0:0}, {1:0}) on the canvas", p.x, p.y) : "off the canvas");
                // A connected controller is reported as the pointer's source; any other connection
                // state is reported as the head.
                sb.Append(GvrController.State == GvrConnectionState.Connected ? ", from the controller" : ", from the head");
                // Only corner 0 is checked to report the viewfinder frame.
                if (s_cursorParts != null && s_cursorParts[0].activeSelf) sb.Append(", viewfinder frame");
                sb.AppendLine();
            }

            GameObject hands = Puppeteer.handHandler;
            if (hands != null)
            {
                var rig = hands.GetComponent<handHandleScript>();
                // Hose 0 is checked first, so if both hoses were active this would report the
                // right hand.
                string hose = rig.hoses[0].activeSelf ? "hose in the right hand" : rig.hoses[1].activeSelf ? "hose in the left hand" : "empty hands";
                // The HUD counts as shown above half opacity; at exactly 0.5 it is reported
                // hidden.
                float alpha = HandHUD.GetComponent<CanvasGroup>().alpha;
                sb.AppendLine(string.Format(inv, "hands: {0}, facing {1:0}, HUD {2}", hose, hands.transform.eulerAngles.y, alpha > 0.5f ? "shown" : "hidden"));
            }

            // Surface details are reported only when currentEnvironment is 2, the value Look calls
            // "surface".
            if (SurfaceGen != null && SurfaceGen.currentEnvironment == 2)
            {
                var parts = new List<string>();
                int rocks = 0, rocksShown = 0, small = 0, smallShown = 0, moons = 0;
                // Each direct child of the generator lands in one bucket: rocks and small props by
                // the names Props recorded, moons by name (active or not), and anything else by
                // name only when active. "In view" means activeSelf.
                foreach (Transform child in SurfaceGen.transform)
                {
                    bool active = child.gameObject.activeSelf;
                    if (s_rockNames.Contains(child.name)) { rocks++; if (active) rocksShown++; }
                    else if (s_smallPropNames.Contains(child.name)) { small++; if (active) smallShown++; }
                    else if (child.name == "Moon(Clone)") moons++;
                    else if (active) parts.Add(child.name);
                }
                sb.Append("surface: ").Append(string.Join(", ", parts));
                // For example: "; 14 rocks (9 in view), 6 small props (6 in view), 2 moons".
                sb.AppendLine(string.Format(inv, "; {0} rocks ({1} in view), {2} small props ({3} in view), {4} moons", rocks, rocksShown, small, smallShown, moons));
            }

            // Every active clone of the CinematicCamera prefab made in BuildCanvas gets a line of
            // its own.
            foreach (GameObject go in EngineLoop.AllObjects)
            {
                if (go.name != "CinematicCamera(Clone)" || !go.activeInHierarchy) continue;
                var orbit = CameraObject.GetComponent<cameraOrbit>();
                Vector3 at = go.transform.position;
                sb.Append("camera: cinematic").Append(go.transform.parent == CameraObject.transform ? ", following the rig" : ", free");
                sb.Append(string.Format(inv, " at ({0:0.##}, {1:0.##}, {2:0.##})", at.x, at.y, at.z));
                // "HUD only" appears when the clone's culling mask equals orbit.hudOnly, 1 << 5
                // (32), set in BuildCanvas.
                if (go.GetComponent<Camera>().cullingMask == orbit.hudOnly) sb.Append(", HUD only");
                sb.AppendLine();
            }
            // TrailerCameraObject is created in BuildCameraRig, which must have run before this
            // report.
            if (TrailerCameraObject.activeInHierarchy)
            {
                Vector3 at = TrailerCameraObject.transform.position;
                sb.AppendLine(string.Format(inv, "trailer camera: at ({0:0.##}, {1:0.##}, {2:0.##}), title {3}", at.x, at.y, at.z,
                    TrailerCameraObject.GetComponent<trailerCamera>().animObject.activeSelf ? "on" : "off"));
            }
            // The canvas has no parent and starts at y 2, so a local y above 100 means a script
            // has moved it away.
            if (Canvas.localPosition.y > 100f) sb.AppendLine("canvas: lifted out of view");
            if (!Canvas.GetComponent<UnityEngine.Canvas>().enabled) sb.AppendLine("canvas: hidden");
        }
    }
}
