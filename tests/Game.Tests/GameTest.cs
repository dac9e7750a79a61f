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

        /// <summary>A new player taps to start, picks the water starter and confirms; the main menu opens.</summary>
        protected void RegisterNewPlayer()
        {
            player = new Player(null, data);
            Do("wait 3", "send UI Root/Camera/Start TapToStart", "wait 3", "click UI Root/Camera/Register/waterEP", "wait 1",
               "send UI Root/Camera/Register/选择属性 OnSubmit", "wait 6");
        }

        /// <summary>The same phone starts the game again, a new process: the server's account as its last reply
        /// left it, changed by change first.</summary>
        protected void StartAgain(Action<GameServer.Account> change = null)
        {
            player.Dispose();
            LoginUser.Instance = null;
            MainMenuGlobleValues.mainMenuGlobleValues = new MainMenuGlobleValues();
            player = new Player(null, data);
            if (change != null)
            {
                change(player.Server.Account);
            }
        }

        /// <summary>No gift, nothing unread: the login notices end on the battle list.</summary>
        protected static void Quiet(GameServer.Account a)
        {
            a.Gifts.Clear();
            a.Mails.ForEach(m => m.Read = true);
            a.FriendRequests.Clear();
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
