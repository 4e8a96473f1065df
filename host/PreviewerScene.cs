// The model previewer's scene (002_part) built from code as the editor's scene would hold it: the camera with its
// controller, lights and floor, the previewer with two placeholder models (one already on show), and the IMGUI panels.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the model previewer's scene in code, then reports that scene's live state as text.
    /// Build must run before Look. Build fills the static fields Previewer, Controller and Filter
    /// and the Panels list, and Look reads all of them. Look writes nothing if Previewer or
    /// Controller is still null. Build wires one previewer to the camera's controller and to the
    /// panels and buttons, and every GUI part draws with one shared skin whose custom styles are
    /// the names in StyleNames. Look writes one line each for the model, the animation, the view,
    /// full screen, the materials and the open panels, and adds a line while a screenshot is
    /// pending.
    /// </summary>
    public static class PreviewerScene
    {
        // The skin's styles: each name a 002_part script draws with, as set in its fields or in the scene below.
        static readonly string[] StyleNames =
        {
            "Bk_WhtBar", "Bk_GryBar", "Lbl_DarkGry", "Lbl_Gry", "Btn_ELVEVIO", "Btn_StoreThumb", "Btn_BuyNow",
            "Btn_Cycle_Next", "Btn_Cycle_Previous", "Btn_Models", "Btn_Animations", "Btn_Camera", "Btn_Materials",
            "Btn_Shaders", "Btn_Help", "Btn_About", "Btn_Pause", "Btn_Play", "Btn_Focus", "Btn_Screenshot", "Btn_FullScreen",
        };

        // The scene's main objects, set by Build (for Look and tests).
        public static ELVEVIOModelPreviewer Previewer;
        public static ELVEVIOPreviewController Controller;
        static ELVEVIOMaterialFilter Filter;
        /// <summary>
        /// Panel&lt;T&gt; adds each panel here in creation order, and Look reports open panels in
        /// that order.
        /// </summary>
        static readonly List<ELVEVIOSlidingPanel> Panels = new List<ELVEVIOSlidingPanel>();

        public static void Build()
        {
            // Emptied first so that a second Build does not keep the panels from the previous
            // build.
            Panels.Clear();
            var skin = new GUISkin { name = "ELVEVIOSkin" };
            var styles = new List<GUIStyle>();
            // Each style is given only its name, so all its other settings stay at their defaults.
            foreach (string s in StyleNames) styles.Add(new GUIStyle { name = s });
            skin.customStyles = styles.ToArray();

            // Lights and floor, linked to the controller.
            GameObject lights = Obj("Lights", null);
            Obj("Key Light", lights.transform, typeof(Light)).transform.localPosition = new Vector3(2f, 3f, 2f);
            var fill = Obj("Fill Light", lights.transform, typeof(Light)).GetComponent<Light>();
            fill.transform.localPosition = new Vector3(-2f, 2f, 1f);
            // The fill light is half-strength and reaches 6 units.
            fill.range = 6f;
            fill.intensity = 0.5f;
            GameObject enviroment = Obj("Enviroment", null);
            Renderer floor = Obj("Floor", enviroment.transform, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            floor.GetComponent<MeshFilter>().sharedMesh = Cube("FloorMesh");
            floor.transform.localScale = new Vector3(6f, 0.02f, 6f);
            // The slab is 0.02 thick and is lowered by half of that.
            floor.transform.localPosition = new Vector3(0f, -0.01f, 0f);
            floor.sharedMaterial = Mat("Floor");

            // The previewer and its models (prefabs); the first model is already on show, as the editor left it.
            var previewer = Obj("Previewer", null, typeof(ELVEVIOModelPreviewer)).GetComponent<ELVEVIOModelPreviewer>();
            // Models and ModelAliases are filled in pairs, because Look reads ModelAliases at the
            // same index as Models. Both lists must stay the same length and order.
            previewer.Models.Add(Robot());
            previewer.ModelAliases.Add("Walker Bot");
            previewer.Models.Add(Crate());
            previewer.ModelAliases.Add("Wooden Crate");
            // Index 0 is the Robot, so the robot is on show before any panel is used.
            previewer.PreviewModelAtIndex(0);
            Previewer = previewer;

            GameObject cam = Obj("Main Camera", null, typeof(Camera), typeof(ELVEVIOPreviewController));
            cam.transform.position = new Vector3(0f, 1f, 4f);
            // The camera sits at z 4 and is turned 180° about y, so it faces back along -z towards
            // the origin, where the models stand.
            cam.transform.eulerAngles = new Vector3(0f, 180f, 0f);
            // This single assignment sets both the static Controller and the local variable.
            var controller = Controller = cam.GetComponent<ELVEVIOPreviewController>();
            controller.Previewer = previewer;
            controller.View = cam.GetComponent<Camera>();
            controller.Enviroment = enviroment;
            controller.LightContainer = lights;
            controller.ShutterSound = new AudioClip("Shutter", 0.4f);
            controller.CameraAdjustTime = 1.5f;
            controller.CamDragSpeed = 2.5f;
            controller.CamJoystickSpeed = 1.5f;
            controller.CameraZoomSpeed = 0.03f;
            controller.CamYClamp = 45;
            controller.CameraMoveSpeed = 0.01f;
            controller.MaxCamPan = 1f;
            controller.UseJoystickRot = Session.Option("--joystick");   // the joystick orbit (start option --joystick)

            // The GUI: the screenshot button first, so its press hides the rest of that frame's drawing.
            GameObject gui = Obj("GUI", null, typeof(ELVEVIOPanelGroup));
            var group = gui.GetComponent<ELVEVIOPanelGroup>();
            group.Skin = skin;
            group.ForceSinglePanels = true;

            GameObject shot = Obj("Screenshot", gui.transform, typeof(FBGSS), typeof(FBGSSWatermark));
            // Buttons are 50 wide, so an offset of -70 next to FullScreen's -10 leaves a 10-pixel
            // gap between them (-10 - 50 - 10 = -70).
            Anchored(shot.GetComponent<FBGSS>(), skin, "Btn_Screenshot", ELVEVIOAnchoredButton.AnchorPoints.BottomRight, new Vector2(-70f, -10f));
            // The screenshot component and the Focus button take the controller, not the model
            // previewer, as their Previewer.
            shot.GetComponent<FBGSS>().Previewer = controller;
            var watermark = shot.GetComponent<FBGSSWatermark>();
            watermark.Image = new Texture2D(256, 64) { name = "Watermark" };
            watermark.Offset = new Vector2(-10f, -10f);

            // Slots 0 to 4 stack the toggles down the left side at y 60, 120, 180, 240 and 300.
            var models = Panel<ELVEVIOModelSelector>(gui, "Models", "Btn_Models", 0);
            models.Previewer = previewer;
            var anims = Panel<ELVEVIOAnimationSelector>(gui, "Animations", "Btn_Animations", 1);
            anims.Previewer = previewer;
            var views = Panel<ELVEVIOViewSelector>(gui, "Camera", "Btn_Camera", 2);
            views.ModelPreviewer = controller;
            var materials = Panel<ELVEVIOMaterialFilter>(gui, "Materials", "Btn_Materials", 3);
            materials.Previewer = previewer;
            // Kept so that Look can compare this filter's Options with the materials on the shown
            // model.
            Filter = materials;
            materials.DummyMaterial = Mat("Hidden");
            materials.Spacing = 20;
            materials.DrawOffset = Vector2.zero;
            var shaders = Panel<ELVEVIOShaderSelector>(gui, "Shaders", "Btn_Shaders", 4);
            shaders.Previewer = previewer;

            var pause = Obj("Pause", gui.transform, typeof(ELVEVIOPauseButton)).GetComponent<ELVEVIOPauseButton>();
            Anchored(pause, skin, "Btn_Pause", ELVEVIOAnchoredButton.AnchorPoints.BottomLeft, new Vector2(10f, -10f));
            // The second style the pause button uses, which is also in StyleNames.
            pause.ToggleEnabledSkin = "Btn_Play";
            pause.Previewer = previewer;
            var focus = Obj("Focus", gui.transform, typeof(ELVEVIOFocus)).GetComponent<ELVEVIOFocus>();
            // This is 60 right of Pause, mirroring the spacing of the bottom-right pair.
            Anchored(focus, skin, "Btn_Focus", ELVEVIOAnchoredButton.AnchorPoints.BottomLeft, new Vector2(70f, -10f));
            focus.Previewer = controller;
            Anchored(Obj("FullScreen", gui.transform, typeof(ELVEVIOFullScreen)).GetComponent<ELVEVIOFullScreen>(), skin,
                "Btn_FullScreen", ELVEVIOAnchoredButton.AnchorPoints.BottomRight, new Vector2(-10f, -10f));

            var banner = Obj("Banner", gui.transform, typeof(ELVEVIOAssetStoreBuy)).GetComponent<ELVEVIOAssetStoreBuy>();
            banner.Skin = skin;
            banner.AssetStoreLink = "https://store.example/content";

            // The right-hand help panels: a group of their own that lets both stay open.
            GameObject help = Obj("HelpGUI", null, typeof(ELVEVIOPanelGroup));
            var helpGroup = help.GetComponent<ELVEVIOPanelGroup>();
            helpGroup.Skin = skin;
            helpGroup.ForceSinglePanels = false;
            // These slots restart at 0 because the help panels belong to their own group.
            var controls = Panel<ELVEVIOTextPanel>(help, "Controls", "Btn_Help", 0);
            controls.ExpandRight = false;
            controls.Title = "Controls";
            controls.Text = "Left drag: orbit\nRight drag or wheel: zoom\nMiddle drag or WASD: pan\nF: focus\nSpace: pause";
            var about = Panel<ELVEVIOTextPanel>(help, "About", "Btn_About", 1);
            about.ExpandRight = false;
            about.Title = "About";
            about.Text = "Placeholder models made for this preview.";
        }

        static Material Mat(string name)
        {
            // Each call returns a new material. Robot calls it once for "Trim" and passes that one
            // instance to both parts, so the head and body share it.
            return new Material(Shader.Find("Standard")) { name = name };
        }

        /// <summary>
        /// Creates a panel under the given group object, places it by slot, and registers it in
        /// Panels. For example, slot 3 gives PanelPos (10, 240), with a 300×170 panel and a 50×50
        /// toggle.
        /// </summary>
        static T Panel<T>(GameObject group, string name, string toggleStyle, int slot) where T : ELVEVIOSlidingPanel
        {
            var panel = Obj(name, group.transform, typeof(T)).GetComponent<T>();
            panel.ButAsset = toggleStyle;
            panel.PanelPos = new Vector2(10f, 60f + 60f * slot);
            panel.PanelSize = new Vector2(300f, 170f);
            panel.ToggleSize = new Vector2(50f, 50f);
            panel.TitleBg = "Bk_WhtBar";
            Panels.Add(panel);
            return panel;
        }

        /// <summary>
        /// Sets the skin, style, anchor and offset of a corner button, and gives every such button
        /// the same 50×50 size.
        /// </summary>
        static void Anchored(ELVEVIOAnchoredButton button, GUISkin skin, string style, ELVEVIOAnchoredButton.AnchorPoints anchor, Vector2 offset)
        {
            button.Skin = skin;
            button.SkinAsset = style;
            button.Anchor = anchor;
            button.Offset = offset;
            button.Size = new Vector2(50f, 50f);
        }

        /// <summary>
        /// Each part gets its own cube mesh, named after the part. The materials are set in the
        /// order given.
        /// </summary>
        static GameObject Part(string name, Transform parent, Vector3 position, Vector3 scale, params Material[] materials)
        {
            GameObject part = Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
            part.transform.localPosition = position;
            part.transform.localScale = scale;
            part.GetComponent<MeshFilter>().sharedMesh = Cube(name + "Mesh");
            part.GetComponent<MeshRenderer>().sharedMaterials = materials;
            return part;
        }

        // A body and a head (Trim on both), with a legacy Animation of three clips.
        static GameObject Robot()
        {
            // The Animation component carries the legacy clips that Look lists through the
            // previewer.
            GameObject robot = Prefab("Robot", typeof(Animation));
            Material trim = Mat("Trim");
            Part("Body", robot.transform, new Vector3(0f, 0.5f, 0f), new Vector3(0.6f, 1f, 0.4f), Mat("Body"), trim);
            Part("Head", robot.transform, new Vector3(0f, 1.2f, 0f), new Vector3(0.4f, 0.4f, 0.4f), trim, Mat("Visor"));
            var animation = robot.GetComponent<Animation>();
            // The clips last 2, 1 and 1.5 seconds, and each is registered under its own name.
            foreach (var clip in new[] { new AnimationClip("Idle", 2f), new AnimationClip("Walk", 1f), new AnimationClip("Wave", 1.5f) })
                animation.AddClip(clip, clip.name);
            // Idle becomes the default clip.
            animation.clip = animation["Idle"].clip;
            return robot;
        }

        // One cube standing on the floor, no animation.
        static GameObject Crate()
        {
            GameObject crate = Prefab("Crate");
            // Both materials are set on the one renderer, so Look's material line will find both
            // on this model.
            Part("Box", crate.transform, new Vector3(0f, 0.5f, 0f), Vector3.one, Mat("Wood"), Mat("Metal"));
            return crate;
        }

        public static void Look(StringBuilder sb)
        {
            ELVEVIOModelPreviewer previewer = Previewer;
            ELVEVIOPreviewController controller = Controller;
            // Only the two required references are checked. Filter is checked separately further
            // down.
            if (previewer == null || controller == null) return;
            int index = previewer.GetPreviewedIndex();
            GameObject shown = previewer.GetPreviewedInstance();
            // The line is written as "none" when either no index is previewed or the instance is
            // missing.
            if (index == -1 || shown == null) sb.AppendLine("model: none");
            else
            {
                int tris = 0, verts = 0;
                bool unreadable = false;
                // Counted as the model selector counts: filters' meshes, then skinned meshes not already listed.
                var meshes = new List<Mesh>();
                // Filter meshes are added without a duplicate check, so a mesh shared by two
                // filters is counted twice. Skinned meshes are added only when not already in the
                // list.
                foreach (MeshFilter f in shown.GetComponentsInChildren<MeshFilter>()) meshes.Add(f.sharedMesh);
                foreach (SkinnedMeshRenderer r in shown.GetComponentsInChildren<SkinnedMeshRenderer>())
                    if (!meshes.Contains(r.sharedMesh)) meshes.Add(r.sharedMesh);
                foreach (Mesh m in meshes)
                {
                    if (m == null) continue;
                    // The triangles of unreadable meshes cannot be read, so these meshes are left
                    // out of both totals and flagged in the output instead.
                    if (!m.isReadable) { unreadable = true; continue; }
                    // The triangles array holds three indices per triangle, so a cube mesh with 36
                    // indices counts 12 triangles.
                    tris += m.triangles.Length / 3;
                    verts += m.vertexCount;
                }
                // The index is shown from 1, giving for example "model 1 / 2: … "Walker Bot", 24
                // triangles, …".
                sb.Append("model ").Append(index + 1).Append(" / ").Append(previewer.Models.Count).Append(": ")
                    .Append(previewer.Models[index].name).Append(" \"").Append(previewer.ModelAliases[index]).Append("\", ")
                    .Append(tris).Append(" triangles, ").Append(verts).Append(" vertices").AppendLine(unreadable ? " (some meshes unreadable)" : "");
                // The position comes from the shown instance, but the rotation comes from the
                // previewer's own transform.
                sb.Append("  model at ").Append(V(shown.transform.position)).Append(", turned ").AppendLine(V(previewer.transform.eulerAngles));
            }

            AnimationState[] clips = previewer.GetAllAvailableLegacyAnimations();
            int clip = previewer.GetPreviewedAnimIndex();
            // There are three cases: the model has no clips, it has clips but none is playing (the
            // names are listed), or a clip is playing and its state is shown.
            if (clips == null || clips.Length == 0) sb.AppendLine("animation: none (no clips)");
            else if (clip == -1) sb.AppendLine("animation: none playing of " + string.Join(", ", previewer.GetAvailableLegacyAnimNames()));
            else
            {
                // The previewer's animation index is used directly as a position in the array of
                // states it returned.
                AnimationState s = clips[clip];
                // A speed of 0 reads as "paused" whatever the enabled flag says. Otherwise an
                // enabled state is "playing" and a disabled one "stopped". For example: "animation
                // 2 / 3: Walk at 0.25s of 1s, playing".
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "animation {0} / {1}: {2} at {3:0.00}s of {4:0.##}s, {5}",
                    clip + 1, clips.Length, s.name, s.time, s.length, s.speed == 0f ? "paused" : s.enabled ? "playing" : "stopped"));
            }

            Camera view = controller.View;
            sb.Append("view: ").Append(controller.CurView).Append(", camera ").Append(V(view.transform.position))
                .Append(" rotation ").Append(V(view.transform.eulerAngles))
                .AppendLine(view.orthographic ? string.Format(CultureInfo.InvariantCulture, " orthographic size {0:0.##}", view.orthographicSize) : " perspective");
            sb.Append("full screen: ").AppendLine(Screen.fullScreen ? "on" : "off");

            ELVEVIOMaterialFilter filter = Filter;
            // This line is skipped when nothing is shown, as in the "model: none" case.
            if (filter != null && shown != null)
            {
                var onModel = new HashSet<string>();
                foreach (Renderer r in shown.GetComponentsInChildren<Renderer>())
                    foreach (Material m in r.sharedMaterials)
                        if (m != null) onModel.Add(m.name.Replace(" (Instance)", ""));
                // An option counts as hidden when no renderer on the shown model carries a
                // material with that name.
                var hidden = filter.Options.FindAll(o => !onModel.Contains(o));
                sb.Append("materials: ").Append(string.Join(", ", filter.Options))
                    .Append("; hidden: ").AppendLine(hidden.Count == 0 ? "none" : string.Join(", ", hidden));
            }

            var open = new List<string>();
            foreach (ELVEVIOSlidingPanel p in Panels)
                if (p.IsExpanded()) open.Add(p.name);
            sb.Append("panels open: ").AppendLine(open.Count == 0 ? "none" : string.Join(", ", open));
            // This is read from a static flag, so it does not depend on this scene's controller
            // instance.
            if (ELVEVIOPreviewController.AwaitingSS) sb.AppendLine("screenshot: being taken");
        }

        static string V(Vector3 v)
        {
            // Uses at most two decimals and the invariant culture, so (0, 1, 4) prints the same in
            // every locale.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
        }
    }
}
