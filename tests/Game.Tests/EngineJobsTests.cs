// The game's own tools running on the stand-in engine: animations over frames, the AES profile values
// kept in PlayerPrefs, and the request form every call starts with.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test drives the engine's frame loop itself, through PlayerLoop.Frame and
    /// PlayerLoop.Run, and checks one of the game's own helpers against it. The assembly attribute
    /// above runs the tests one at a time, since the engine keeps static state such as Timer's
    /// running list and SceneBuilder's tables.
    /// </summary>
    public class EngineJobsTests : GameTest
    {
        [Fact]
        public void MoveSpeedDownReachesItsPlaceAndCallsBackAfterItsDuration()
        {
            GameObject logo = new GameObject("logo");
            int calls = 0;
            int frames = 0;
            // The callback only counts calls, so the loop below can stop on the first frame in
            // which the move has finished.
            HWAnimationTools.MoveSpeedDown(logo, new Vector3(-104, 378, 0), 0.5f, () => calls++);
            // The cap of 100 frames turns a move that never calls back into a failed range check
            // instead of an endless loop.
            while (calls == 0 && frames < 100)
            {
                PlayerLoop.Frame();
                frames++;
            }
            // 0.5 s at 60 frames a second.
            Assert.InRange(frames, 30, 31);
            // The end position must be exact, with no rounding left over from easing the speed
            // down.
            Assert.Equal(new Vector3(-104, 378, 0), logo.transform.localPosition);
            // Once it arrives, the move component is taken off the object.
            Assert.Null(logo.GetComponent<HWAnimationMoveBase>());
            // One more second of frames checks that the callback fired once only and not again on
            // later frames.
            PlayerLoop.Run(1f);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void MoveStartedAgainReplacesTheRunningOne()
        {
            GameObject logo = new GameObject("logo");
            int first = 0;
            // After 0.1 s this move still has 0.4 s to run when the second move starts.
            HWAnimationTools.MoveSpeedUp(logo, new Vector3(100, 0, 0), 0.5f, () => first++);
            PlayerLoop.Run(0.1f);
            HWAnimationTools.MoveSpeedDown(logo, new Vector3(0, 50, 0), 0.2f, null);
            PlayerLoop.Run(1f);
            // The first move's callback never counts, even after a full second, and the object
            // stops at the second target. So a new move replaces the running one and is not queued
            // behind it.
            Assert.Equal(0, first);
            Assert.Equal(new Vector3(0, 50, 0), logo.transform.localPosition);
        }

        [Fact]
        public void AesRoundTripsAndKeepsIntsInPlayerPrefs()
        {
            string secret = Aes.Encrypt("user_id=7&nick=玩家", "k7Mo7Ej1Xe3Cm9Ks", "Hn2Jc0Ex2Lb5Ur1V");
            Assert.NotEqual("user_id=7&nick=玩家", secret);
            Assert.Equal("user_id=7&nick=玩家", Aes.Decrypt(secret, "k7Mo7Ej1Xe3Cm9Ks", "Hn2Jc0Ex2Lb5Ur1V"));

            // SetInt stores the number encrypted as a string, so the raw PlayerPrefs string is not
            // the plain digits. GetInt decrypts it back to 42.
            Aes.SetInt("stone", 42);
            Assert.NotEqual("42", PlayerPrefs.GetString("stone"));
            Assert.Equal(42, Aes.GetInt("stone"));
            // A value that does not decrypt to a number reads as 0.
            PlayerPrefs.SetString("stone", Aes.Encrypt("abc", "PLACEHOLDER_KEY1", "PLACEHOLDER_IV_1"));
            Assert.Equal(0, Aes.GetInt("stone"));
        }

        [Fact]
        public void RsaDecryptGivesBackTheStringThatWasEncrypted()
        {
            // GenerateKeys returns a pair. The test encrypts with element 1 and decrypts with
            // element 0, so callers depend on that order.
            string[] keys = RSA.GenerateKeys();
            Assert.Equal("转生之灵 ok", RSA.DecryptString(RSA.EncryptString("转生之灵 ok", keys[1]), keys[0]));
        }

        [Fact]
        public void ARegisteredNameStaysWithItsObjectWhenARefusedOneGoes()
        {
            GameObjectRegisterManagerCenter center = GameObjectRegisterManagerCenter.SharedInstance;
            GameObjectRegisterWithName first = new GameObject("first").AddComponent<GameObjectRegisterWithName>();
            // The first object takes the name. The center must keep it through both refusals that
            // follow.
            first.SetName("SameName");
            // Refused, then destroyed; refused, then renamed.
            GameObjectRegisterWithName second = new GameObject("second").AddComponent<GameObjectRegisterWithName>();
            second.SetName("SameName");
            // The frame lets the deferred Destroy take place before the lookup.
            UnityEngine.Object.Destroy(second.gameObject);
            PlayerLoop.Frame();
            Assert.Same(first.gameObject, center.GetGameObjectWithRegisterName("SameName"));
            GameObjectRegisterWithName third = new GameObject("third").AddComponent<GameObjectRegisterWithName>();
            third.SetName("SameName");
            third.SetName("OtherName");
            Assert.Same(first.gameObject, center.GetGameObjectWithRegisterName("SameName"));
            // Both objects that are left are destroyed and a frame is run, so neither name stays
            // registered in the shared center for later tests.
            UnityEngine.Object.Destroy(first.gameObject);
            UnityEngine.Object.Destroy(third.gameObject);
            PlayerLoop.Frame();
        }

        [Fact]
        public void EveryRequestFormStartsWithTheVersionKeyAndDeviceFields()
        {
            Config.GlobalConfig = new Config();
            Config.UserProfileK = "k7Mo7Ej1Xe3Cm9Ks";
            Config.UserProfileV = "Hn2Jc0Ex2Lb5Ur1V";
            // Register gets the access token encrypted with the profile key and IV set just above,
            // so those two must be set first. The form later holds the decrypted token.
            LoginUser.Register(7, Aes.Encrypt("token-1", Config.UserProfileK, Config.UserProfileV));
            // After Instance is cleared, reading it must still give user 7, as the first assertion
            // shows.
            LoginUser.Instance = null;
            LoginRequest request = LoginRequest.Request(LoginUser.Instance);
            Assert.Equal(7, request.Form["user_id"]);
            Assert.Equal("/user/login", request.Uri);
            Assert.Equal(2, request.Form["api_version"]);
            Assert.Equal(RuntimePlatform.Android, request.Form["platform"]);
            Assert.Equal("token-1", request.Form["access_token"]);
            Assert.True(request.Form.ContainsKey("current_stamina"));
            // GetUrl joins the base and the Uri with exactly one slash between them.
            Assert.Equal("http://x/api/user/login", request.GetUrl("http://x/api"));
        }
    }
}
