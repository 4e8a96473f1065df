/*
 * Starts the game on fresh save folders and checks the first-run path: the fade from black, the
 * splash panel, the museum backdrop and audio, then the automatic move to the save-slot screen
 * with the defaults it writes. A second start on the same folder checks that values already saved
 * survive it. The quit theory drives two commands and expects the session to end.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class BootTests : GameFixture
    {
        /// <summary>
        /// Intensity of the camera's fade effect: above 0.95 on the first frame, about 0.5 after 1
        /// s and 0 after 2.1 s.
        /// </summary>
        static float Fade() => GameScene.CameraObject.GetComponent<fadeToBlackEffect>().intensity;

        // Splash, fade-in, museum ambience and opening music, auto-advance to the save slots;
        // the first-run keys are written by puppeteer.Awake and a second run keeps what is already saved.
        [Fact]
        public void Boot_ShowsSplashFadesInAdvancesToSlots_AndKeepsSavedDefaults()
        {
            // Kept so the second start reuses these saves; NewSaveDir also marks it for deletion
            // when the test ends.
            string dir = NewSaveDir();
            Session session = Session.Start("game", dir, 1);
            session.Frame();
            Assert.True(Fade() > 0.95f);
            session.Run("wait 1");
            Assert.InRange(Fade(), 0.4f, 0.6f);
            string look = session.Look();
            Assert.Contains("panel: SplashPanel", look);
            Assert.Contains("backdrop: museum (Museum(Clone))", look);
            string audio = look.Substring(look.IndexOf("audio: ", StringComparison.Ordinal));
            Assert.Contains("opening", audio);
            Assert.Contains("Museum_Amb_Base_L", audio);
            Assert.Contains("Museum_Birds", audio);
            session.Run("wait 1.1");
            Assert.Equal(0f, Fade());
            session.Run("wait 4");
            look = session.Look();
            Assert.Contains("panel: SaveSlotPanel", look);
            Assert.Contains("Slot2 (0, -170, 0)", look);
            Assert.Contains("Name (-40, 30, 0) \"UI_NEWSTARSEEKER\"", look);
            Assert.Empty(Debug.Errors);

            Assert.Equal(0, ES2.Load<int>("highScore"));
            // Only every fourth mod is unlocked on a first run, and these indices are the lastUsed
            // defaults checked below.
            foreach (int mod in new[] { 0, 4, 8, 12, 16 }) Assert.True(ES2.Load<bool>("mod" + mod + "unlocked"));
            Assert.False(ES2.Exists("mod1unlocked"));
            Assert.Equal(4, ES2.Load<int>("lastUsedLeafShape"));
            Assert.Equal(0, ES2.Load<int>("lastUsedLeafColour"));
            Assert.Equal(8, ES2.Load<int>("lastUsedStemColour"));
            Assert.Equal(12, ES2.Load<int>("lastUsedFlowerShape"));
            Assert.Equal(16, ES2.Load<int>("lastUsedFlowerColour"));

            // Changed before restarting, so a start that rewrote the defaults would fail the
            // checks after it.
            ES2.Save(42, "highScore");
            ES2.Save(5, "lastUsedLeafShape");
            session = Session.Start("game", dir, 2);
            session.Frame();
            Assert.Equal(42, ES2.Load<int>("highScore"));
            Assert.Equal("42", GameScene.HighScoreText.text);
            Assert.Equal(5, ES2.Load<int>("lastUsedLeafShape"));
        }

        // Escape ends the program, and so does the exit button on the save-slot screen.
        [Theory]
        [InlineData("key Escape")]
        [InlineData("click ExitButton")]
        public void Quits(string command)
        {
            Session session = Session.Start("game", NewSaveDir(), 1);
            session.Frame();
            // Run returns true while the game keeps going and false for the command that ends it.
            Assert.True(session.Run("wait 6"));
            Assert.False(session.Run(command));
            Assert.True(session.Ended);
        }
    }
}
