using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // What the test classes share: fresh save folders (deleted when each test ends), a profile saved as the game saves
    // it, and a started game scene.
    public abstract class GameFixture : IDisposable
    {
        static readonly List<string> Dirs = new List<string>();

        protected static string NewSaveDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Dirs.Add(dir);
            return dir;
        }

        public void Dispose()
        {
            foreach (string dir in Dirs) if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Dirs.Clear();
        }

        // The game started on a fresh save folder (or dir), seed() writing the saves already there, then wait seconds played.
        protected static Session Boot(Action seed = null, float wait = 1, int rng = 1, string dir = null)
        {
            Session s = Session.Start("game", dir ?? NewSaveDir(), rng);
            seed?.Invoke();
            s.Wait(wait);
            return s;
        }

        // ... past the splash, at the save-slot screen.
        protected static Session BootToSlots(Action seed = null, int rng = 1, string dir = null)
        {
            Session s = Boot(seed, 6, rng, dir);
            Assert.Equal("SaveSlotPanel", GameScene.Puppeteer.CurrentPanel.name);
            return s;
        }

        // The hub's launch: the exit cutscene out of the capsule onto the planet (4 s), then the trigger warning.
        protected static void LaunchFromHub(Session s)
        {
            s.Run("click HubLaunch");
            s.Run("wait 4.3");
            Assert.Same(GameScene.WarningPanel, GameScene.Puppeteer.CurrentPanel.gameObject);
        }

        // A profile in the slot with the keys createStarseekerButton.SaveValues writes (moved on by play) and, unless
        // scoreInLevel is -1 (no planet chosen yet), its level's planet as planetSelect's Warp saves it.
        protected static void SeedProfile(int slot = 0, string name = "Vega", int level = 1, int scoreInLevel = 0, int stars = 0,
            int trigger = 0, int year = 2030, string planet = "Kepler", PlanetWeather weather = PlanetWeather.Clear,
            int ringType = 0, int rockType = 1, int rockSize = 1, int moons = 2, Color? planetColour = null)
        {
            ES2.Save(name, "playerName" + slot);
            ES2.Save(2, "playerColour" + slot);
            ES2.Save(0f, slot + "playDuration");
            ES2.Save(0f, slot + "playDurationThisLevel");
            ES2.Save(0, slot + "gamesPlayedSinceLevelUp");
            ES2.Save(level, "playerLevel" + slot);
            ES2.Save(year, "playerYear" + slot);
            ES2.Save(stars, "playerStars" + slot);
            ES2.Save(scoreInLevel, "playerScoreInLevel" + slot);
            ES2.Save(trigger, "currentTrigger" + slot);
            ES2.Save(0, "playerHand" + slot);
            ES2.Save(0, "playerCurrentPlanetSeed" + slot);
            if (scoreInLevel >= 0) SeedPlanet(slot, level, planet, weather, ringType, rockType, rockSize, moons, planetColour);
        }

        protected static void SeedPlanet(int slot, int level, string name = "Kepler", PlanetWeather weather = PlanetWeather.Clear,
            int ringType = 0, int rockType = 1, int rockSize = 1, int moons = 2, Color? planetColour = null)
        {
            ES2Writer w = ES2Writer.Create(slot + "planetData" + level);
            w.Write(name, "planetName");
            w.Write(12, "travelTime");
            w.Write(1f, "planetSize");
            w.Write(weather, "planetWeather");
            w.Write(0f, "ringSize");
            w.Write(new Color(0.8f, 0.5f, 0.3f), "ringColor");
            w.Write(0.3f, "moonSize");
            w.Write(0, "ringCount");
            w.Write(moons, "moonCount");
            w.Write(planetColour ?? new Color(0.3f, 0.5f, 0.8f), "planetColor");
            w.Write(new Color(0.9f, 0.9f, 0.9f), "moonColor");
            w.Write(rockType, "rockType");
            w.Write(ringType, "ringType");
            w.Write(rockSize, "rockSize");
            w.Save();
            w.Dispose();
        }
    }
}
