// What every test of the game starts from: an empty world, the phone's own data folder, and the
// start's typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using UnityEngine;

namespace Game.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        protected Player player;

        protected GameTest()
        {
            PlayerLoop.Reset();
            // Each test is a new start of the game: its process-wide values are new.
            MainMenuGlobleValues.mainMenuGlobleValues = new MainMenuGlobleValues();
            LoginUser.Instance = null;
            Directory.CreateDirectory(data);
            Application.persistentDataPath = data;
        }

        public void Dispose()
        {
            if (player != null)
            {
                player.Dispose();
            }
            PlayerLoop.Reset();
        }

        protected static void Do(params string[] commands)
        {
            foreach (string c in commands)
            {
                Commands.Run(c, TextWriter.Null);
            }
        }

        /// <summary>Runs frames (at most the given count, or until that level is loaded) and returns every level loaded on the way.</summary>
        protected static HashSet<string> LevelsOnTheWay(int frames, string until = null)
        {
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < frames && Application.loadedLevelName != until; i++)
            {
                PlayerLoop.Frame();
                seen.Add(Application.loadedLevelName);
            }
            return seen;
        }
    }
}
