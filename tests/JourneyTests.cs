/*
 * End-to-end tests that drive the game through a host Session by text commands ("click", "point",
 * "drag", "wait") and check its text dump from Look(), the engine state on GameScene and the
 * values saved through ES2. The helpers build on each other: StartWithProfile seeds a profile and
 * boots to the save slots, AtPlanetChoice opens slot 0, and AtLanding warps to the landing
 * cutscene, so each later test starts where the one before it got to. Waits are chosen so that
 * each assertion falls after the timed step it checks. Most tests end by requiring that no engine
 * error was logged.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Every test class in the "engine" collection shares one xUnit collection, so these tests
    /// never run in parallel with each other over the shared GameScene state.
    /// </summary>
    [Collection("engine")]
    public class JourneyTests : GameFixture
    {
        /// <summary>
        /// Prompt text keys for the six capsule controls, indexed by control id; the ButtonPrompt
        /// label must show the entry for the control being pointed at.
        /// </summary>
        static readonly string[] Names = { "UI_CAPSULE_NAVIGATION", "UI_CAPSULE_LANDING", "UI_CAPSULE_STABILIZE", "UI_CAPSULE_THRUST", "UI_CAPSULE_STEERING", "UI_CAPSULE_ENVIRO" };
        /// <summary>
        /// Capsule animation names by control id; the press is checked by the "capsule animation"
        /// line and by a sound named "CapsuleInterior_" plus this name.
        /// </summary>
        static readonly string[] Animations = { "navigation", "landing gear", "stabilizers", "thrust", "steering", "environment" };
        /// <summary>
        /// Seconds, by control id, that the landing test waits after a press (plus 0.5) before it
        /// expects the cutscene to be playing.
        /// </summary>
        static readonly float[] Gestures = { 7.967f, 13.967f, 9.967f, 6f, 6f, 7.567f };

        // Slot 0 holds a level-0 profile with no planet yet (as createStarseekerButton saves it); the game is at the save slots.
        static Session StartWithProfile() => BootToSlots(() => SeedProfile(name: "Tess", level: 0, scoreInLevel: -1));

        /// <summary>
        /// Clicking Slot0 on a level-0 profile with no planet leads to the planet panel; half a
        /// second is enough for that panel to show.
        /// </summary>
        static Session AtPlanetChoice()
        {
            Session s = StartWithProfile();
            s.Run("click Slot0");
            s.Run("wait 0.5");
            return s;
        }

        /// <summary>
        /// The 6.2 s wait equals the 3 s and 3.2 s steps of the planet test, so the landing
        /// cutscene is already waiting for a control when this returns.
        /// </summary>
        static Session AtLanding()
        {
            Session s = AtPlanetChoice();
            s.Run("click WarpButton");
            s.Run("wait 6.2");
            return s;
        }

        // What a cutscene button does (as scoreScreen presses one): the cutscene starts, then its panel shows.
        static void PressCutsceneButton(string type, GameObject after)
        {
            // Both components are added to the panel that is showing now, so each call adds a
            // fresh pair to that panel's GameObject.
            GameObject from = GameScene.Puppeteer.CurrentPanel.gameObject;
            var trigger = from.AddComponent<triggerCutscene>();
            trigger.cutscenePanelObject = GameScene.CutscenePanel;
            trigger.cutsceneType = type;
            trigger.afterCutscenePanel = after;
            trigger.puppeteerObject = GameScene.PuppeteerObject;
            var move = from.AddComponent<movePanel>();
            move.currentPanel = from;
            move.nextPanel = GameScene.CutscenePanel;
            move.puppeteerObject = GameScene.PuppeteerObject;
            // The trigger is pressed before the panel move.
            trigger.Press();
            move.Press();
        }

        /// <summary>
        /// After AtLanding this is the landing cutscene, whose interactionsAvailable lists the
        /// control ids still to be pressed.
        /// </summary>
        static cutsceneScript Current => GameScene.Cutscenes.cutsceneObject.GetComponent<cutsceneScript>();

        /// <summary>
        /// Takes the text after the first "audio: " (7 characters) up to the line's end and checks
        /// whether id is one of its comma-separated, trimmed names; a Look() without an audio line
        /// makes IndexOf return -1 and the Substring start at 6.
        /// </summary>
        static bool Playing(string look, string id)
        {
            string line = look.Substring(look.IndexOf("audio: ", StringComparison.Ordinal) + 7).Split('\n')[0];
            return line.Split(',').Select(a => a.Trim()).Contains(id);
        }

        /// <summary>
        /// Current Animator state of the first hand under the puppeteer's hand handler, used to see
        /// the hands' gesture.
        /// </summary>
        static string Hand0State() => GameScene.Puppeteer.handHandler.GetComponent<handHandleScript>().hands[0].GetComponent<Animator>().currentState;

        // Eight planets for the slot's level, turning from one to another, the warp saving the planet, then the landing.
        [Fact]
        public void PlanetChoice_PointToChoose_WarpSavesThePlanetAndGoesToTheLanding()
        {
            // The slot's profile is level 0, and the planet panel lays out eight planets for it,
            // both in the scene list and in the "planets:" line of Look().
            Session s = AtPlanetChoice();
            string look = s.Look();
            Assert.Contains("panel: PlanetPanel", look);
            Assert.Equal(8, GameScene.PlanetSelect.planets.length);
            Assert.Equal(8, look.Split('\n').First(l => l.StartsWith("planets: ")).Split(',').Length);
            // Dragging past the scroller's end must not leave the selection between planets or out
            // of the 0 to 7 range.
            s.Run("drag PlanetScroller TravelTime");             // the scroller stops at its end: still on a planet
            Assert.InRange(GameScene.PlanetSelect.currentPlanet, 0, 7);
            Assert.Empty(Debug.Errors);
            s.Run("point Planet(Clone)#6");
            s.Run("wait 0.3");
            Assert.Equal(6, GameScene.PlanetSelect.currentPlanet);
            s.Run("point Planet(Clone)#3");
            s.Run("wait 0.3");
            Assert.Equal(3, GameScene.PlanetSelect.currentPlanet);
            // The chosen planet's own fields are read so the labels and saved values can be
            // compared with them rather than with fixed numbers.
            var planet = ((GameObject)GameScene.PlanetSelect.planets[3]).GetComponent<planetScript>();
            string name = planet.nameOfPlanet;
            int travel = planet.travelTime, cell = planet.cell;
            look = s.Look();
            Assert.Contains("PlanetName (0, 200, 0) \"" + name + "\"", look);
            Assert.Contains("TravelTime (120, 130, 0) \"" + travel + "\"", look);
            Assert.Contains("[" + name + "]", look);

            // The warp saves at once: three seconds in, the fill bar is halfway, the button is
            // gone and the loop sound plays.
            s.Run("click WarpButton");
            s.Run("wait 3");
            look = s.Look();
            Assert.Contains("sky: warp streaks", look);
            Assert.Contains("WarpFill (0, -20, 0) fill 0.5", look);
            Assert.DoesNotContain("WarpButton", look);
            Assert.True(Playing(look, "ShipInterior_WarpDrive_Loop_F"));
            // The planet record for slot 0 is an ES2 file read with a reader, which is disposed
            // once both fields are checked.
            ES2Reader reader = ES2Reader.Create("0planetData0");
            Assert.Equal(name, reader.Read<string>("planetName"));
            Assert.Equal(travel, reader.Read<int>("travelTime"));
            reader.Dispose();
            // The year saved is 2030 plus the travel time, so a planet five years away gives 2035;
            // the score in level is reset to 0 from the seeded -1, and the current trigger takes
            // the planet's cell.
            Assert.Equal(2030 + travel, ES2.Load<int>("playerYear0"));
            Assert.Equal(0, ES2.Load<int>("playerScoreInLevel0"));
            Assert.Equal(cell, ES2.Load<int>("currentTrigger0"));

            // Another 3.2 s ends the warp: the loop stops, its end sound and the landing music
            // play, and the landing cutscene waits for a control.
            s.Run("wait 3.2");
            look = s.Look();
            Assert.Contains("panel: pan_Cutscene", look);
            Assert.Contains("cutscene: CS_Landing(Clone) (waiting for a control)", look);
            Assert.True(Playing(look, "ShipInterior_WarpDrive_End_L"));
            Assert.False(Playing(look, "ShipInterior_WarpDrive_Loop_F"));
            Assert.True(Playing(look, "landing"));
            Assert.Empty(Debug.Errors);
        }

        // Point at the control still needed, press it (its animation and sound), then the cutscene's voice, sound and
        // sky, the touchdown outside (the lander lowered three units), and the next panel.
        [Fact]
        public void Landing_PressTheNeededControl_ThenTheCutsceneRunsAndHandsOver()
        {
            Session s = AtLanding();
            // The first entry of interactionsAvailable is the control still needed.
            int needed = Current.interactionsAvailable[0];
            s.Run("point " + GameScene.CapsuleControls[needed]);
            s.Run("wait 0.3");
            string look = s.Look();
            // Pointing at the needed control shows its prompt, puts the press button on screen at
            // y -300, and parks both arrows at y 10000, off screen.
            Assert.Contains("ButtonPrompt (0, -210, 0) \"" + Names[needed] + "\"", look);
            Assert.Contains("Interaction (0, -300, 0)", look);
            Assert.Contains("ArrowLeft (-300, 10000, 0)", look);
            Assert.Contains("ArrowRight (300, 10000, 0)", look);
            Assert.Contains("prompts: " + Current.interactionDescriptionIDs[0], look);

            // After the press the control is marked done and the press button goes off screen, yet
            // the cutscene still reports waiting until the gesture time for this control has run.
            s.Run("click Interaction");
            s.Run("wait 1");
            look = s.Look();
            Assert.Contains("capsule animation: " + Animations[needed], look);
            Assert.True(Playing(look, "CapsuleInterior_" + Animations[needed]));
            Assert.Contains("(done)", look);
            Assert.Contains("Interaction (0, 10000, 0)", look);
            Assert.Contains("(waiting for a control)", look);

            // The wait is formatted with the invariant culture so the decimal point reaches the
            // command parser as a dot under any locale.
            s.Run("wait " + (Gestures[needed] + 0.5f).ToString(System.Globalization.CultureInfo.InvariantCulture));
            look = s.Look();
            Assert.Contains("cutscene: CS_Landing(Clone) (playing)", look);
            Assert.Contains("panel: pan_Cutscene (alpha 0)", look);
            // The subtitle is a text key such as "land_2"; dropping its 5-character "land_" prefix
            // gives the number of the voice clip that must play, here VO_Land_2.
            string line = look.Split('\n').First(l => l.StartsWith("subtitle: ")).Split('"')[1];
            Assert.StartsWith("land_", line);
            Assert.True(Playing(look, "VO_Land_" + line.Substring(5)));
            Assert.True(Playing(look, "Cutscene_LandingBurn"));
            // From here the waits follow the cutscene's timeline: the planet sky after 5.5 s, the
            // touchdown 3 s later, the lander at height 0 after 2.5 s more, and the warning panel
            // 3 s after that, with the landing music stopped.
            s.Run("wait 5.5");
            Assert.Contains("sky: planet sky, tint 1.3", s.Look());

            s.Run("wait 3");
            look = s.Look();
            Assert.Contains("cutscene: CS_Touchdown(Clone) (playing)", look);
            Assert.Contains("backdrop: surface", look);
            s.Run("wait 2.5");
            Assert.Contains("Lander at height 0", s.Look());
            s.Run("wait 3");
            look = s.Look();
            Assert.Contains("panel: " + GameScene.WarningPanel.name, look);
            Assert.False(Playing(look, "landing"));
            Assert.Empty(Debug.Errors);
        }

        // A wrong control offers no press (the off-screen press cannot be clicked); the arrows point the shorter way round the six controls to the needed one.
        [Fact]
        public void PointingAtOtherControls_OffersNoPress_AndTheArrowsShowTheShorterWay()
        {
            Session s = AtLanding();
            int needed = Current.interactionsAvailable[0];
            // Checks all five controls other than the needed one, in id order.
            for (int id = 0; id < 6; id++)
            {
                if (id == needed) continue;
                s.Run("point " + GameScene.CapsuleControls[id]);
                s.Run("wait 0.3");
                string look = s.Look();
                Assert.Contains("ButtonPrompt (0, -210, 0) \"" + Names[id] + "\"", look);
                Assert.Contains("Interaction (0, 10000, 0)", look);
                // Counts steps each way round the ring of six; with id 0 and needed 4, right is 4
                // and left is 0 + 6 - 4 = 2, so only the left arrow is on screen at y -300.
                int right = id < needed ? needed - id : needed + 6 - id;
                int left = id < needed ? id + 6 - needed : id - needed;
                // When both ways are equal, as with id 4 and needed 1 (3 steps each), both arrows
                // show.
                Assert.Contains("ArrowLeft (-300, " + (left <= right ? "-300" : "10000") + ", 0)", look);
                Assert.Contains("ArrowRight (300, " + (right <= left ? "-300" : "10000") + ", 0)", look);
            }
            // The session's output is captured to read the host's message that the off-screen
            // press button cannot be clicked; the cutscene then keeps waiting.
            var said = new StringWriter();
            s.Out = said;
            s.Run("click Interaction");
            Assert.Contains("Interaction is not an active, interactable button on the screen", said.ToString());
            s.Run("wait 1");
            Assert.Contains("(waiting for a control)", s.Look());
            Assert.Empty(Debug.Errors);
        }

        // A cutscene with no controls starts at once (voice, sound, the hands' gesture on cue) and ends on the next panel.
        [Fact]
        public void CutsceneWithoutControls_StartsAtOnce()
        {
            Session s = StartWithProfile();
            // The "establishSpace" cutscene returns to the save slot panel when it ends, which the
            // final check relies on.
            PressCutsceneButton("establishSpace", GameScene.SlotPanel);
            // Two frames are enough for the cutscene to start with no wait command: it has no
            // control to wait for, so the title and press button are both off screen.
            s.Frame();
            s.Frame();
            string look = s.Look();
            Assert.Contains("cutscene: CS_SpaceEstablish(Clone) (playing)", look);
            Assert.Contains("Title (0, 10000, 0)", look);
            Assert.Contains("Interaction (0, 10000, 0)", look);
            // The subtitle key is "asteroids_" followed by a single digit, so which line plays is
            // not fixed.
            Assert.Matches("subtitle: \"asteroids_\\d\"", look);
            Assert.True(Playing(look, "Cutscene_Asteroids"));
            Assert.True(Playing(look, "discovery"));
            // Pausing stays allowed in this cutscene, unlike the closing one.
            Assert.True(GameScene.Pause.CanPause);
            s.Run("wait 2.1");
            // Just after 2.1 s the first hand is in its "wave" state and the ship is in view; 6 s
            // more reach the end, where the discovery music is stopped.
            Assert.Equal("wave", Hand0State());
            Assert.Contains("Ship in view", s.Look());
            s.Run("wait 6");
            look = s.Look();
            Assert.Contains("panel: SaveSlotPanel", look);
            Assert.False(Playing(look, "discovery"));
            Assert.Empty(Debug.Errors);
        }

        // UIpanel: the closing cutscene, like the opening one, leaves pausing and the museum off (and the lander lowers).
        [Fact]
        public void ClosingCutscene_LeavesPausingAndTheMuseumOff()
        {
            Session s = StartWithProfile();
            // The closing cutscene is also given the slot panel to return to; after 2.5 s pausing,
            // the museum return and the tutorial flag are all off, and the lander has reached
            // height 0.
            PressCutsceneButton("closingCutscene", GameScene.SlotPanel);
            s.Run("wait 2.5");
            Assert.False(GameScene.Pause.CanPause);
            Assert.False(GameScene.Pause.CanReturnMuseum);
            Assert.False(GameScene.Puppeteer.inTutorial);
            Assert.Contains("cutscene: CS_Closing(Clone) (playing), Lander at height 0", s.Look());
            Assert.Empty(Debug.Errors);
        }

        // Voice lines come in turn; one asked for while another plays is skipped and its turn kept.
        [Fact]
        public void VoiceLineAskedForWhileAnotherPlays_IsSkipped()
        {
            // Boot without a profile; the next land and take-off line numbers are read from the
            // save before any voice plays.
            Session s = Boot();
            int land = ES2.Load<int>("nextLandString"), takeOff = ES2.Load<int>("nextTakeOffString");
            // The first land line starts; half a second later the take-off request and a second
            // land request both arrive while it plays.
            GameScene.VoHandler.PlayLandVO();
            s.Run("wait 0.5");
            GameScene.VoHandler.PlayTakeOffVO();
            GameScene.VoHandler.PlayLandVO();
            s.Run("wait 0.5");
            string look = s.Look();
            // Only one "vo" audio object plays, and it is the first land line, so both later
            // requests were dropped.
            Assert.Single(AudioController.GetPlayingAudioObjects("vo", false));
            Assert.True(Playing(look, "VO_Land_" + land));
            Assert.Contains("subtitle: \"land_" + land + "\"", look);
            // The skipped take-off keeps its number, while the land number has moved on by one
            // modulo 3, so 2 becomes 0.
            Assert.Equal(takeOff, ES2.Load<int>("nextTakeOffString"));
            Assert.Equal((land + 1) % 3, ES2.Load<int>("nextLandString"));

            // After four more seconds the first line has ended, so a new land request plays the
            // next number; eight seconds later no subtitle line is left.
            s.Run("wait 4");
            GameScene.VoHandler.PlayLandVO();
            s.Run("wait 0.1");
            look = s.Look();
            Assert.True(Playing(look, "VO_Land_" + (land + 1) % 3));
            Assert.Contains("subtitle: \"land_" + (land + 1) % 3 + "\"", look);
            s.Run("wait 8");
            Assert.DoesNotContain("subtitle:", s.Look());
            Assert.Empty(Debug.Errors);
        }

        // Music by name (started, timed out, refused while another plays, stopped), and the ambient mix fading as the
        // backdrop changes (capsule loop up in the capsule, faded out over ten seconds back in the museum).
        [Fact]
        public void Music_StartsStopsByName_AndTheAmbientMixFollowsTheBackdrop()
        {
            // On the save slots the opening music plays and both ambient tracks sit at -80 dB.
            Session s = StartWithProfile();
            string look = s.Look();
            Assert.True(Playing(look, "opening"));
            Assert.Contains("ambient music: Ambient_Surface -80 dB, Ambient_Capsule -80 dB", look);
            // Entering the capsule stops the opening music and lifts the capsule loop to 0 dB.
            s.Run("click Slot0");
            s.Run("wait 0.5");
            look = s.Look();
            Assert.False(Playing(look, "opening"));
            Assert.Contains("Ambient_Capsule 0 dB", look);
            // Back in the museum the capsule loop fades: three seconds in, the mixer's "music4"
            // value has left -80 but is still under -60 dB, and 5.5 s later it is back at -80.
            s.Run("click PlanetBack");
            s.Run("wait 3");
            float db;
            GameScene.AmbientMixer.GetFloat("music4", out db);
            Assert.InRange(db, -79.9f, -60f);
            s.Run("wait 5.5");
            Assert.Contains("Ambient_Capsule -80 dB", s.Look());

            // Takeoff starts with 2 and true; landing is asked for while takeoff plays and never
            // starts, so stopping it touches nothing, and takeoff has ended 2.5 s after it began.
            GameScene.MusicHandler.playMusic("takeoff", 2, true);
            GameScene.MusicHandler.playMusic("landing", 0, false);
            GameScene.MusicHandler.StopMusic("landing");
            s.Run("wait 0.5");
            look = s.Look();
            Assert.True(Playing(look, "takeoff"));
            Assert.False(Playing(look, "landing"));
            s.Run("wait 2");
            Assert.False(Playing(s.Look(), "takeoff"));
            // With nothing else playing, discovery starts, and StopMusic by name ends it within
            // 0.1 s.
            GameScene.MusicHandler.playMusic("discovery", 0, false);
            s.Run("wait 0.5");
            Assert.True(Playing(s.Look(), "discovery"));
            GameScene.MusicHandler.StopMusic("discovery");
            s.Run("wait 0.1");
            Assert.False(Playing(s.Look(), "discovery"));
            Assert.Empty(Debug.Errors);
        }

        // The typed dialogue (nothing in the game calls StartCutscene): lines type out, a press shows the whole line,
        // the next press the next line, and after the last the skip button's panel.
        [Fact]
        public void Dialogue_TypesLines_PressCompletesThenAdvances_ThenLeaves()
        {
            Session s = StartWithProfile();
            // The dialogue panel is brought in by hand, taking out the current panel first;
            // StartCutscene is given the slot panel to leave to and 0.
            GameScene.Puppeteer.CurrentPanel.transitionOut();
            GameScene.DialoguePanel.GetComponent<UIpanel>().transitionIn();
            GameScene.Dialogue.StartCutscene(GameScene.SlotPanel, 0);
            s.Frame();
            s.Frame();
            string look = s.Look();
            Assert.Contains("panel: DialoguePanel", look);
            Assert.Contains("NameBox (-300, -120, 0) \"Tess\"", look);
            // After two frames only part of the first line is typed: 1 to 4 characters, each a
            // prefix of the line key "SC0D0".
            string typed = GameScene.Dialogue.dialogueBox.GetComponent<Text>().text;
            Assert.InRange(typed.Length, 1, 4);
            Assert.StartsWith(typed, "SC0D0");
            // The first press completes the line at once; the next press, after a short wait,
            // moves to line two, whose speaker shows the mission-control key instead of the
            // profile name.
            s.Run("click NextButton");
            Assert.Contains("DialogueBox (0, -200, 0) \"SC0D0\"", s.Look());
            s.Run("wait 0.2");
            s.Run("click NextButton");
            s.Run("wait 0.5");
            look = s.Look();
            Assert.Contains("NameBox (-300, -120, 0) \"UI_CHARACTER_MISSIONCTRL\"", look);
            Assert.Contains("DialogueBox (0, -200, 0) \"SC0D1\"", look);
            foreach (string next in new[] { "SC0D2", "SC0D3" })
            {
                s.Run("click NextButton");
                s.Run("wait 0.5");
                Assert.Contains("DialogueBox (0, -200, 0) \"" + next + "\"", s.Look());
            }
            // The press after the fourth line "SC0D3" leaves the dialogue for the save slot panel.
            s.Run("click NextButton");
            Assert.Contains("panel: SaveSlotPanel", s.Look());
            Assert.Empty(Debug.Errors);
        }
    }
}
