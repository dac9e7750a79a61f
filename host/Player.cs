// The start: does the Unity player's part. Starts the server stand-in (unless a server is given), sets the
// deployment secrets and the game server's address from the settings, hands the Java side to the phone's
// stand-in, registers the scene table and loads "Start".
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Host
{
    public sealed class Settings
    {
        public string userProfileKey { get; set; }
        public string userProfileIV { get; set; }
        public string testUin { get; set; }
        public string testNick { get; set; }
        public string weiboId { get; set; }
        public string weiboNick { get; set; }

        public static Settings Read()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "settings.json");
            return JsonSerializer.Deserialize<Settings>(File.ReadAllText(file));
        }
    }

    public sealed class Player : IDisposable
    {
        public readonly Settings Settings;
        public readonly GameServer.Server Server;
        public readonly AndroidSide.Phone Phone;
        public readonly string ServerUrl;

        /// <summary>Sets everything up and loads the Start scene; serverUrl null starts the stand-in.</summary>
        public Player(string serverUrl, string dataFolder)
        {
            Settings = Settings.Read();
            PlayerLoop.Reset();
            Application.persistentDataPath = dataFolder;
            Config.UserProfileK = Settings.userProfileKey;
            Config.UserProfileV = Settings.userProfileIV;
            if (serverUrl == null)
            {
                // The account is kept beside the player's data, so a second start with the same --data
                // finds the player registered.
                Server = new GameServer.Server(Settings.userProfileKey, Settings.userProfileIV, Path.Combine(dataFolder, "server-account.json"));
                serverUrl = Server.Start();
            }
            ServerUrl = serverUrl;
            Config.GlobalConfig = new Config();
            Config.GlobalConfig.GameServUrl = serverUrl;
            Phone = new AndroidSide.Phone(Settings.testUin, Settings.testNick, Settings.weiboId, Settings.weiboNick);
            AndroidJavaObject.JavaSide = Phone;
            Scenes.Register();
            Application.LoadLevel("Start");
            PlayerLoop.Frame();
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            if (Server != null)
            {
                Server.Dispose();
            }
        }
    }
}
