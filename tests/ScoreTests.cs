/*
 * Checks the score screen and what follows a round: banking the round's score into slot 0's save,
 * awarding stars at marks along the level's threshold, buying plant traits with stars, staying on
 * the surface or moving on, levelling up, finishing the last level, and free play's palettes and
 * fruit machine. Start boots a scene with a seeded profile and a saved planet for every earlier
 * level. Round stands in for the board ending a round. Click returns only the output written
 * during one click and the half second after it. The assertions read the printed scene, ES2 keys
 * and GameScene fields.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Score, stars, traits, the route onward, and free play, through the host's game scene.
    [Collection("engine")]
    public class ScoreTests : GameFixture
    {
        // A fresh scene with a profile in slot 0 at that level, score in level and stars, with a planet for every level so far.
        static Session Start(int level, int scoreInLevel, int stars)
        {
            Session s = Boot(() =>
            {
                SeedProfile(level: level, scoreInLevel: scoreInLevel, stars: stars, trigger: 2);
                // One planet is seeded per level already passed, so level 3 gets planets for
                // levels 0, 1 and 2.
                for (int l = 0; l < level; l++) SeedPlanet(0, l);
            });
            // Output written after the boot is collected in a new StringWriter.
            s.Out = new StringWriter();
            return s;
        }

        // As prototypeBoard.EndGame hands a round over: the score screen is filled, then brought in.
        static string Round(Session s, int score, float wait = 4f)
        {
            // The score board is filled before the score panel is brought in, matching the order
            // in which a finished round hands over.
            GameScene.Puppeteer.CurrentPanel.transitionOut();
            GameScene.Score.ScoreBoardFill(score, 60, 2);
            GameScene.ScorePanel.GetComponent<UIpanel>().transitionIn();
            // The default wait of 4 seconds lets the ring finish counting; the first test passes 1
            // to catch the count while it is still running.
            s.Run("wait " + wait);
            return s.Look();
        }

        static GameObject Mod(int index) => GameScene.Mods[index];

        /// <summary>
        /// Swapping in a fresh writer makes the returned text hold only this click's output; s.Out
        /// is left pointing at that writer afterwards.
        /// </summary>
        static string Click(Session s, string name)
        {
            var sw = new StringWriter();
            s.Out = sw;
            s.Run("click " + name);
            s.Run("wait 0.5");
            return sw.ToString();
        }

        [Fact]
        public void RoundBanksScoreAwardsStarsKeepsHighScore_BuysTrait_StaysOnSurface()
        {
            // Level 3, with 100 already banked and 9 stars.
            Session s = Start(3, 100, 9);
            GameScene.Plant.flowerColourObject = Mod(GameScene.FlowerColourMods[1]);   // on sale for 8 stars
            string look = Round(s, 350, 1f);
            Assert.Contains("Ring (0, 40, 0) fill 0.16", look);                         // the ring starts at what was banked (100 of 625)
            Assert.Contains("Gameplay_GUI_Results_Counter", look);
            s.Run("wait 3");
            look = s.Look();
            Assert.Contains("panel: ScorePanel", look);
            Assert.Contains("Title (0, 340, 0) \"UI_SCORE_NEWHIGH\"", look);
            Assert.Contains("Score (0, 280, 0) \"350\"", look);
            // The fill runs from 100 / 625 to (100 + 350) / 625 = 0.72.
            Assert.Matches(@"Ring \(0, 40, 0\) fill 0\.7[23]\b", look);                   // filled to 0.72 (the last frame may overshoot)
            Assert.Contains("Completion (0, 40, 0) \"72%\"", look);
            Assert.Contains("stars: 2 earned, 0 ahead", look);                          // marks at 208 and 417 both crossed
            // 9 stars held plus 2 earned gives 11.
            Assert.Contains("Stars (40, 0, 0) \"11\"", look);
            // Only the part of the look after "audio:" is searched, to show that the counting
            // sound has stopped by now.
            Assert.DoesNotContain("Gameplay_GUI_Results_Counter", look.Substring(look.IndexOf("audio:", StringComparison.Ordinal)));
            // 100 banked plus 350 from the round is 450, still within level 3; 350 becomes the
            // high score, hence the NEWHIGH title.
            Assert.Equal(450, ES2.Load<int>("playerScoreInLevel0"));
            Assert.Equal(3, ES2.Load<int>("playerLevel0"));
            Assert.Equal(350, ES2.Load<int>("highScore"));

            Click(s, "3");                                                              // the flower colour trait
            // Buying the 8-star trait takes 11 stars down to 3.
            Assert.Equal(3, ES2.Load<int>("playerStars0"));
            Assert.True(ES2.Exists("mod" + GameScene.FlowerColourMods[1] + "unlocked"));
            look = s.Look();
            Assert.Contains("Stars (40, 0, 0) \"3\"", look);
            // A bought trait's button stays on screen but can no longer be pressed.
            Assert.Contains("    3 (130, 0, 0) (not interactable)", look);
            Assert.Contains("star bar: scoreScreenStarBarGrow", look);

            Click(s, "RemainButton");
            look = s.Look();
            Assert.Contains("panel: SurfaceRemainPanel", look);
            Assert.True(GameScene.Puppeteer.intendsToStayOnSurface);
            // Choosing to remain leaves no Star(Clone) objects anywhere in the engine.
            Assert.DoesNotContain(EngineLoop.AllObjects, g => g.name == "Star(Clone)");
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void LevelUp_OnlyPastTheThreshold_ThenPlanetComplete()
        {
            Session s = Start(0, 200, 0);                                                // level 0: threshold 250
            string look = Round(s, 50);
            Assert.Equal(0, ES2.Load<int>("playerLevel0"));
            // 200 + 50 = 250 only equals the threshold, so the level does not rise and the slot
            // can still stay on the surface.
            Assert.Equal(250, ES2.Load<int>("playerScoreInLevel0"));
            Assert.Contains("Completion (0, 40, 0) \"100%\"", look);
            Assert.Contains("RemainButton", look);

            look = Round(s, 1);                                                         // 251 > 250
            Assert.Equal(1, ES2.Load<int>("playerLevel0"));
            // On level-up the banked score is reset to -1, the value meaning no planet chosen yet;
            // highScore stays 50 because 1 is lower.
            Assert.Equal(-1, ES2.Load<int>("playerScoreInLevel0"));
            Assert.Equal(50, ES2.Load<int>("highScore"));
            Assert.Contains("Title (0, 340, 0) \"UI_SCORE\"", look);
            // Starting from 250, both star marks were already behind, so this round earns none.
            Assert.Contains("stars: 0 earned, 0 ahead, 2 passed before", look);
            Assert.DoesNotContain("RemainButton", look);

            Click(s, "ContinueButton");
            look = s.Look();
            Assert.Contains("panel: PlanetCompletePanel", look);
            Assert.Contains("Label (0, 0, 0) \"UI_LAUNCH_", look);
            Assert.Matches("constellations: [1-9][0-9]* stars", look);
            Assert.False(GameScene.Puppeteer.intendsToStayOnSurface);

            // Launch: the take-off cutscene waits in the capsule for its control, then runs; the ship in space, then planet choice.
            Click(s, "ContinueButton");
            look = s.Look();
            Assert.Contains("panel: pan_Cutscene", look);
            Assert.Contains("cutscene: CS_TakeOff(Clone) (waiting for a control)", look);
            // The cutscene's first available interaction indexes CapsuleControls, which gives the
            // name of the capsule control to point at.
            s.Run("point " + GameScene.CapsuleControls[GameScene.Cutscenes.cutsceneObject.GetComponent<cutsceneScript>().interactionsAvailable[0]]);
            s.Run("wait 0.3");
            Click(s, "Interaction");
            // Polls once a second, for at most 30 seconds, until the space cutscene shows up, so
            // the test does not depend on the take-off's exact length.
            for (int i = 0; i < 30 && !s.Look().Contains("CS_SpaceEstablish"); i++) s.Run("wait 1");
            s.Run("wait 3");                                                             // the ship in space
            Assert.Contains("cutscene: CS_SpaceEstablish(Clone) (playing)", look = s.Look());
            Assert.Contains("Ship in view", look);
            // Polls in the same way until planet choice is the current panel.
            for (int i = 0; i < 30 && GameScene.Puppeteer.CurrentPanel.gameObject != GameScene.PlanetPanel; i++) s.Run("wait 1");
            Assert.Contains("panel: PlanetPanel", s.Look());
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void LastLevel_PlaysTheClosingCutsceneThenCredits()
        {
            Session s = Start(24, 3000, 0);                                              // the last threshold entry: 3250
            Round(s, 400);
            // 3000 + 400 = 3400 passes the last threshold, so the game is flagged to end instead
            // of levelling up, and the saved level stays 24.
            Assert.True(GameScene.Score.shouldEndGame);
            Assert.False(GameScene.Score.shouldLevelUp);
            Assert.Equal(24, ES2.Load<int>("playerLevel0"));

            Click(s, "ContinueButton");
            // Continue is set to play the closing cutscene and to open the credits panel once it
            // ends.
            var cut = GameScene.Score.continueButton.GetComponent<triggerCutscene>();
            Assert.Equal("closingCutscene", cut.cutsceneType);
            Assert.Same(GameScene.CreditsPanel, cut.afterCutscenePanel);
            Assert.Same(GameScene.CutscenePanel, GameScene.Puppeteer.CurrentPanel.gameObject);
            // Waits up to two minutes, one second at a time, for the credits.
            for (int i = 0; i < 120 && GameScene.Puppeteer.CurrentPanel.gameObject != GameScene.CreditsPanel; i++) s.Run("wait 1");
            Assert.Contains("panel: CreditsPanel", s.Look());
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void TooFewStars_FlashesRedAndBuysNothing_ThenContinueLeavesForTheHub()
        {
            Session s = Start(3, 100, 9);
            GameScene.Plant.leafShapeObject = Mod(GameScene.LeafShapeMods[2]);          // 11 stars
            // 100 + 10 = 110 stays below the first mark at 208, so the 9 stars are all there is to
            // spend.
            Round(s, 10);                                                                // no mark crossed
            Click(s, "2");
            string look = s.Look();
            Assert.Contains("star bar: scoreScreenStarBarFlashRed", look);
            Assert.Contains("Stars (40, 0, 0) \"9\"", look);
            Assert.Equal(9, ES2.Load<int>("playerStars0"));
            Assert.False(ES2.Exists("mod" + GameScene.LeafShapeMods[2] + "unlocked"));
            // A failed purchase leaves the trait button pressable.
            Assert.True(GameScene.Score.plantTraits[2].GetComponent<Button>().interactable);

            Click(s, "ContinueButton");                                                 // no level-up: the "enter" cutscene, then the hub
            Assert.Equal("enter", GameScene.Score.continueButton.GetComponent<triggerCutscene>().cutsceneType);
            Assert.Same(GameScene.CutscenePanel, GameScene.Puppeteer.CurrentPanel.gameObject);
            for (int i = 0; i < 60 && GameScene.Puppeteer.CurrentPanel.gameObject != GameScene.HubPanel; i++) s.Run("wait 1");
            // The hub reached after the cutscene still shows 9 stars.
            Assert.Contains("StarText (120, 80, 0) \"9\"", s.Look());
            Assert.False(GameScene.Puppeteer.intendsToStayOnSurface);
        }

        [Fact]
        public void FreePlay_PalettesSaveChoices_StageAndTriggerReachBoardAndPlant_FruitMachineStops()
        {
            Session s = Start(3, 100, 20);
            // Five seconds of waiting come before the first click on Slot0.
            s.Run("wait 5");
            Click(s, "Slot0");
            Click(s, "FreePlayButton");
            Assert.False(GameScene.FreePlay.leafColourButtons[1].GetComponent<Button>().interactable);
            Click(s, "BuyButton");                                                       // leaf colour 1 for 14 stars
            // Buying the 14-star leaf colour leaves 20 - 14 = 6 stars.
            Assert.Equal(6, ES2.Load<int>("playerStars0"));
            Assert.True(ES2.Load<bool>("mod" + GameScene.LeafColourMods[1] + "unlocked"));
            string look = s.Look();
            Assert.Contains("Cost (0, 0, 0) \"6\"", look);
            Assert.True(GameScene.FreePlay.leafColourButtons[1].GetComponent<Button>().interactable);
            Assert.Contains("panel: FreePlayPanel", look);
            Assert.Contains("HighScore (420, 370, 0) \"0\"", look);
            // Buttons named 0..3 per palette; in order: triggers 0-9, stages 1-5, then stem, leaf colour, leaf shape, flower colour, flower shape.
            Assert.Contains("1 (120, -145, 0)\n", look.Substring(look.IndexOf("LeafColourPalette", StringComparison.Ordinal)).Replace("\r", ""));
            // "name#k" picks the k-th active object with that name; in the palette order given
            // above, "1#3" is button 1 of the fourth palette, leaf colour.
            Click(s, "1#3");
            Assert.Equal(GameScene.LeafColourMods[1], ES2.Load<int>("lastUsedLeafColour"));
            Click(s, "2#0");                                                            // trigger 2
            Click(s, "3#1");                                                            // stage 3
            look = s.Look();
            // Only the part of the look after "Triggers" is searched, where the selector shows the
            // picked trigger.
            Assert.Contains("Selector (205, -145, 0)", look.Substring(look.IndexOf("Triggers", StringComparison.Ordinal)));

            Click(s, "SpinButton");
            Assert.Contains("fruit machine: spinning", s.Look());
            Click(s, "StopButton");
            look = s.Look();
            Assert.Matches("fruit machine: stopped on (UI_TITLE_TRIGGERNONE|UI_TRIGGER_TITLE_[12])\n", look.Replace("\r", ""));   // level 3: triggers 0-2
            // Once stopped, the stop button is parked at x 10000.
            Assert.Contains("StopButton (10000, -250, 0)", look);

            Click(s, "PlayButton");
            look = s.Look();
            Assert.Contains("panel: WarningPanel", look);
            Assert.Contains("\"UI_TRIGGER_TITLE_2\"", look);
            Assert.Same(Mod(GameScene.LeafColourMods[1]), GameScene.Plant.leafColourObject);
            Click(s, "PlayButton");
            // 2.5 seconds carry the game from the warning into the round on the board.
            s.Run("wait 2.5");
            var board = GameScene.GameplayPanel.GetComponent<prototypeBoard>();
            Assert.True(board.isFreePlay);
            // The trigger and stage picked on the palettes reach the board.
            Assert.Equal(2, board.triggerType);
            Assert.Equal(3, board.stage);
            Assert.Empty(Debug.Errors);
        }

        [Fact]
        public void LockedMod_IsGreyedAndCannotBePressed()
        {
            Session s = Start(3, 100, 9);
            s.Run("wait 5");
            Click(s, "Slot0");
            Click(s, "FreePlayButton");
            GameObject locked = GameScene.FreePlay.leafColourButtons[1];
            Assert.False(locked.GetComponent<Button>().interactable);
            // A locked mod shows the unknown sprite, drawn in white.
            Assert.Same(GameScene.UnknownSprite, locked.GetComponent<Image>().sprite);
            Assert.Equal(Color.white, locked.GetComponent<Image>().color);
            // The text Click returns holds the session's refusal to press the greyed button.
            Assert.Contains("is not an active, interactable button", Click(s, "1#3"));
            // The refused press leaves the first leaf colour as both the saved last-used colour
            // and free play's current one.
            Assert.Equal(GameScene.LeafColourMods[0], ES2.Load<int>("lastUsedLeafColour"));
            Assert.Same(Mod(GameScene.LeafColourMods[0]), GameScene.FreePlay.leafColour);
            Click(s, "BuyButton");                                                       // 9 stars, the mod costs 14: nothing bought
            Assert.Equal(9, ES2.Load<int>("playerStars0"));
            Assert.False(ES2.Exists("mod" + GameScene.LeafColourMods[1] + "unlocked"));
            Assert.False(locked.GetComponent<Button>().interactable);
        }
    }
}
