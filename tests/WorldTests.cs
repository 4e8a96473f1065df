using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class WorldTests : GameFixture
    {
        // A started game on the save-slot screen; slot 0 holds a level-1 profile whose planet has snow and a ring.
        static Session AtSlots(int seed = 1) => BootToSlots(() => SeedProfile(stars: 10, weather: PlanetWeather.Snow, ringType: 1,
            rockSize: 2, planetColour: new Color(0.2f, 0.4f, 0.8f)), seed);

        static string Audio(string look) => look.Substring(look.IndexOf("audio: ", StringComparison.Ordinal));

        static string Line(string look, string start) =>
            look.Split('\n').FirstOrDefault(l => l.StartsWith(start, StringComparison.Ordinal)) ?? "";

        static surfaceGenerator Gen => GameScene.SurfaceGen;

        // Where an object on the canvas sits, as the cursor line prints it.
        static string At(string name)
        {
            Vector3 p = Session.Find(name).transform.localPosition;
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0}, {1:0})", p.x, p.y);
        }

        // The cursor ray follows the controller, or the head without one; the warning shows while it is off.
        [Fact]
        public void Controller_RayFollowsControllerOrHead_WarningWhileDisconnected()
        {
            Session session = AtSlots();
            session.Run("point Slot2");
            session.Run("wait 0.2");
            string look = session.Look();
            Assert.Contains("cursor: " + At("Slot2") + " on the canvas, from the controller", look);
            Assert.DoesNotContain("controller warning", look);

            session.Run("controller off");
            session.Run("wait 0.5");
            look = session.Look();
            Assert.Contains("controller warning:", look);
            Assert.Contains("Title (0, 60, 0) \"UI_WARNING_CONTROLLER_DISCONNECTED\"", look);
            Assert.Contains("cursor: (0, 0) on the canvas, from the head", look);

            session.Run("point Slot0");  // a turned controller that is off does not move the ray
            session.Run("wait 0.2");
            Assert.Contains("cursor: (0, 0) on the canvas, from the head", session.Look());

            session.Run("controller on");
            session.Run("wait 0.5");
            look = session.Look();
            Assert.DoesNotContain("controller warning", look);
            Assert.Contains("cursor: " + At("Slot0") + " on the canvas, from the controller", look);
            Assert.Empty(Debug.Errors);
        }

        // Hovering a palette button (free play) shows its mod's tooltip; leaving it hides it; a trigger button,
        // which names no mod, shows none.
        [Fact]
        public void Tooltip_ShowsWhileHoveringPaletteButton()
        {
            Session session = AtSlots();
            session.Run("click Slot0");
            session.Run("click FreePlayButton");
            session.Run("wait 0.5");
            var palette = EngineLoop.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<paletteButton>()).First(p => p != null && p.tooltipInt > 0);
            int k = EngineLoop.AllObjects.Where(g => g.activeInHierarchy && g.name == palette.name).ToList().IndexOf(palette.gameObject);
            session.Run("point " + palette.name + "#" + k);
            session.Run("wait 0.3");
            Assert.Contains("tooltip: UI_MOD_NAME_" + palette.tooltipInt, session.Look());
            Assert.Equal(64f, ((RectTransform)GameScene.TooltipContainer.transform).sizeDelta.y);

            session.Run("point Title");
            session.Run("wait 0.3");
            Assert.DoesNotContain("tooltip:", session.Look());
            Assert.Equal(0f, ((RectTransform)GameScene.TooltipContainer.transform).sizeDelta.y);
            session.Run("point 0#0");
            session.Run("wait 0.3");
            Assert.DoesNotContain("tooltip:", session.Look());
            Assert.Empty(Debug.Errors);
        }

        // The hands come with the capsule, hold the hose on a surface, turn with the controller (either hand),
        // and the HUD shows for a round.
        [Fact]
        public void Hands_FollowControllerHoldHoseAndShowHud()
        {
            Session session = AtSlots();
            session.Run("click Slot0");
            session.Run("wait 0.5");
            Assert.Contains("hands: empty hands, facing 0, HUD hidden", session.Look());

            LaunchFromHub(session);
            session.Run("wait 0.5");
            Assert.Contains("hands: hose in the right hand", session.Look());
            GvrController.Orientation = Quaternion.Euler(0, 40, 0);
            session.Run("wait 0.5");
            Assert.Contains("hands: hose in the right hand, facing 40", session.Look());

            GvrSettings.Handedness = GvrSettings.UserPrefsHandedness.Left;
            try
            {
                session.Run("wait 0.2");
                Assert.Contains("hands: hose in the left hand", session.Look());
            }
            finally { GvrSettings.Handedness = GvrSettings.UserPrefsHandedness.Right; }
            session.Run("wait 0.2");

            session.Run("click PlayButton");
            session.Run("wait 2.5");
            Assert.Contains("HUD shown", Line(session.Look(), "hands:"));
            session.Run("wait 20");
            Assert.Contains("HUD hidden", Line(session.Look(), "hands:"));
            Assert.Empty(Debug.Errors);
        }

        // Museum, then the capsule (hub), then the saved planet (the launch's warning, then a round), then back to
        // the museum from the pause menu: each backdrop's ambience starts, and stops when it is left.
        [Fact]
        public void Backdrops_MuseumCapsuleSavedPlanetMuseum_AmbienceStartsAndStops()
        {
            Session session = AtSlots();
            string look = session.Look();
            Assert.Contains("backdrop: museum (Museum(Clone))", look);
            Assert.Contains("Museum_Birds", Audio(look));

            session.Run("click Slot0");
            look = session.Look();
            Assert.Contains("backdrop: capsule (Capsule(Clone)", look);
            Assert.Contains("ShipInterior_Engine_Hum", Audio(look));
            Assert.DoesNotContain("Museum_", Audio(look));
            var skybox = Gen.capsuleSkyboxObject.GetComponent<capsuleSkybox>();
            Assert.Equal(2, skybox.state);
            Assert.Equal(new Color(0.2f, 0.4f, 0.8f), skybox.skyMaterial.GetColor("_Color"));

            LaunchFromHub(session);
            session.Run("wait 1");
            look = session.Look();
            Assert.Contains("backdrop: surface (PlanetRing(Clone))", look);
            string surface = Line(look, "surface:");
            Assert.Contains("Floor(Clone)", surface);
            Assert.Contains("Snow(Clone)", surface);
            Assert.Contains("2 moons", surface);
            Assert.Contains("Planet_Amb_Base_02_L", Audio(look));
            Assert.DoesNotContain("ShipInterior_", Audio(look));

            session.Run("click PlayButton");
            session.Run("wait 25");         // the round ends on the score screen, which allows the museum from pause
            Assert.Contains("Planet_Amb_Base_02_L", Audio(session.Look()));
            session.Run("key app");
            session.Run("click MuseumButton");
            session.Run("wait 0.5");
            look = session.Look();
            Assert.Contains("backdrop: museum (Museum(Clone))", look);
            Assert.DoesNotContain("Planet_Amb", Audio(look));
            Assert.DoesNotContain("surface:", look);
            Assert.Empty(Debug.Errors);
        }

        // Each weather on a surface, and the props it brings; leaving stops the planet's ambience (its set
        // follows the ring type).
        [Fact]
        public void EachWeather_BuildsItsObjects_AndLeavingStopsTheAmbience()
        {
            Session session = AtSlots();
            Color sky = new Color(0.3f, 0.5f, 0.7f), ground = new Color(0.5f, 0.4f, 0.3f);
            foreach (PlanetWeather weather in Enum.GetValues(typeof(PlanetWeather)))
            {
                int ring = (int)weather % 3;
                Gen.GenerateSurface(sky, ground, sky, 1, false, 0, 1, false, ring, false, true, weather);
                session.Run("wait 0.2");
                string look = session.Look();
                string surface = Line(look, "surface:");
                Assert.Equal(weather == PlanetWeather.Snow, surface.Contains("Snow(Clone)"));
                Assert.Equal(weather == PlanetWeather.Wind, surface.Contains("Wind(Clone)"));
                Assert.Equal(weather == PlanetWeather.ShootingStars, surface.Contains("ShootingStars(Clone)"));
                Assert.Contains(ring == 0 ? "Clouds" : ring == 1 ? "PlanetRing(Clone)" : "AsteroidBelt(Clone)", Line(look, "backdrop:"));
                Assert.Contains("Planet_Amb_Base_0" + (ring + 1) + "_F", Audio(look));
                var props = Gen.GetComponentsInChildren<Transform>(true).Select(t => t.name).ToList();
                Assert.Equal(weather == PlanetWeather.Snow, props.Any(n => n.StartsWith("SnowRock", StringComparison.Ordinal)));
                Assert.Equal(weather == PlanetWeather.Snow, props.Any(n => n.StartsWith("SnowMound", StringComparison.Ordinal)));
                if (weather == PlanetWeather.Snow)
                    Assert.True(GameScene.CameraObject.GetComponent<Camera>().backgroundColor == sky);

                Gen.GenerateMuseum();
                session.Run("wait 0.2");
                look = session.Look();
                Assert.DoesNotContain("Planet_Amb", Audio(look));
                Assert.Contains("backdrop: museum (Museum(Clone))", look);
            }
            Assert.Empty(Debug.Errors);
        }

        // The Earth surface (cutscenes): crickets instead of planet ambience, no props or wind, the sky lowered;
        // the capsule after it stops the crickets. The capsule shows this month's seasonal prop when today is in range.
        [Fact]
        public void EarthAndCapsule_Branches()
        {
            Session session = AtSlots();
            Color green = new Color(0.3f, 0.6f, 0.3f);
            Gen.GenerateSurface(new Color(0.5f, 0.7f, 1f), green, green, 0, true, 0, 0, false, 0, true, true, PlanetWeather.Clear);
            session.Run("wait 0.5");
            string look = session.Look();
            Assert.Contains("Intro_CricketAmb_L", Audio(look));
            Assert.DoesNotContain("Planet_Amb", Audio(look));
            Assert.DoesNotContain("Wind", Audio(look));          // the wind removed in the same call never starts
            Assert.Contains("; 0 rocks (0 in view), 0 small props (0 in view), 0 moons", Line(look, "surface:"));
            Assert.Empty(Gen.floor.GetComponents<environmentalSoundTrigger>());
            Assert.Equal(-25f, Gen.floor.GetComponent<surfaceScript>().skyboxObject.transform.localPosition.y);
            Assert.False(Session.Find("Floor(Clone)").transform.Find("PlantPot").gameObject.activeSelf); // hidden in cutscenes
            Assert.DoesNotContain("hands:", look);

            int month = DateTime.Now.Month - 1;
            Gen.seasonalDateRanges[month, 0] = DateTime.Now.Day;
            Gen.seasonalDateRanges[month, 1] = DateTime.Now.Day;
            if (Gen.capsuleSeasonalPrefab[month] == null) Gen.capsuleSeasonalPrefab[month] = Gen.capsuleSeasonalPrefab[11];
            Gen.GenerateCapsule(true, false);
            session.Run("wait 0.5");
            look = session.Look();
            Assert.Contains("backdrop: capsule (Capsule(Clone), " + Gen.capsuleSeasonalPrefab[month].name + "(Clone))", look);
            Assert.DoesNotContain("Intro_Cricket", Audio(look));
            Assert.Contains("ShipInterior_Telemetry", Audio(look));
            Assert.Contains("hands: empty hands", look);
            Assert.Empty(Debug.Errors);
        }

        // A free-play surface is random, and draws its rock size as an index into the scale ranges, so
        // ranges of any size work.
        [Fact]
        public void RandomFreePlaySurface_RockSizeIndexesTheScaleRanges()
        {
            for (int seed = 1; seed <= 4; seed++)
            {
                Session session = AtSlots(seed: seed);
                Gen.landscapePropScaleRanges = new[] { new Vector2(2, 4), new Vector2(4, 6), new Vector2(6, 8), new Vector2(8, 10) };
                session.Run("click Slot0");
                session.Run("click FreePlayButton");
                session.Run("click PlayButton");
                session.Run("wait 0.5");
                Assert.Empty(Debug.Errors);
                Assert.Contains("panel: WarningPanel", session.Look());
                Assert.Contains("surface: Floor(Clone)", session.Look());
            }
        }

        // The hub's camera button opens the camera screen; the click takes the photo (the test button does not
        // while the controller is on), a PNG is saved and the hub returns. Without a controller "test" takes it.
        [Fact]
        public void Photo_SavedThroughCaptureAndSave_ThenBackToHub()
        {
            Session session = AtSlots();
            string photos = Path.Combine(Application.persistentDataPath, "Photos");
            session.Run("click Slot0");
            session.Run("click CameraButton");
            session.Run("wait 0.5");
            string look = session.Look();
            Assert.Contains("panel: CameraScreenPanel", look);
            Assert.Contains("ViewFinder (0, 0, 0)", look);
            Assert.Contains("viewfinder frame", Line(look, "cursor:"));

            session.Run("key test");
            Assert.Contains("panel: CameraScreenPanel", session.Look());
            Assert.False(Directory.Exists(photos));

            session.Run("key click");
            session.Run("wait 0.5");
            look = session.Look();
            Assert.Contains("panel: HubPanel", look);
            Assert.DoesNotContain("viewfinder frame", look);
            string photo = Assert.Single(Directory.GetFiles(photos, "*.png"));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(photo).Take(4).ToArray());

            session.Run("controller off");
            session.Run("click CameraButton");
            session.Run("key test");
            session.Run("wait 0.5");
            Assert.Contains("panel: HubPanel", session.Look());
            Assert.Equal(2, Directory.GetFiles(photos, "*.png").Length);
            Assert.Empty(Debug.Errors);
        }

        // The S key writes a screenshot (and hides the canvas while the shot is taken, then shows it again).
        [Fact]
        public void Screengrab_SKeyWritesScreenshot()
        {
            Session session = AtSlots();
            Input.HostPress("s");
            session.Frame();
            string call = Assert.Single(Application.HostCalls, c => c.StartsWith("CaptureScreenshot: Screenshot", StringComparison.Ordinal));
            string file = Path.GetFullPath(call.Substring("CaptureScreenshot: ".Length));
            try
            {
                Assert.True(File.Exists(file));
                Assert.EndsWith(".png", file);
                Assert.Contains("canvas: hidden", session.Look());
                session.Frame();                                 // S is released
                Assert.DoesNotContain("canvas: hidden", session.Look());
            }
            finally { File.Delete(file); }
        }

        // CameraOrbit's keys: q swaps to a cinematic camera following the rig (and back), w frees it, a shows the
        // HUD only, e stops and restarts time, s sets the forward-moving mode (which lifts the canvas away).
        [Fact]
        public void CameraRig_KeysAct()
        {
            Session session = AtSlots();
            var post = GameScene.PostRender.GetComponent<Camera>();
            session.Run("key q");
            Assert.Contains("camera: cinematic, following the rig at (0, 2, 0)", session.Look());
            Assert.False(post.enabled);
            session.Run("key a");
            Assert.Contains("HUD only", Line(session.Look(), "camera:"));
            session.Run("key w");
            Assert.Contains("camera: cinematic, free", session.Look());
            session.Run("key e");
            Assert.Equal(0f, Time.timeScale);
            session.Run("key e");
            Assert.Equal(1f, Time.timeScale);
            session.Run("point Slot2");                          // the stopped time's NaN aim was refused, not kept
            Assert.Contains("cursor: " + At("Slot2") + " on the canvas", session.Look());
            Assert.All(Debug.Errors, e => Assert.Contains("is not valid", e));
            Debug.Errors.Clear();
            session.Run("key q");
            Assert.DoesNotContain("camera:", session.Look());
            Assert.True(post.enabled);

            Application.HostCalls.Clear();
            session.Run("key s");  // also the screenshot key
            foreach (string call in Application.HostCalls) File.Delete(Path.GetFullPath(call.Substring("CaptureScreenshot: ".Length)));
            session.Run("key q");
            session.Run("wait 5");
            string look = session.Look();
            Assert.Contains("canvas: lifted out of view", look);
            Assert.Contains("camera: cinematic, free at (0, 2, -1)", look);
            session.Run("key q");
            Assert.DoesNotContain("canvas: lifted", session.Look());
            Assert.Equal(2f, GameScene.Canvas.localPosition.y);

            Assert.Same(GameScene.CameraObject, Vectrosity.VectorLine.camera3D);
            Assert.Empty(Debug.Errors);

            session = Session.Start("game", NewSaveDir(), 1, "--trailer");   // the trailer camera drifts, the title after 6 s
            session.Run("wait 1");
            Assert.Contains("trailer camera: at (0, 2, -5.8), title off", session.Look());
            session.Run("wait 5.5");
            Assert.Contains("trailer camera: at (0, 2, -4.7), title on", session.Look());
        }
    }
}
