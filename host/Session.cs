// The start's command loop: runs a built scene frame by frame and carries out the commands listed in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    /// <summary>
    /// Builds the chosen scene on a freshly reset engine and then drives it one command line at a
    /// time, standing in for the engine and a player. Start resets the shared static state (engine
    /// loop, prefab holder, controller), sets the language, save folder and optional Random seed,
    /// builds the game or previewer scene and begins it. Run splits a line into words and sends it
    /// to a handler that presses keys, moves the mouse, aims the controller or sends pointer
    /// events, then advances fixed 1/60 s frames through Frame. The hovered object is kept between
    /// commands. Look reports the scene, recorded GUI and playing audio.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Each Frame advances the engine by exactly this step, so Wait(1) runs 60 frames whatever
        /// the real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public readonly bool IsGame;
        public TextWriter Out = Console.Out;

        Session(bool isGame)
        {
            IsGame = isGame;
        }

        // The start's options (--trailer for the game, --joystick for the previewer), read when the scene is built.
        public static string[] Options = new string[0];
        /// <summary>
        /// An exact, case-sensitive match against Options, which Start sets before the scene is
        /// built so builders can read it.
        /// </summary>
        public static bool Option(string name) => Array.IndexOf(Options, name) >= 0;

        /// <summary>Builds a scene on a fresh engine, saves going to saveDir, Random seeded when seed is given.</summary>
        public static Session Start(string scene, string saveDir, int? seed, params string[] options)
        {
            Options = options;
            // These resets come before anything is built, so a second Start does not inherit
            // objects, prefabs or controller input from an earlier session.
            EngineLoop.Reset();
            SceneKit.Reset();
            GvrController.HostReset();
            GvrController.State = GvrConnectionState.Connected;
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
            // A null saveDir falls back to "save"; the path is made absolute and the folder
            // created before the scene can write to it.
            Application.persistentDataPath = Path.GetFullPath(saveDir ?? "save");
            Directory.CreateDirectory(Application.persistentDataPath);
            if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
            var session = new Session(scene == "game");
            // The scene is built while EngineLoop.Loading is set, and BeginScene runs only after
            // the build has finished.
            EngineLoop.Loading = true;
            if (session.IsGame) GameScene.Build(); else PreviewerScene.Build();
            EngineLoop.BeginScene();
            return session;
        }

        public bool Ended => EngineLoop.QuitRequested;

        public void Frame()
        {
            EngineLoop.Step(FrameTime);
            GvrController.HostEndFrame();
        }

        public void Wait(float seconds)
        {
            // Rounds to whole frames with at least one: Wait(0.5) runs 30 frames, Wait(0.001) runs
            // 1; it stops early once the program has ended.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !Ended; i++) Frame();
        }

        /// <summary>Runs one command line; returns false once the program has ended.</summary>
        public bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A blank or all-space line does nothing and only reports whether the program is still
            // running.
            if (words.Length == 0) return !Ended;
            try
            {
                switch (words[0])
                {
                    case "wait": Wait(Num(words[1])); break;
                    case "click": Click(Rest(line, words[1])); break;
                    case "point": Hover(Find(Rest(line, words[1]))); break;
                    case "drag": Drag(words[1], words[2]); break;
                    case "key": Key(words[1]); break;
                    // Any word other than "off" connects the controller; one frame runs so the
                    // scene sees the change.
                    case "controller": GvrController.State = words[1] == "off" ? GvrConnectionState.Disconnected : GvrConnectionState.Connected; Frame(); break;
                    case "mouse": Mouse(int.Parse(words[1]), Num(words[2]), Num(words[3])); break;
                    case "wheel": Wheel(int.Parse(words[1])); break;
                    case "look": Out.Write(Look()); break;
                    case "quit": EngineLoop.QuitRequested = true; break;
                    default: Out.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (HostError e)
            {
                Out.WriteLine(e.Message);
            }
            catch (IndexOutOfRangeException)
            {
                Out.WriteLine("missing argument: " + line);
            }
            return !Ended;
        }

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>The line from its second word on: a NAME may hold spaces ("Buy Now $4.00").</summary>
        static string Rest(string line, string second) => line.Substring(line.IndexOf(second, line.IndexOf(' '))).Trim();

        class HostError : Exception
        {
            public HostError(string message) : base(message) { }
        }

        /// <summary>The active object of that name; NAME#k is the k-th of them, from 0.</summary>
        public static GameObject Find(string name)
        {
            // "Ok#2" looks for "Ok" and skips two matches, giving the third active one in
            // EngineLoop.AllObjects order; a leading '#' or a non-numeric suffix keeps the whole
            // name with k 0.
            int k = 0, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k)) name = name.Substring(0, hash);
            GameObject found = EngineLoop.AllObjects.Where(g => g != null && g.activeInHierarchy && g.name == name).Skip(k).FirstOrDefault();
            if (found == null) throw new HostError("no active object named " + name + (k > 0 ? "#" + k : ""));
            return found;
        }

        void Click(string name)
        {
            // Previewer clicks go by name to GUI.HostClick and run two frames; game clicks need a
            // Button that is on the canvas and whose HostClick returns true.
            if (!IsGame)
            {
                GUI.HostClick(name);
                Frame();
                Frame();
                return;
            }
            GameObject target = Find(name);
            var button = target.GetComponent<UnityEngine.UI.Button>();
            if (button == null || !GameScene.OnCanvas(target) || !button.HostClick()) throw new HostError(name + " is not an active, interactable button on the screen");
            Frame();
        }

        /// <summary>Turns the connected controller so its ray, from the head, meets the object.</summary>
        static void Point(GameObject target)
        {
            // Aims from the main camera, or from the origin when there is none; a target at that
            // very point leaves the orientation unchanged.
            Vector3 from = Camera.main != null ? Camera.main.transform.position : Vector3.zero;
            Vector3 dir = target.transform.position - from;
            if (dir.sqrMagnitude > 0) GvrController.Orientation = Quaternion.LookRotation(dir);
        }

        /// <summary>
        /// Kept across commands so that the next Hover can send PointerExit to the object the
        /// pointer was last over.
        /// </summary>
        GameObject hovered;

        /// <summary>Aims at the object; the pointer leaves what it was over and enters it, as the event system tells them.</summary>
        void Hover(GameObject target)
        {
            Point(target);
            // Pointing at the same object again sends no events; it only re-aims and waits.
            if (hovered != null && hovered != target) EventTrigger.HostSend(hovered, EventTriggerType.PointerExit, new PointerEventData(null));
            if (hovered != target) EventTrigger.HostSend(target, EventTriggerType.PointerEnter, new PointerEventData(null));
            hovered = target;
            Wait(10 * FrameTime);     // the cursor eases onto the new aim
        }

        void Drag(string fromName, string toName)
        {
            GameObject from = Find(fromName), to = Find(toName);
            const int steps = 5;
            var data = new PointerEventData(null);
            // The target's position in the source's local space is split into five equal steps:
            // local (10, 0) gives a delta of (2, 0) on each Drag event.
            data.delta = (Vector2)from.transform.InverseTransformPoint(to.transform.position) / steps;
            Point(from);
            Frame();
            EventTrigger.HostSend(from, EventTriggerType.PointerDown, data);
            EventTrigger.HostSend(from, EventTriggerType.BeginDrag, data);
            Frame();
            Point(to);
            for (int i = 0; i < steps; i++)
            {
                EventTrigger.HostSend(from, EventTriggerType.Drag, data);
                Frame();
            }
            EventTrigger.HostSend(from, EventTriggerType.EndDrag, data);
            EventTrigger.HostSend(from, EventTriggerType.PointerUp, data);
            Frame();
        }

        void Key(string name)
        {
            // App and click also press the controller's buttons, but only while it is connected;
            // Input.HostPress runs for every key name.
            if (name == "app" && GvrController.State == GvrConnectionState.Connected) GvrController.HostPressApp();
            if (name == "click" && GvrController.State == GvrConnectionState.Connected) GvrController.HostPressClick();
            Input.HostPress(name);
            Frame();
            Frame();
        }

        void Mouse(int button, float dx, float dy)
        {
            const int steps = 5;
            Input.HostSetMouseButton(button, true);
            Frame();
            for (int i = 0; i < steps; i++)
            {
                // The button is held while the motion is split into five equal moves, one per
                // frame: dx 10 moves 2 each frame.
                Input.HostMoveMouse(new Vector2(dx / steps, dy / steps));
                Frame();
            }
            Input.HostSetMouseButton(button, false);
            Frame();
        }

        void Wheel(int steps)
        {
            // One unit of scroll per frame in the direction of the sign; Wheel(0) runs only the
            // final frame.
            for (int i = 0; i < Math.Abs(steps); i++)
            {
                Input.HostScroll(Math.Sign(steps));
                Frame();
            }
            Frame();
        }

        /// <summary>What a player would see and hear now.</summary>
        public string Look()
        {
            var sb = new StringBuilder();
            if (IsGame) GameScene.Look(sb); else PreviewerScene.Look(sb);
            if (GUI.Recorded.Count > 0)
            {
                sb.AppendLine("gui:");
                foreach (string element in GUI.Recorded) sb.AppendLine("  " + element);
            }
            var audio = new List<string>();
            // Both toolkit audio objects, paused ones excluded, and playing AudioSources, named by
            // their clip when they have one, are counted.
            foreach (AudioObject playing in AudioController.GetPlayingAudioObjects(false)) audio.Add(playing.audioID);
            foreach (AudioSource source in AudioSource.GetPlaying()) audio.Add(source.clip != null ? source.clip.name : source.name);
            // Repeated ids are merged with a count, giving for example "music, click x3".
            var counted = audio.GroupBy(id => id).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
            sb.AppendLine("audio: " + (audio.Count == 0 ? "none" : string.Join(", ", counted)));
            return sb.ToString();
        }

        /// <summary>One line per active object under root: name, local position, its Text or Image fill.</summary>
        public static void Describe(StringBuilder sb, Transform root, string indent)
        {
            foreach (Transform child in root)
            {
                // An inactive child is skipped together with its whole subtree, since the
                // recursion below is not reached.
                if (!child.gameObject.activeSelf) continue;
                Vector3 p = child.localPosition;
                sb.Append(indent).Append(child.name).Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
                var text = child.GetComponent<UnityEngine.UI.Text>();
                if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text).Append('"');
                var image = child.GetComponent<UnityEngine.UI.Image>();
                // A fill is only shown when the image is not full, so fully filled images add
                // nothing.
                if (image != null && image.fillAmount < 1f) sb.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:0.##}", image.fillAmount));
                var button = child.GetComponent<UnityEngine.UI.Button>();
                if (button != null && !button.interactable) sb.Append(" (not interactable)");
                if (!GameScene.OnCanvas(child.gameObject)) sb.Append(" (off screen)");
                sb.AppendLine();
                Describe(sb, child, indent + "  ");
            }
        }
    }
}
