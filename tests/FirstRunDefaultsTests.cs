using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class FirstRunDefaultsTests
    {
        static puppeteer NewPuppeteer()
        {
            EngineLoop.Reset();
            EngineLoop.Loading = true;
            var camera = new GameObject("Main Camera", typeof(fadeToBlackEffect));
            var p = new GameObject("puppeteer").AddComponent<puppeteer>();
            p.cameraObject = camera;
            p.modObjects = new GameObject[8];
            p.defaultLeafColour = 1; p.defaultLeafShape = 2; p.defaultStemColour = 3; p.defaultFlowerShape = 4; p.defaultFlowerColour = 5;
            EngineLoop.BeginScene();
            return p;
        }

        [Fact]
        public void AwakeWritesFirstRunDefaultsAndKeepsSavedValues()
        {
            string dir = Path.Combine(Path.GetTempPath(), "firstrun-" + Path.GetRandomFileName());
            Application.persistentDataPath = dir;
            NewPuppeteer();
            Assert.Equal(0, ES2.Load<int>("highScore"));
            foreach (int mod in new[] { 1, 2, 3, 4, 5 }) Assert.True(ES2.Load<bool>("mod" + mod + "unlocked"));
            Assert.False(ES2.Exists("mod0unlocked"));
            Assert.Equal(2, ES2.Load<int>("lastUsedLeafShape"));
            Assert.Equal(5, ES2.Load<int>("lastUsedFlowerColour"));

            ES2.Save<int>(1234, "highScore");
            ES2.Save<int>(7, "lastUsedLeafShape");
            NewPuppeteer();
            Assert.Equal(1234, ES2.Load<int>("highScore"));
            Assert.Equal(7, ES2.Load<int>("lastUsedLeafShape"));
            Directory.Delete(dir, true);
        }
    }
}
