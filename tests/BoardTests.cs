using System;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The board (into a board, playing it, tutorial, plant, pause) through the host's scene on a
    // seeded profile, and the rules the board rests on.
    [Collection("engine")]
    public class BoardTests : GameFixture
    {
        static prototypeBoard B => GameScene.Board;
        static ballScript Ball => B.ball.GetComponent<ballScript>();

        // Boots on a profile in slot 0 at that level and score with its planet saved, picks the slot, launches from the hub
        // (through the exit cutscene) to the trigger warning.
        static Session Warning(int trigger, int level = 1, int scoreInLevel = 40)
        {
            Session s = BootToSlots(() => SeedProfile(level: level, scoreInLevel: scoreInLevel, stars: 5, trigger: trigger, ringType: 1, rockType: 0, moons: 1), 3);
            s.Run("click Slot0");
            s.Run("wait 1");
            LaunchFromHub(s);
            s.Run("wait 1");
            return s;
        }

        // ... then plays: the board is built, flies in for 2 s and takes input.
        static Session Board(int trigger, int level = 1, int scoreInLevel = 40)
        {
            Session s = Warning(trigger, level, scoreInLevel);
            s.Run("click PlayButton");
            s.Run("wait 2.2");
            return s;
        }

        // Grid points are made row by row from the bottom left, 100 apart, centred: index of the point at (x, y).
        static string Point(float x, float y) => "gridPoint(Clone)#" + (Mathf.RoundToInt((y + 200) / 100) * 5 + Mathf.RoundToInt((x + 200) / 100));

        static int Count(string name) => EngineLoop.AllObjects.Count(g => g != null && g.activeInHierarchy && g.name == name);

        static void Put(Vector3 position, Vector3 force)
        {
            Ball.transform.localPosition = position;
            Ball.force = force;
        }

        // Frames until the condition holds (at most the given seconds).
        static void Until(Session s, Func<bool> done, float seconds)
        {
            for (int i = 0; i < seconds * 60 && !done(); i++) s.Frame();
            Assert.True(done());
        }

        static bool Interactable(int index) => Session.Find("gridPoint(Clone)#" + index).GetComponent<Button>().interactable;

        // The warning names the slot's trigger with its score bonus; play builds a 5 x 5 board, spawns the ball, its
        // target and the trigger tiles, and opens the board after it has flown in.
        [Fact]
        public void Warning_ShowsSlotTrigger_ThenPlayBuildsBoardAndSpawnsBallAndTarget()
        {
            Session s = Warning(3);
            string look = s.Look();
            Assert.Contains("panel: WarningPanel", look);
            Assert.Contains("Title (0, 300, 0) \"UI_TITLE_TRIGGERWARNING\"", look);
            Assert.Contains("TriggerName (80, 80, 0) \"UI_TRIGGER_TITLE_3\"", look);
            Assert.Contains("Description (80, -20, 0) \"UI_TRIGGER_DESC_3\"", look);
            Assert.Contains("Bonus (-320, -100, 0) \"+50%\"", look);
            Assert.Equal("SpeedTileIcon", GameScene.Warning.triggerIcon.GetComponent<Image>().sprite.name);

            s.Run("click PlayButton");
            s.Run("wait 1");
            Assert.False(Interactable(0));
            s.Run("wait 1.2");
            look = s.Look();
            Assert.Contains("panel: GameplayPanel", look);
            Assert.Equal(25, Count("gridPoint(Clone)"));
            Assert.Contains("gridPoint(Clone) (-200, -200, 0)", look);
            Assert.Contains("gridPoint(Clone) (200, 200, 0)", look);
            Assert.Equal(1, Count("ball(Clone)"));
            Assert.Equal(1, Count("ballTarget(Clone)"));
            Assert.InRange(Count("SpeedTile(Clone)"), 2, 3);
            Assert.Equal(3, B.triggerType);
            Assert.True(Interactable(0) && Interactable(24));
            Assert.Contains("hand HUD score: ", look);
            Assert.Contains("Stage (460, 330, 0) \"1\"", look);
            Assert.Empty(Debug.Errors);
        }

        // No trigger: only the title and intro change, the details are hidden and the board has no tiles.
        [Fact]
        public void NoTrigger_WarningSaysNone_AndBoardHasNoTiles()
        {
            Session s = Warning(0);
            string look = s.Look();
            Assert.Contains("Title (0, 300, 0) \"UI_TITLE_TRIGGERNONE\"", look);
            Assert.Contains("Intro (0, 220, 0) \"UI_TRIGGERNONE\"", look);
            Assert.DoesNotContain("TriggerName", look);
            Assert.DoesNotContain("Bonus", look);
            Assert.DoesNotContain("TriggerIcon", look);
            s.Run("click PlayButton");
            s.Run("wait 2.2");
            Assert.Equal(0, B.triggerBoxes.length);
            Assert.Equal(1, Count("ball(Clone)"));
        }

        // A drag across the ball's path draws a reflector; the ball bounces off it (knocking it away, with points,
        // sound and a growth spurt), the timer drains, and the round ends when the ball leaves the board.
        [Fact]
        public void DragDrawsReflector_BallBounces_RoundEndsOffBoard()
        {
            Session s = Board(0);
            Vector3 p = Ball.transform.localPosition, f = Ball.force;
            // A rising diagonal two cells ahead of the ball, across its row or column.
            float mx = f.x != 0 ? Mathf.Sign(f.x) * 50 : p.x, my = f.y != 0 ? Mathf.Sign(f.y) * 50 : p.y;
            s.Run("drag " + Point(mx - 50, my - 50) + " " + Point(mx + 50, my + 50));
            string look = s.Look();
            Assert.Contains(string.Format("reflector(Clone) ({0}, {1}, 0)", mx, my), look);
            Assert.Contains("Gameplay_GUI_Draw_End", look);
            int score = B.score;
            float time = B.timeLeft;

            Until(s, () => B.reflectorLines.length == 0, 3);
            // "/" turns rightward motion up and leftward down (and upward motion right, downward left).
            Vector3 turned = f.x != 0 ? new Vector3(0, f.x, 0) : new Vector3(f.y, 0, 0);
            Assert.Equal(turned, Ball.force);
            s.Frame();
            look = s.Look();
            Assert.Contains("scorePop(Clone) (", look);
            Assert.Contains("\"+ 12\"", look);                                                // 10 x 1.2 (stage 1)
            Assert.Contains("Gameplay_GUI_Bounce", look);
            Assert.True(B.score >= score + 12);
            Assert.True(B.timeLeft < time);
            Assert.True(GameScene.Plant.growthSpurtLeft > 0);

            Until(s, () => !B.inGameplay, 8);
            Assert.Equal(0, Count("ball(Clone)"));
            s.Run("wait 3.1");
            look = s.Look();
            Assert.Contains("panel: " + GameScene.ScorePanel.name, look);
            Assert.Equal(0, Count("gridPoint(Clone)"));
            Assert.Empty(Debug.Errors);
        }

        // A drag that ends within half a cell of where it started, or on a segment that already has a reflector (in
        // either direction), places nothing.
        [Fact]
        public void Reflector_RefusedWhenTooShortOrSegmentTaken()
        {
            Session s = Board(0);
            Put(new Vector3(1000, 1000, 0), Vector3.zero);
            s.Run("drag " + Point(0, 0) + " " + Point(0, 0));
            Assert.Equal(0, B.reflectorLines.length);
            Assert.Equal(1f, Time.timeScale);
            s.Run("drag " + Point(-100, -100) + " " + Point(0, 0));
            s.Run("drag " + Point(0, 0) + " " + Point(-100, -100));
            Assert.Equal(1, B.reflectorLines.length);
            s.Frame();
            Assert.Equal(1, Count("reflector(Clone)"));
        }

        // A vertical wall sends the ball back along x, a horizontal one along y, a diagonal turns it by 90 degrees.
        [Fact]
        public void Bounce_DirectionFollowsTheWall()
        {
            Session s = Board(0);
            Put(new Vector3(1000, 1000, 0), Vector3.zero);
            s.Run("drag " + Point(0, -200) + " " + Point(0, -100));       // vertical, middle (0, -150)
            s.Run("drag " + Point(-200, 100) + " " + Point(-100, 100));   // horizontal, middle (-150, 100)
            s.Run("drag " + Point(100, 100) + " " + Point(200, 200));     // rising diagonal, middle (150, 150)
            s.Run("drag " + Point(100, 0) + " " + Point(200, -100));      // falling diagonal, middle (150, -50)
            Assert.Equal(4, B.reflectorLines.length);
            var cases = new[]
            {
                (new Vector3(-90, -150, 0), new Vector3(100, 0, 0), new Vector3(-100, 0, 0)),
                (new Vector3(-150, 10, 0), new Vector3(0, 100, 0), new Vector3(0, -100, 0)),
                (new Vector3(60, 150, 0), new Vector3(100, 0, 0), new Vector3(0, 100, 0)),
                (new Vector3(150, 40, 0), new Vector3(0, -100, 0), new Vector3(100, 0, 0)),
            };
            foreach (var (from, force, after) in cases)
            {
                int left = B.reflectorLines.length;
                Put(from, force);
                Until(s, () => B.reflectorLines.length == left - 1, 1);
                Assert.Equal(after, Ball.force);
                Put(new Vector3(1000, 1000, 0), Vector3.zero);
            }
        }

        // Each trigger tile acts when the ball enters its cell; the score bonus of the trigger type multiplies points.
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        [InlineData(7)]
        [InlineData(8)]
        [InlineData(9)]
        public void TriggerTile_ActsWhenTheBallEnters(int type)
        {
            Session s = Board(type);
            GameObject[] tiles = B.triggerBoxes.Cast<GameObject>().ToArray();
            Assert.NotEmpty(tiles);
            Vector3 target = B.ballTarget.transform.localPosition;
            Vector3 spawn = (Vector3)B.potentialSpawns[B.ballSpawn];
            B.timeLeft = 5f;
            Enter(s, tiles[0]);
            string look = s.Look();
            switch (type)
            {
                case 1: Assert.InRange(B.timeLeft, 6.3f, 6.5f); break;                       // +10% of the 15 s cap
                case 2: Assert.Contains("\"+ 30\"", look); break;                            // 25 x 1.2 (stage 1)
                case 3:
                    Assert.Equal(1.25f, Ball.tempSpeedBoost);
                    Assert.Equal(1f, Ball.ballSurround.GetComponent<Image>().color.a);
                    Assert.Contains("Gameplay_GUI_SpeedUp", look);
                    break;
                case 4: Assert.Equal(0.875f, Ball.tempSpeedBoost); Assert.Contains("Gameplay_GUI_SlowDown", look); break;
                case 5:
                    Assert.Equal(new Vector3(-100, 0, 0), Ball.force);
                    Assert.Contains("\"+ 18\"", look);                                       // 10 x 1.2 x 1.5
                    // Kept off the outer ring of cells and off the ball's row and column.
                    foreach (GameObject tile in tiles)
                    {
                        Vector3 t = tile.transform.localPosition;
                        Assert.True(Mathf.Abs(t.x) == 50 && Mathf.Abs(t.y) == 50 && t.x != spawn.x && t.y != spawn.y);
                    }
                    break;
                case 6:
                    Assert.NotEqual(target, B.ballTarget.transform.localPosition);
                    Assert.Contains(B.ballTarget.transform.localPosition, B.potentialSpawns.Cast<Vector3>());
                    Assert.Contains("Gameplay_GUI_ChangeTarget", look);
                    break;
                case 7:
                    float before = Ball.transform.localPosition.x;
                    s.Run("wait 0.5");
                    Assert.True(Ball.transform.localPosition.x - before < 10);                // normally 100 in 0.5 s
                    break;
                case 8:
                    Assert.Contains("\"+ 18\"", look);                                       // 10 x 1.2 x 1.5 per tile
                    for (int i = 1; i < tiles.Length; i++) Enter(s, tiles[i]);
                    Assert.Contains("\"+ 180\"", s.Look());                                  // the set: 100 x 1.2 x 1.5
                    Assert.Equal(1, Count("pointsBurst(Clone)"));
                    Assert.All(tiles, t => Assert.True(t.GetComponent<targetPoint>().isRemoving));
                    break;
                case 9: Assert.Equal(new Vector3(-100, 0, 0), Ball.force); Assert.Contains("\"+ 30\"", look); break; // x 2.5
            }
        }

        // Into the tile's cell from its left side, moving right.
        static void Enter(Session s, GameObject tile)
        {
            Put(tile.transform.localPosition - new Vector3(45, 0, 0), new Vector3(100, 0, 0));
            s.Frame();
            s.Frame();
        }

        // After a freeze the ball is back at its own speed, also from stage 10
        // where the ramp time is zero or less.
        [Theory]
        [InlineData(1)]
        [InlineData(10)]
        public void Freeze_BallResumesAtItsSpeed(int stage)
        {
            Session s = Board(7);
            B.stage = stage;
            Ball.speed = 0.1f;                                  // 10 units a second: it stays on the board meanwhile
            Enter(s, (GameObject)B.triggerBoxes[0]);
            s.Run("wait 0.3");
            float x = Ball.transform.localPosition.x;
            s.Frame();
            Assert.True(Ball.transform.localPosition.x - x < 0.8f * 10f / 60f);
            s.Run("wait 3.5");
            x = Ball.transform.localPosition.x;
            s.Frame();
            Assert.Equal(10f / 60f, Ball.transform.localPosition.x - x, 4);
            Assert.InRange(Ball.transform.localPosition.x, -250f, 250f);
        }

        // The ball reaching its target scores the goal, splashes, adds half the time cap, advances the stage bar and
        // spawns a new ball and target.
        [Fact]
        public void Goal_ScoresAddsTimeAndRespawns()
        {
            Session s = Board(0);
            GameObject oldBall = B.ball, oldTarget = B.ballTarget;
            Vector3 t = oldTarget.transform.localPosition;
            Vector3 dir = Mathf.Abs(t.x) == 250 ? new Vector3(Mathf.Sign(t.x), 0, 0) : new Vector3(0, Mathf.Sign(t.y), 0);
            B.timeLeft = 3f;
            Put(t - dir * 30, dir * 100);
            Until(s, () => B.ball != oldBall, 1);
            string look = s.Look();
            Assert.Contains("\"+ 60\"", look);                                               // 50 x 1.2
            Assert.Contains("Gameplay_GUI_RoundComplete", look);
            Assert.Equal(t, GameScene.Board.targetSplash.transform.localPosition);
            Assert.InRange(B.timeLeft, 10.2f, 10.5f);                                         // 3 + half the 15 s cap
            Assert.Equal(0.5f, B.stageProgress);
            Assert.Contains("StageBar (420, 295, 0) fill 0.5", look);
            Assert.NotEqual(oldTarget, B.ballTarget);
            Assert.Equal(1, Count("ball(Clone)"));
            Assert.Equal(1, Count("ballTarget(Clone)"));
        }

        // Every stage multiplies the ball's speed and divides the time cap by the stage multiplier (1.2); points grow
        // with 1.2 to the stage and the trigger's bonus, truncated.
        [Fact]
        public void StageAndScoreMultipliers()
        {
            Session s = Board(6);
            Assert.Equal(1, B.stage);
            B.updateStage(B.stageProgressPlus);
            B.updateStage(B.stageProgressPlus);
            Assert.Equal(1, B.stage);
            B.updateStage(B.stageProgressPlus);
            Assert.Equal(2, B.stage);
            Assert.Equal(0f, B.stageProgress);
            Assert.Equal(2.4f, B.ballPrefab.GetComponent<ballScript>().speed, 4);
            Assert.Equal(12.5f, B.currentTimeCap, 4);
            Assert.Contains("Stage (460, 330, 0) \"2\"", s.Look());
            int before = B.score;
            B.UpdateScore(10, Vector3.zero);                    // 10 x 1.44 x 2 = 28.8
            Assert.Equal(before + 28, B.score);
            Assert.Equal("" + B.score, GameScene.ScoreText.text);
        }

        // The timer pulses below 30% and the round ends when it runs out.
        [Fact]
        public void Timer_PanicsLow_AndRoundEndsWhenItRunsOut()
        {
            Session s = Board(0);
            Put(new Vector3(1000, 1000, 0), Vector3.zero);
            B.timeLeft = 4f;
            s.Frame();
            Assert.True(B.timerPulse.GetComponent<Animator>().GetBool("panicMode"));
            Assert.Contains("TimeBarFill (0, 330, 0) fill 0.27", s.Look());
            B.timeLeft = 0.05f;
            s.Run("wait 0.1");
            Assert.False(B.inGameplay);
            Assert.DoesNotContain("hand HUD score", s.Look());
            s.Run("wait 3.1");
            Assert.Contains("panel: " + GameScene.ScorePanel.name, s.Look());
        }

        // A new profile's first board runs the guided steps: text, slowed time, only the guided points, the guide
        // line; each step's goal moves on to the next.
        [Fact]
        public void Tutorial_GuidesTheFirstSteps()
        {
            Session s = Board(0, level: 0, scoreInLevel: 0);
            string look = s.Look();
            Assert.Contains("TutorialText (0, -340, 0) \"UI_TUTE_00\"", look);
            Assert.Contains("time scale: 0.1", look);
            Assert.Contains("tutorialGuide(Clone) (150, 150, 0)", look);
            Assert.DoesNotContain("hand HUD score", look);
            Assert.True(Interactable(19) && Interactable(23));
            Assert.False(Interactable(0));
            s.Run("drag gridPoint(Clone)#0 gridPoint(Clone)#6");         // not a guided point: nothing happens
            Assert.Equal(0, B.reflectorLines.length);

            s.Run("drag gridPoint(Clone)#19 gridPoint(Clone)#23");
            look = s.Look();
            Assert.Contains("reflector(Clone) (150, 150, 0)", look);
            Assert.DoesNotContain("time scale", look);
            Assert.DoesNotContain("tutorialGuide", look);
            Until(s, () => B.tutorialStage == 2, 6);
            look = s.Look();
            Assert.Contains("TutorialText (0, -340, 0) \"UI_TUTE_01\"", look);
            Assert.Contains("tutorialGuide(Clone) (-150, -150, 0)", look);
            Assert.Contains("tutorialGuide(Clone) (150, -150, 0)", look);
            Assert.Contains("time scale: 0.1", look);
            Assert.True(Interactable(1) && Interactable(5) && Interactable(3) && Interactable(9));
            Assert.False(Interactable(19));

            s.Run("drag gridPoint(Clone)#1 gridPoint(Clone)#5");
            s.Run("drag gridPoint(Clone)#3 gridPoint(Clone)#9");
            Until(s, () => B.tutorialStage == 3, 8);
            Assert.Contains("TutorialText (0, -340, 0) \"UI_TUTE_02\"", s.Look());
            Assert.True(Interactable(0) && Interactable(24));
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Debug.Errors);
        }

        // A step whose ball leaves the board is replayed with the fail text, its guide and its ball again.
        [Fact]
        public void Tutorial_FailedStepIsReplayed()
        {
            Session s = Board(0, level: 0, scoreInLevel: 0);
            GameObject oldBall = B.ball;
            Put(new Vector3(299.9f, 150, 0), new Vector3(100, 0, 0));
            Until(s, () => B.ball != oldBall, 1);
            s.Frame();
            string look = s.Look();
            Assert.Equal(1, B.tutorialStage);
            Assert.Contains("TutorialText (0, -340, 0) \"UI_TUTE_FAIL\"", look);
            Assert.Contains("tutorialGuide(Clone) (150, 150, 0)", look);
            Assert.Equal(new Vector3(-250, 150, 0), (Vector3)B.potentialSpawns[B.ballSpawn]);
            Assert.True(B.ball.transform.localPosition.x < -240);
            Assert.Contains("ballTarget(Clone) (150, -250, 0)", look);
            Assert.Contains("time scale: 0.1", look);
            Assert.DoesNotContain("scorePop", look);                                        // no goal points for it
            Assert.True(B.inGameplay);
        }

        // The plant grows after bounces and goals, first leaves then flowers, with outer plants around it; KillPlant
        // clears it and starts a new stem.
        [Fact]
        public void PlantGrowsLeavesAndFlowers_KillPlantClearsIt()
        {
            Session s = Board(0);
            plantScript plant = GameScene.Plant;
            float height = plant.transform.position.y;
            Vector3 t = B.ballTarget.transform.localPosition;
            Vector3 dir = Mathf.Abs(t.x) == 250 ? new Vector3(Mathf.Sign(t.x), 0, 0) : new Vector3(0, Mathf.Sign(t.y), 0);
            Put(t - dir * 30, dir * 100);                        // a goal: a growth spurt of 0.25 s
            s.Run("wait 0.5");
            Assert.True(plant.transform.position.y > height);
            Assert.Contains("Gameplay_AirRelease", s.Look());

            plant.GrowthSpurt(9f);                               // as after many bounces and goals
            s.Run("wait 9.5");
            string line = s.Look().Split('\n').First(l => l.StartsWith("plant: "));
            int leaves = int.Parse(line.Split(", ")[1].Split(' ')[0]);
            int flowers = int.Parse(line.Split(", ")[2].Split(' ')[0]);
            int outer = int.Parse(line.Split(", ")[3].Split(' ')[0]);
            Assert.True(leaves > 0 && flowers > 0 && outer > 0, line);
            Assert.True(plant.transform.position.y > height + 0.5f, line);

            plant.KillPlant(false, true);
            s.Frame();
            Assert.DoesNotContain("plant: ", s.Look());
            Assert.Equal(0, plant.leaves.length);
            Assert.Equal(0, plant.cheapPlants.length);
            Assert.Equal(0, EngineLoop.AllObjects.Count(g => g != null && (g.GetComponent<leafScript>() != null || g.GetComponent<flowerScript>() != null) && g.name.EndsWith("(Clone)")));
            Assert.Equal(new Vector3(0, 0, 3), plant.transform.position);
            Assert.Empty(Debug.Errors);
        }

        // The App button pauses (time almost stopped, the board dimmed, the timer held, the museum button only when
        // allowed) and resumes; no pause while drawing; the museum button ends the board and returns to the museum.
        [Fact]
        public void AppButtonPausesAndResumes_MuseumButtonReturns()
        {
            Session s = Warning(0);                              // before any board has been played
            s.Run("key app");
            s.Run("click MuseumButton");
            s.Run("wait 0.5");
            Assert.Contains("panel: SaveSlotPanel", s.Look());
            Assert.Empty(Debug.Errors);

            s = Board(0);
            Put(new Vector3(1000, 1000, 0), Vector3.zero);
            GameScene.Pause.CanReturnMuseum = false;             // as in the opening cutscene's tutorial
            s.Run("key app");
            string look = s.Look().Replace("\r", "");
            Assert.Contains("panel: GameplayPanel (alpha 0.25)", look);
            Assert.Contains("time scale: 0.001", look);
            Assert.Contains("paused:\n  PauseCapsule", look);
            Assert.Contains("ResumeButton", look);
            Assert.DoesNotContain("MuseumButton", look);
            float time = B.timeLeft;
            s.Run("wait 1");
            Assert.Equal(time, B.timeLeft);
            s.Run("key app");
            look = s.Look().Replace("\r", "");
            Assert.DoesNotContain("paused:", look);
            Assert.DoesNotContain("time scale", look);
            Assert.Contains("panel: GameplayPanel\n", look);

            GameObject point = Session.Find("gridPoint(Clone)#12");
            EventTrigger.HostSend(point, EventTriggerType.PointerDown, null);
            EventTrigger.HostSend(point, EventTriggerType.Drag, null);
            s.Run("key app");
            Assert.False(GameScene.Pause.IsPaused);
            EventTrigger.HostSend(point, EventTriggerType.PointerUp, null);
            s.Frame();

            GameScene.Pause.CanReturnMuseum = true;
            s.Run("key app");
            Assert.Contains("MuseumButton", s.Look());
            s.Run("click ResumeButton");
            Assert.False(GameScene.Pause.IsPaused);
            Assert.Equal(1f, Time.timeScale);
            s.Run("key app");
            s.Run("click MuseumButton");
            s.Run("wait 0.5");
            look = s.Look();
            Assert.Contains("panel: SaveSlotPanel", look);
            Assert.Contains("backdrop: museum", look);
            Assert.DoesNotContain("paused:", look);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(B.inGameplay);
            Assert.Equal(0, Count("gridPoint(Clone)"));
            Assert.Equal(0, Count("ball(Clone)"));
            Assert.Empty(Debug.Errors);
        }
    }
}
