/*
 * Tests of a model previewer run in the host's "previewer" scene, driven by Session commands and
 * by direct calls on PreviewerScene. They cover the on-screen labels and tool panels, cycling
 * models, animations, camera views, shaders and materials, the free view's orbit, zoom, pan and
 * focus, screenshots, full screen and store links. Start gives each test a new save folder and
 * runs one frame; Started also waits out the first camera tween before its commands. Checks read
 * Look() text, the camera and model transforms, the recorded GUI calls and the calls made to the
 * host.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The model previewer (002_part) through the host's scene: its features and the branches they rest on.
    [Collection("engine")]
    public class PreviewerTests : GameFixture
    {
        /// <summary>
        /// The options are passed through to the scene start, as with "--joystick"; the single
        /// frame lets the scene draw before the first Look().
        /// </summary>
        static Session Start(params string[] options)
        {
            Session session = Session.Start("previewer", NewSaveDir(), 1, options);
            session.Frame();
            return session;
        }

        // Runs each command line; the camera tween into the first view takes CameraAdjustTime (1.5 s).
        static Session Started(params string[] commands)
        {
            Session session = Start();
            session.Run("wait 2");
            foreach (string c in commands) session.Run(c);
            return session;
        }

        /// <summary>
        /// The previewer camera's transform, moved by the view tweens, zoom, pan and focus.
        /// </summary>
        static Transform Cam => PreviewerScene.Controller.View.transform;
        /// <summary>
        /// The previewer's root transform: orbit drags turn it, and the previewed instance is its
        /// child.
        /// </summary>
        static Transform Model => PreviewerScene.Previewer.transform;
        // The Walker Bot's focus in the free view: the height of its bounds' centre, on the vertical axis.
        static readonly Vector3 Focus = new Vector3(0f, 0.7f, 0f);

        /// <summary>
        /// Compares positions or angle triples by the length of their difference, with 0.01 as the
        /// default limit.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " but was " + actual);
        }

        [Fact]
        public void Starts_LookShowsPanelsLabelsAndButtons()
        {
            Session session = Start();
            string look = session.Look();
            // The scene opens on the first of two models with the first of its three clips in the
            // Default view, and every tool toggle starts off.
            Assert.Contains("model 1 / 2: Robot \"Walker Bot\", 24 triangles, 16 vertices", look);
            Assert.Contains("animation 1 / 3: Idle", look);
            Assert.Contains("view: Default", look);
            Assert.Contains("Label \"Crazy Rock Products\" [Lbl_DarkGry]", look);
            Assert.Contains("Label \"Created by Example Studios Limited\" [Lbl_Gry]", look);
            Assert.Contains("Button \"Buy Now $4.00\" [Btn_BuyNow]", look);
            foreach (string toggle in new[] { "Btn_Models", "Btn_Animations", "Btn_Camera", "Btn_Materials", "Btn_Shaders", "Btn_Help", "Btn_About" })
                Assert.Contains("Toggle \"\" off [" + toggle + "]", look);
            foreach (string button in new[] { "Btn_Screenshot", "Btn_Pause", "Btn_Focus", "Btn_FullScreen", "Btn_ELVEVIO", "Btn_StoreThumb" })
                Assert.Contains("Button \"\" [" + button + "]", look);
            session.Run("wait 2");
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        // The model selector starts from the model the scene already shows (not from nothing), then cycles both ways.
        [Fact]
        public void CycleModels_ShowsAliasAndCounts()
        {
            Session session = Start();
            session.Run("click Btn_Models");
            string look = session.Look();
            // The counter's text is padded with leading spaces, so the checks match the whole
            // padded string.
            Assert.Contains("Box \"          1 / 2\" [Bk_WhtBar]", look);
            // Carriage returns are removed so the multi-line panel text matches on any line
            // ending.
            Assert.Contains("CURRENT MODEL\nWalker Bot\n\nSTATS\n24 Triangles\n16 Verticies", look.Replace("\r", ""));
            session.Run("click Btn_Cycle_Next");
            look = session.Look().Replace("\r", "");
            Assert.Contains("model 2 / 2: Crate \"Wooden Crate\", 12 triangles, 8 vertices", look);
            Assert.Contains("CURRENT MODEL\nWooden Crate\n\nSTATS\n12 Triangles\n8 Verticies", look);
            // Switching models replaces the previewed instance instead of adding one.
            Assert.Equal(1, Model.childCount);
            // Next from the last model wraps to the first, and Previous from the first wraps to
            // the last.
            session.Run("click Btn_Cycle_Next");
            Assert.Contains("model 1 / 2: Robot \"Walker Bot\", 24 triangles, 16 vertices", session.Look());
            session.Run("click Btn_Cycle_Previous");
            Assert.Contains("model 2 / 2: Crate \"Wooden Crate\"", session.Look());
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void Animations_PlayAndStepThroughClips()
        {
            Session session = Start();
            session.Run("click Btn_Animations");
            string look = session.Look().Replace("\r", "");
            Assert.Contains("CURRENT ANIMATION\nIdle", look);
            Assert.Contains("Box \"          1 / 3\"", look);
            // Stepping to Walk plays it at once, so half a second later its time reads 0.5.
            session.Run("click Btn_Cycle_Next");
            session.Run("wait 0.5");
            look = session.Look().Replace("\r", "");
            Assert.Contains("CURRENT ANIMATION\nWalk", look);
            Assert.Contains("animation 2 / 3: Walk at 0.5", look);
            Assert.Contains("playing", look);
            // Two Previous steps from Walk go back past Idle and wrap to the third clip, Wave.
            session.Run("click Btn_Cycle_Previous");
            session.Run("click Btn_Cycle_Previous");
            Assert.Contains("CURRENT ANIMATION\nWave", session.Look().Replace("\r", ""));

            // Two children of one name: the clips are still set up, and each child gets its own pose back.
            GameObject twins = SceneKit.Prefab("Twins", typeof(Animation));
            SceneKit.Obj("Leg", twins.transform).transform.localPosition = new Vector3(-0.2f, 0f, 0f);
            SceneKit.Obj("Leg", twins.transform).transform.localPosition = new Vector3(0.2f, 0f, 0f);
            foreach (string clip in new[] { "Step", "Hop" }) twins.GetComponent<Animation>().AddClip(new AnimationClip(clip, 1f), clip);
            PreviewerScene.Previewer.Models.Add(twins);
            PreviewerScene.Previewer.ModelAliases.Add("Twins");
            PreviewerScene.Previewer.PreviewModelAtIndex(2);
            Assert.Contains("animation 1 / 2: Step", session.Look());
            // Both legs are moved to the origin, so only the restore done on changing clips can
            // bring them back to -0.2 and 0.2 in child order.
            foreach (Transform leg in Model.GetChild(0)) leg.localPosition = Vector3.zero;
            session.Run("click Btn_Cycle_Next");
            Assert.Equal(new[] { -0.2f, 0.2f }, Model.GetChild(0).Cast<Transform>().Select(leg => leg.localPosition.x));
        }

        // A model without an Animation: "No Animations", nothing to step, and Space and the pause button do nothing.
        [Fact]
        public void ModelWithoutClips_ShowsNoAnimations()
        {
            Session session = Start();
            session.Run("click Btn_Models");
            // The second model, the crate, has no Animation component, so the panel shows zero of
            // zero and no Next button.
            session.Run("click Btn_Cycle_Next");
            session.Run("click Btn_Animations");
            string look = session.Look();
            Assert.Contains("animation: none (no clips)", look);
            Assert.Contains("Box \"          0 / 0\"", look);
            Assert.Contains("Box \"No Animations\"", look);
            Assert.DoesNotContain("Btn_Cycle_Next", look);
            session.Run("key Space");
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        [Fact]
        public void PauseAndResume_ByButtonAndSpace()
        {
            Session session = Start();
            // The first legacy animation state is Idle, the clip playing at start.
            AnimationState idle = PreviewerScene.Previewer.GetAllAvailableLegacyAnimations()[0];
            // Space pauses: the clip's time does not move over half a second and the panel offers
            // Btn_Play; Space again resumes, and half a second adds more than 0.4 to it.
            session.Run("key Space");
            float t = idle.time;
            session.Run("wait 0.5");
            Assert.Equal(t, idle.time);
            string look = session.Look();
            Assert.Contains("Idle at", look);
            Assert.Contains("paused", look);
            Assert.Contains("[Btn_Play]", look);
            session.Run("key Space");
            session.Run("wait 0.5");
            Assert.True(idle.time > t + 0.4f);
            Assert.Contains("[Btn_Pause]", session.Look());

            // The on-screen buttons do the same: Btn_Pause freezes the time, and Btn_Play, shown
            // in its place, starts it again.
            session.Run("click Btn_Pause");
            t = idle.time;
            session.Run("wait 0.5");
            Assert.Equal(t, idle.time);
            session.Run("click Btn_Play");
            session.Run("wait 0.5");
            Assert.True(idle.time > t + 0.4f);
            Assert.Contains("playing", session.Look());
        }

        // Each preset view is reached by a tween: part-way after the click, there after CameraAdjustTime.
        [Fact]
        public void PresetViews_TweenTheCamera()
        {
            Session session = Started("click Btn_Camera");
            // The magnitude of the extents (0.3, 0.7, 0.2) is the square root of 0.62, about
            // 0.787; the expected camera positions below are built from it.
            float e = Mathf.Sqrt(0.3f * 0.3f + 0.7f * 0.7f + 0.2f * 0.2f); // the Walker Bot's extents
            // The views in the order Next steps through them from Default; the six steps end back
            // at Default, the view the test began in.
            var steps = new (string label, ELVEVIOViews view, Vector3 at, bool ortho)[]
            {
                ("Free Third Person", ELVEVIOViews.ThirdPerson, new Vector3(-e / 0.73f * 0.2f, e * 0.8f, 1.3f * e / 0.73f / 0.75f), false),
                ("Fixed Isometric Left", ELVEVIOViews.IsoLeft, new Vector3(5f * e, 5f * e, 5f * e), true),
                ("Fixed Oblique Front", ELVEVIOViews.ObliqueFront, new Vector3(0f, 5f * e, 1.3f * e / 0.73f * 2.5f), true),
                ("Fixed Isometric Right", ELVEVIOViews.IsoRight, new Vector3(-5f * e, 5f * e, 5f * e), true),
                ("Fixed Oblique Rear", ELVEVIOViews.ObliqueRear, new Vector3(0f, 5f * e, -1.3f * e / 0.73f * 2.5f), true),
                ("Free Roaming", ELVEVIOViews.Default, new Vector3(0f, 0.7f, 1.3f * e / 0.73f), false),
            };
            foreach (var step in steps)
            {
                Vector3 from = Cam.position;
                session.Run("click Btn_Cycle_Next");
                Assert.Equal(step.view, PreviewerScene.Controller.CurView);
                Assert.Contains("CAMERA\n" + step.label, session.Look().Replace("\r", ""));
                // Half a second into the tween the camera must have left where it was and not yet
                // reached the target.
                session.Run("wait 0.5");
                Assert.True((Cam.position - from).magnitude > 0.05f && (Cam.position - step.at).magnitude > 0.05f, step.label + " did not tween");
                // Two seconds after the click the tween is done; the fixed views are orthographic
                // and the free ones perspective.
                session.Run("wait 1.5");
                Near(step.at, Cam.position);
                Assert.Equal(step.ortho, PreviewerScene.Controller.View.orthographic);
            }
        }

        [Fact]
        public void OrbitZoomAndPan_InTheFreeView()
        {
            Session session = Started("mouse 0 100 0");
            // Five frames of drag, each turning the model 2.5 degrees about the camera's up.
            Assert.Equal(360f - 12.5f, Model.eulerAngles.y, 1);
            // The wheel moves the camera out by more than 0.7, and a vertical drag with button 1
            // moves it in by more than 0.2.
            float distance = (Cam.position - Focus).magnitude;
            session.Run("wheel 3");
            Assert.True((Cam.position - Focus).magnitude > distance + 0.7f);
            distance = (Cam.position - Focus).magnitude;
            session.Run("mouse 1 0 100");
            Assert.True((Cam.position - Focus).magnitude < distance - 0.2f);
            Vector3 before = Cam.position;
            // A drag with button 2 pans the camera along x, and the D key moves it the other way.
            session.Run("mouse 2 100 0");
            Assert.True(Cam.position.x > before.x + 0.1f);
            before = Cam.position;
            session.Run("key D");
            Assert.True(Cam.position.x < before.x);
            Assert.Empty(UnityEngine.Debug.Errors);
        }

        // Started with --joystick (UseJoystickRot), a left drag works as a virtual joystick: the model turns while the mouse is held.
        [Fact]
        public void JoystickOrbit_WithTheJoystickOption()
        {
            Session session = Start("--joystick");
            session.Run("wait 2");
            // The ratios 0.2, 0.4, 0.6, 0.8 and 1.0 add to 3.0, and 3.0 × 1.5 is 4.5 degrees of
            // turn.
            session.Run("mouse 0 100 0");
            // Ratios 0.2, 0.4 ... 1.0 of 1.5 degrees.
            Assert.Equal(360f - 4.5f, Model.eulerAngles.y, 1);
        }

        // Dragging the view up or down stops once the camera's up is CamYClamp (45) degrees from the model's.
        [Fact]
        public void Orbit_ClampsThePitch()
        {
            Session session = Started();
            // Five upward drags, then ten downward ones, each go past the 45-degree limit, so the
            // angle stays pinned at it from above and then from below.
            for (int i = 0; i < 5; i++) session.Run("mouse 0 0 100");
            Assert.InRange(Vector3.Angle(Cam.up, Model.up), 44f, 45.01f);
            Assert.True(Vector3.Dot(Cam.forward, Model.up) < 0f); // looking down on the model
            for (int i = 0; i < 10; i++) session.Run("mouse 0 0 -100");
            Assert.InRange(Vector3.Angle(Cam.up, Model.up), 44f, 45.01f);
            Assert.True(Vector3.Dot(Cam.forward, Model.up) > 0f); // looking up at it
        }

        // Mouse steps under 0.75 pixels a frame are jitter and do not turn the model.
        [Fact]
        public void Orbit_IgnoresTheDragDeadZone()
        {
            Session session = Started();
            Quaternion before = Model.rotation;
            // Three pixels spread over five frames, as in the orbit test, is 0.6 a frame, under
            // the 0.75 dead zone, so the rotation is exactly unchanged.
            session.Run("mouse 0 3 0");
            Assert.Equal(before, Model.rotation);
        }

        // Zooming in stops short of the focus point and never crosses it.
        [Fact]
        public void Zoom_StopsShortOfTheFocus()
        {
            Session session = Started("wheel -20");
            // The focus point's z in camera space is its distance in front of the camera; after a
            // large zoom in it stays a few thousandths to hundredths ahead.
            float ahead = Cam.InverseTransformPoint(Focus).z;
            Assert.InRange(ahead, 0.005f, 0.05f);
            // An orbit after the deep zoom must still leave the focus in front.
            session.Run("mouse 0 100 0");
            Assert.True(Cam.InverseTransformPoint(Focus).z > 0f);
        }

        [Fact]
        public void Focus_ReframesTheModel_ByKeyAndButton()
        {
            // Orbit, zoom and pan move the camera well away from home, which is 1.3 × 0.787 / 0.73
            // ≈ 1.40 in front of the focus.
            Session session = Started("mouse 0 100 50", "wheel 2", "mouse 2 50 0");
            Vector3 home = new Vector3(0f, 0.7f, 1.3f * Mathf.Sqrt(0.62f) / 0.73f);
            Assert.True((Cam.position - home).magnitude > 0.5f);
            // The F key and Btn_Focus both bring the camera back home within two seconds.
            session.Run("key F");
            session.Run("wait 2");
            Near(home, Cam.position);
            Near(new Vector3(0f, 0f, 0.1f), Model.eulerAngles);
            session.Run("wheel 2");
            session.Run("click Btn_Focus");
            session.Run("wait 2");
            Near(home, Cam.position);
        }

        // The press hides the panels and draws the watermark for the captured frame; next frame the PNG goes to the page.
        [Fact]
        public void Screenshot_HandsAPngToThePage()
        {
            Session session = Started();
            // The button press is sent straight to the GUI, and a single frame then draws the
            // frame to capture: the watermark is recorded, the panels and labels are not, and the
            // shutter shows.
            GUI.HostClick("Btn_Screenshot");
            session.Frame();
            Assert.True(ELVEVIOPreviewController.AwaitingSS);
            Assert.Contains(GUI.Recorded, e => e.Contains("DrawTexture \"Watermark\" 256x64"));
            Assert.DoesNotContain(GUI.Recorded, e => e.Contains("Btn_Models") || e.Contains("Crazy Rock Products"));
            Assert.Contains("Shutter", session.Look());
            // The next frame sends the image out and clears AwaitingSS; the panels are drawn again
            // and the watermark is gone.
            session.Frame();
            Assert.False(ELVEVIOPreviewController.AwaitingSS);
            string call = Application.HostCalls.Single(c => c.StartsWith("ExternalCall: Download.save(", StringComparison.Ordinal));
            // The file name is the model alias and the clip name joined by an underscore.
            Assert.EndsWith(", Walker Bot_Idle.png)", call);
            // The first argument of the download call is the image as Base64 text.
            string data = call.Substring("ExternalCall: Download.save(".Length).Split(',')[0];
            byte[] png = Convert.FromBase64String(data);
            // A PNG opens with the bytes 137, 80, 78, 71, and its header stores the image width
            // big-endian in bytes 16 to 19, which must equal the screen width.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
            Assert.Equal(Screen.width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.Contains(GUI.Recorded, e => e.Contains("Btn_Models"));
            Assert.DoesNotContain(GUI.Recorded, e => e.Contains("Watermark"));
        }

        [Fact]
        public void MaterialFilter_HidesAndShowsAMaterial()
        {
            Session session = Start();
            session.Run("click Btn_Materials");
            // Each material of the model is a toggle, on at first.
            Assert.Contains("Toggle \"Trim\" on", session.Look());
            session.Run("click Trim");
            string look = session.Look();
            Assert.Contains("materials: Body, Trim, Visor; hidden: Trim", look);
            Assert.Contains("Toggle \"Trim\" off", look);
            // Two renderers share the Trim material: hiding it puts the "Hidden" material in
            // Trim's slot on both, and showing it again restores the Trim instance.
            Renderer[] renderers = PreviewerScene.Previewer.GetPreviewedInstance().GetComponentsInChildren<Renderer>();
            Assert.Equal(new[] { "Body (Instance)", "Hidden" }, renderers[0].sharedMaterials.Select(m => m.name));
            Assert.Equal(new[] { "Hidden", "Visor (Instance)" }, renderers[1].sharedMaterials.Select(m => m.name));
            session.Run("click Trim");
            Assert.Contains("hidden: none", session.Look());
            Assert.Equal(new[] { "Trim (Instance)", "Visor (Instance)" }, renderers[1].sharedMaterials.Select(m => m.name));
        }

        [Fact]
        public void ShaderSelector_ShowsTheSelection()
        {
            Session session = Start();
            session.Run("click Btn_Shaders");
            Assert.Contains("Box \"          Shader Selection\"", session.Look());
            // Each Next moves the shader box on to the next label in this order.
            foreach (string label in new[] { "Default", "Specular", "Diffuse", "Bumped Diffuse" })
            {
                Assert.Contains("Box \"" + label + "\"", session.Look());
                session.Run("click Btn_Cycle_Next");
            }
        }

        // The tool panels' group keeps one open at a time; the help group lets both of its panels stay open.
        [Fact]
        public void Panels_OpenAndCloseOneAtATimeWhereTheGroupSaysSo()
        {
            Session session = Start();
            // Opening Animations closes Models, its toggle goes off, and clicking Animations again
            // leaves no panel open.
            session.Run("click Btn_Models");
            Assert.Contains("panels open: Models", session.Look());
            session.Run("click Btn_Animations");
            string look = session.Look();
            Assert.Contains("panels open: Animations", look);
            Assert.Contains("Toggle \"\" off [Btn_Models]", look);
            session.Run("click Btn_Animations");
            Assert.Contains("panels open: none", session.Look());
            // Help and About belong to a group where both can be open together; the Controls panel
            // lists the key bindings, such as F for focus.
            session.Run("click Btn_Help");
            session.Run("click Btn_About");
            look = session.Look();
            Assert.Contains("panels open: Controls, About", look);
            Assert.Contains("Box \"Controls\" [Bk_WhtBar]", look);
            Assert.Contains("F: focus", look);
        }

        [Fact]
        public void FullScreen_OnOffAndEscape()
        {
            Session session = Start();
            // The button switches full screen on and off, and Escape also switches it off.
            session.Run("click Btn_FullScreen");
            Assert.Contains("full screen: on", session.Look());
            session.Run("click Btn_FullScreen");
            Assert.False(Screen.fullScreen);
            session.Run("click Btn_FullScreen");
            session.Run("key Escape");
            Assert.Contains("full screen: off", session.Look());
        }

        [Fact]
        public void StoreLinks_OpenTheirUrls()
        {
            Session session = Start();
            // The store thumbnail and the buy button open the same address, the third button
            // another; the exact list also means no other host call was made.
            session.Run("click Btn_StoreThumb");
            session.Run("click Btn_BuyNow");
            session.Run("click Btn_ELVEVIO");
            Assert.Equal(new[]
            {
                "OpenURL: https://store.example/content",
                "OpenURL: https://store.example/content",
                "OpenURL: https://store.example/publisher",
            }, Application.HostCalls);
        }
    }
}
