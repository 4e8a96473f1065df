/*
 * Drives the game scene through a scripted Session, which clicks, points, presses keys, waits and
 * prints the scene as text with Look(), to check the save-slot screen, deleting a slot, creating a
 * profile, the hub and the settings panel. Each test seeds storage inside BootToSlots and then
 * checks results three ways: lines of the printed scene, values stored under ES2 keys that end in
 * the slot number, and fields on GameScene objects. Each test also asserts that Debug.Errors is
 * empty. Being in the "engine" collection keeps xUnit from running these tests in parallel with
 * others in that collection.
 */
using System;
using Host;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Save slots, delete a slot, new profile, hub, settings.
    [Collection("engine")]
    public class ProfileTests : GameFixture
    {
        /// <summary>
        /// Reads the name of the panel the Puppeteer currently shows, so a test can assert on where
        /// navigation led.
        /// </summary>
        static string Panel() => GameScene.Puppeteer.CurrentPanel.name;

        static string TextOf(string name) => Session.Find(name).GetComponent<Text>().text;

        /// <summary>
        /// Local x of a named object; the tests read 10000 as the parked, off-screen position of
        /// buttons that are hidden.
        /// </summary>
        static float X(string name) => Session.Find(name).transform.localPosition.x;

        [Fact]
        public void SaveSlots_ShowEachProfile_AndChoosingOneFollowsItsSlot()
        {
            // Only slot 1 is seeded, so slot 0 stays empty and its button keeps the unlocalized
            // key UI_NEWSTARSEEKER as its text.
            Session session = BootToSlots(() => SeedProfile(1, "Ada Starrider", level: 2, stars: 7, scoreInLevel: 100));
            string look = session.Look();
            // Each line of the look gives an object's name, its local position and its quoted
            // text, so an assertion checks layout and content together.
            Assert.Contains("Name (-40, 30, 0) \"Ada Starrider\"", look);
            Assert.Contains("Rank (40, -30, 0) \"2\"", look);
            Assert.Contains("Stars (170, -30, 0) \"7\"", look);
            Assert.Equal("UI_NEWSTARSEEKER", GameScene.SlotButtons[0].textObject.GetComponent<Text>().text);
            session.Run("click Slot1");
            // The chosen slot index is recorded in currentSaveData, and because the seeded score
            // is 100 rather than -1 the slot leads straight to the hub.
            Assert.Equal(1, GameScene.Puppeteer.currentSaveData);
            Assert.Equal("HubPanel", Panel());
            Assert.Empty(Debug.Errors);
        }

        // An empty slot leads to a new profile, a profile without a planet (score -1) to planet choice.
        [Fact]
        public void EmptySlotGoesToNewProfile_ProfileWithoutPlanetToPlanetChoice()
        {
            Session session = BootToSlots(() => SeedProfile(2, "Quil Vell", level: 0, scoreInLevel: -1));
            session.Run("click Slot0");
            Assert.Equal(0, GameScene.Puppeteer.currentSaveData);
            Assert.Equal("NewProfilePanel", Panel());
            // Going back to the slot screen first means the second choice is made from the same
            // screen as the first.
            session.Run("click NewProfileBack");
            Assert.Equal("SaveSlotPanel", Panel());
            session.Run("click Slot2");
            Assert.Equal(2, GameScene.Puppeteer.currentSaveData);
            // Compared by identity with the planet panel object, because the assertion is on the
            // GameObject rather than a name.
            Assert.Same(GameScene.PlanetPanel, GameScene.Puppeteer.CurrentPanel.gameObject);
            Assert.Empty(Debug.Errors);
        }

        // Delete mode turns on and off with its own button; deleting an empty slot changes nothing else, deleting a
        // profile's slot removes its name and empties its button.
        [Fact]
        public void DeleteSlot_RemovesItsNameAndEmptiesItsButton()
        {
            Session session = BootToSlots(() => SeedProfile(1, "Ada Starrider", level: 2, stars: 7, scoreInLevel: 100));
            // The delete-mode button's buttonScript exposes the colour it is drawn in, which shows
            // which mode is active.
            var look = GameScene.SlotDeleteMode.GetComponent<buttonScript>();
            // Delete buttons stay parked at x 10000 while delete mode is off and move to x 250
            // while it is on.
            Assert.Equal(10000, X("Delete1"));
            session.Run("click DeleteModeButton");
            Assert.True(GameScene.SlotDeleteMode.deleteMode);
            Assert.Equal(GameScene.SlotDeleteMode.deleteColour, look.colour);
            Assert.Equal(250, X("Delete1"));
            session.Run("click DeleteModeButton");
            Assert.False(GameScene.SlotDeleteMode.deleteMode);
            Assert.Equal(GameScene.SlotDeleteMode.normalColour, look.colour);
            Assert.Equal(10000, X("Delete0"));

            // Deleting the empty slot 0 ends delete mode after that one deletion and leaves slot
            // 1's saved name in place.
            session.Run("click DeleteModeButton");
            session.Run("click Delete0");
            Assert.False(GameScene.SlotDeleteMode.deleteMode);
            Assert.Equal("UI_NEWSTARSEEKER", GameScene.SlotButtons[0].textObject.GetComponent<Text>().text);
            Assert.Equal("Ada Starrider", ES2.Load<string>("playerName1"));

            session.Run("click DeleteModeButton");
            session.Run("click Delete1");
            // After the delete, playerName1 is gone while playerLevel1 is still stored, yet slot 1
            // shows the new-profile text and leads to profile creation.
            Assert.False(ES2.Exists("playerName1"));
            Assert.True(ES2.Exists("playerLevel1"));
            Assert.Equal("UI_NEWSTARSEEKER", GameScene.SlotButtons[1].textObject.GetComponent<Text>().text);
            Assert.False(GameScene.SlotDeleteMode.deleteMode);
            Assert.Equal(10000, X("Delete1"));
            session.Run("click Slot1");
            Assert.Equal("NewProfilePanel", Panel());
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void NewProfile_GeneratedNameHandAndColourSaved()
        {
            // No seed is given, so every slot starts empty.
            Session session = BootToSlots();
            session.Run("click Slot0");
            // The name shown is generated for the new profile; the test only requires that it is
            // not blank and that it is the name later saved.
            string name = TextOf("NameText");
            Assert.False(string.IsNullOrWhiteSpace(name));
            session.Run("click LeftHand");
            // The highlight moves to the x position of the hand that was picked.
            Assert.Equal(X("LeftHand"), X("HandHighlight"));
            session.Run("click Colour4");
            Assert.Contains("colour ticked: Colour4", session.Look());
            session.Run("click NewProfileOK");
            Assert.Equal(name, ES2.Load<string>("playerName0"));
            Assert.Equal(4, ES2.Load<int>("playerColour0"));
            // LeftHand is stored as hand 1, and Colour4 as colour 4.
            Assert.Equal(1, ES2.Load<int>("playerHand0"));
            // A new profile is saved with score -1, the value that sends a slot to planet choice,
            // and with the current year.
            Assert.Equal(-1, ES2.Load<int>("playerScoreInLevel0"));
            Assert.Equal(DateTime.Now.Year, ES2.Load<int>("playerYear0"));
            Assert.Equal(name, GameScene.SlotButtons[0].textObject.GetComponent<Text>().text);

            // OK plays the opening cutscene (launch from Earth): the tutorial begins, and pausing is off during it.
            session.Run("wait 0.5");
            string look = session.Look();
            Assert.Contains("panel: pan_Cutscene", look);
            Assert.Contains("cutscene: CS_Opening(Clone) (playing)", look);
            Assert.True(GameScene.Puppeteer.inTutorial);
            Assert.False(GameScene.Pause.CanPause);
            // The app key would pause, but during the opening cutscene it is ignored and no pause
            // appears in the look.
            session.Run("key app");
            Assert.False(GameScene.Pause.IsPaused);
            Assert.DoesNotContain("paused:", session.Look());
            // Twelve seconds is enough for the opening cutscene to end on the planet-choice panel.
            session.Run("wait 12");
            Assert.Same(GameScene.PlanetPanel, GameScene.Puppeteer.CurrentPanel.gameObject);
            // The landing after the warp is an ordinary cutscene: the opening's flags are not carried into it.
            session.Run("click WarpButton");
            session.Run("wait 13");
            Assert.Contains("cutscene: CS_Landing(Clone)", session.Look());
            Assert.True(GameScene.Pause.CanPause);
            Assert.Empty(Debug.Errors);
        }

        // OK stays off screen (x 10000) until a colour is picked, and goes off again when the screen is left.
        [Fact]
        public void OkAppearsOnlyAfterAColour()
        {
            Session session = BootToSlots();
            session.Run("click Slot0");
            Assert.Equal(10000, X("NewProfileOK"));
            // colourValue reads 100 while no colour has been picked, which is when OK stays
            // parked.
            Assert.Equal(100, GameScene.CreateProfileButton.colourValue);
            session.Run("click Colour1");
            // Picking any colour brings OK on screen, at x -427.
            Assert.Equal(-427, X("NewProfileOK"));
            session.Run("click NewProfileBack");
            // Leaving with Back saves no profile for the slot.
            Assert.False(ES2.Exists("playerName0"));
            session.Run("click Slot0");
            // Coming back resets the screen: OK is parked again and no colour is ticked.
            Assert.Equal(10000, X("NewProfileOK"));
            Assert.Contains("colour ticked: none", session.Look());
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void Hub_ShowsTheSlotsSave()
        {
            Session session = BootToSlots(() => SeedProfile(0, "Ada Starrider", level: 1, stars: 9, scoreInLevel: 250, year: 2031, planet: "Veyra"));
            session.Run("click Slot0");
            session.Run("wait 0.5");
            DateTime now = DateTime.Now;
            string look = session.Look();
            Assert.Contains("panel: HubPanel", look);
            // Day and month come from today and the year from the save, so on 5 March the text
            // would read "UI_Earthdate 5UI_Earthdate_AfterNumberUI_MONTH_3 2031".
            Assert.Contains("DateText (0, 330, 0) \"UI_Earthdate " + now.Day + "UI_Earthdate_AfterNumberUI_MONTH_" + now.Month + " 2031\"", look);
            Assert.Contains("NameText (0, 250, 0) \"Ada Starrider\"", look);
            Assert.Contains("RankText (120, 160, 0) \"1\"", look);
            Assert.Contains("StarText (120, 80, 0) \"9\"", look);
            Assert.Contains("PlanetNameText (120, 0, 0) \"Veyra\"", look);
            Assert.Contains("CompletionBar (0, -90, 0) fill 0.67", look);   // 250 of level 1's 375
            // The bar's fill rounds 250 / 375 = 0.667 to 0.67, while the percentage text drops the
            // fraction and shows 66.
            Assert.Contains("CompletionText (0, -90, 0) \"66 %\"", look);
            Assert.Contains("backdrop: capsule", look);

            // Launch: the exit cutscene onto the saved planet plays before the warning.
            session.Run("click HubLaunch");
            session.Run("wait 0.5");
            look = session.Look();
            Assert.Contains("panel: pan_Cutscene", look);
            Assert.Contains("cutscene: CS_Exit(Clone) (playing)", look);
            Assert.Contains("backdrop: surface", look);
            // Half a second and then 3.8 more cover the exit cutscene, after which the warning
            // panel is shown.
            session.Run("wait 3.8");
            Assert.Equal("WarningPanel", Panel());
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void SoundToggle_FlipsKeyAndMixer_AndStaysAfterRestart()
        {
            // One save directory is shared by both boots, so the second boot reads what the first
            // one stored.
            string dir = NewSaveDir();
            Session session = BootToSlots(dir: dir);
            session.Run("click SettingsButton");
            Assert.Contains("Music icon: tick", session.Look());
            session.Run("click MusicToggle");
            // Muting music sets only the MusicVolume key to false; SFX stays true, and the mixer's
            // MusicVolume parameter drops to -80.
            Assert.False(ES2.Load<bool>("MusicVolume"));
            Assert.True(ES2.Load<bool>("SFXVolume"));
            Assert.True(GameScene.SettingsMixer.GetFloat("MusicVolume", out float volume));
            Assert.Equal(-80f, volume);
            Assert.Contains("muted: Music", session.Look());

            session = BootToSlots(dir: dir);                     // the saved mute is applied at boot
            Assert.Contains("muted: Music", session.Look());
            GameScene.SettingsMixer.GetFloat("MusicVolume", out volume);
            Assert.Equal(-80f, volume);
            session.Run("click SettingsButton");
            Assert.Contains("Music icon: cross", session.Look());
            session.Run("click MusicToggle");
            Assert.True(ES2.Load<bool>("MusicVolume"));
            GameScene.SettingsMixer.GetFloat("MusicVolume", out volume);
            // Turning music back on stores true and sets the mixer parameter to 0.
            Assert.Equal(0f, volume);
            Assert.Empty(Debug.Errors);
        }

        // The language steps both ways and wraps; texts are relocalized and a shown tooltip is redrawn.
        [Fact]
        public void Language_StepsAndWraps_RelocalizesAndRefreshesTooltip()
        {
            Session session = BootToSlots();
            // CurrentLanguage is shared static state, so the finally block puts English back even
            // when an assertion fails.
            try
            {
                session.Run("click SettingsButton");
                Assert.Equal("UI_LANG_English", TextOf("Language"));
                // The tooltip needs the pointer to rest on the button for a short time before it
                // appears.
                session.Run("point LanguageNext");
                session.Run("wait 0.2");
                Assert.Contains("tooltip: UI_TOOLTIP_LANGUAGENEXT", session.Look());
                session.Run("click LanguageNext");
                Assert.Equal("French", LocalizationManager.CurrentLanguage);
                Assert.Equal("UI_LANG_French", TextOf("Language"));
                Assert.Contains("tooltip: UI_TOOLTIP_LANGUAGENEXT", session.Look());
                // Two steps back from French pass English and wrap round to Spanish, the last
                // language, and one step forward from Spanish wraps to English.
                session.Run("click LanguagePrevious");
                session.Run("click LanguagePrevious");
                Assert.Equal("Spanish", LocalizationManager.CurrentLanguage);
                Assert.Equal("UI_LANG_Spanish", TextOf("Language"));
                session.Run("click LanguageNext");
                Assert.Equal("English", LocalizationManager.CurrentLanguage);
                Assert.Empty(Debug.Errors);
            }
            finally
            {
                LocalizationManager.CurrentLanguage = "English";
            }
        }
    }
}
