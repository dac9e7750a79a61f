// The Start scene from the start, and the rules of the game's own classes that later jobs rest on:
// tween callbacks, delayed calls, the beginner guide, badges and navigation pops.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartSceneTests : GameTest
    {
        /// <summary>
        /// Sets background music to -1 before the game starts, then lets one second of game time
        /// pass. The logo should be at its laid-out place at full alpha, and the stored -1 should
        /// read back as GameSettingValue.OFF. A further 0.4 s must move the start button
        /// vertically, so the button is animating before any tap.
        /// </summary>
        [Fact]
        public void StartSceneShowsTheLogoThenTheTapFadesTheButtonAndSignsIn()
        {
            PlayerPrefs.SetInt("BackGroundMusic", -1);
            using (Player player = new Player(null, data))
            {
                // The world must be running before FindObjectOfType can see the Start scene's
                // UIStart.
                PlayerLoop.Run(1f);
                UIStart start = UnityEngine.Object.FindObjectOfType<UIStart>();
                Assert.Equal(new Vector3(-104, 378, 0), start.logoSprite.transform.localPosition);
                Assert.Equal(new Vector3(364, 156, 1), start.logoSprite.transform.localScale);
                Assert.Equal(1f, start.logoSprite.alpha, 3);
                Assert.Equal(GameSettingValue.OFF, GameSettingTool.SharedInstance.BackgroundMusic);
                float y = start.startBtn.transform.localPosition.y;
                PlayerLoop.Run(0.4f);
                Assert.NotEqual(y, start.startBtn.transform.localPosition.y);

                // Once the tap arrives, the button's BoxCollider is off. A second Click is
                // therefore turned away, and the note "takes no taps" goes to the writer instead
                // of reaching the button.
                Commands.Run("send UI Root/Camera/Start TapToStart", TextWriter.Null);
                Assert.False(start.startBtn.GetComponent<BoxCollider>().enabled);
                StringWriter second = new StringWriter();
                Commands.Click(start.startBtn.gameObject, second);
                Assert.Contains("takes no taps", second.ToString());
                // 0.6 s after the tap, the button's sprite has faded fully out to alpha 0.
                PlayerLoop.Run(0.6f);
                Assert.Equal(0f, start.startBtn.GetComponent<UISprite>().alpha, 3);
                // ChangeLevel had the 91 platform check the server and sign in; a new account registers.
                PlayerLoop.Run(2f);
                Assert.Equal("Register", Application.loadedLevelName);
            }
        }

        /// <summary>
        /// A 0.5 s linear move is checked on both sides of its end. At 0.4 s the receiver has
        /// nothing. At 0.6 s it has been handed the TweenPosition component, and the object sits
        /// exactly on the target.
        /// </summary>
        [Fact]
        public void TransformTweenCallsItsReceiverWithTheTweenAfterItsDuration()
        {
            GameObject go = new GameObject("ball");
            Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
            HWTransform.transformPosition(go, 0.5f, new Vector3(10, 20, 0), UITweener.Style.Once, UITweener.Method.Linear, "Done", receiver.gameObject);
            PlayerLoop.Run(0.4f);
            Assert.Null(receiver.got);
            PlayerLoop.Run(0.2f);
            Assert.IsType<TweenPosition>(receiver.got);
            Assert.Equal(new Vector3(10, 20, 0), go.transform.localPosition);

            // No name, no callback.
            receiver.got = null;
            // This 0.1 s scale tween gets 0.3 s of game time, so EaseBackOut has finished well
            // before the check. The scale must land on exactly 2 even though no callback fires.
            HWTransform.transformScale(go, 0.1f, Vector3.one * 2, UITweener.Style.Once, UITweener.Method.EaseBackOut, "", receiver.gameObject);
            PlayerLoop.Run(0.3f);
            Assert.Null(receiver.got);
            Assert.Equal(Vector3.one * 2, go.transform.localScale);
        }

        /// <summary>
        /// A delayed call sends "Done" after 0.5 s, never earlier. Its argument is a component
        /// whose GameObject carries an HWParameter holding the user data. Another 0.1 s later the
        /// carrier must be gone.
        /// </summary>
        [Fact]
        public void DelayedMethodGetsACarrierHoldingTheUserData()
        {
            Receiver receiver = new GameObject("board").AddComponent<Receiver>();
            HWUtil.performMethodAfterDelay(receiver.gameObject, "Done", "combo", 0.5f);
            PlayerLoop.Run(0.4f);
            Assert.Null(receiver.got);
            PlayerLoop.Run(0.2f);
            Component carrier = Assert.IsAssignableFrom<Component>(receiver.got);
            Assert.Equal("combo", carrier.GetComponent<HWParameter>().userData);
            PlayerLoop.Run(0.1f);
            // This uses == rather than Assert.Null. The local reference stays set, so the test
            // expects the destroyed carrier to compare equal to null.
            Assert.True(carrier == null);
        }

        /// <summary>
        /// After ResetGuide the step is GuideBegin, and Next moves it to LearnFight_Zhanchang.
        /// Calling Next while at GuideEnd leaves the guide ended. The step is kept under
        /// persistentDataPath.
        /// </summary>
        [Fact]
        public void GuideRunsInStepOrderAndSurvivesARestart()
        {
            HWBeginnerGuide.ResetGuide();
            Assert.Equal(GuideStep.GuideBegin, HWBeginnerGuide.GetCurrentStep());
            HWBeginnerGuide.Next();
            Assert.Equal(GuideStep.LearnFight_Zhanchang, HWBeginnerGuide.GetCurrentStep());
            HWBeginnerGuide.SetCurrentStep(GuideStep.GuideEnd);
            HWBeginnerGuide.Next();
            Assert.True(HWBeginnerGuide.IsGuideEnd());

            HWBeginnerGuide.SetCurrentStep(GuideStep.LearnFight_Prefight);
            // A restart reads the step back from the device.
            Application.persistentDataPath = Path.Combine(data, "elsewhere");
            Assert.Equal(GuideStep.GuideBegin, HWBeginnerGuide.GetCurrentStep());
            Application.persistentDataPath = data;
            Assert.Equal(GuideStep.LearnFight_Prefight, HWBeginnerGuide.GetCurrentStep());
        }

        /// <summary>
        /// At 0 the background is hidden (alpha 0). At 3 the label shows "3" at full alpha. A
        /// negative number hides the label too.
        /// </summary>
        [Fact]
        public void BadgeShowsItsNumberAndHidesAtZero()
        {
            UIBadge badge = new GameObject("badge").AddComponent<UIBadge>();
            badge.backgroundSprite = new GameObject("bg").AddComponent<UISprite>();
            badge.numLabel = new GameObject("num").AddComponent<UILabel>();
            badge.BadgeNum = 0;
            Assert.Equal(0f, badge.backgroundSprite.alpha);
            badge.BadgeNum = 3;
            Assert.Equal("3", badge.numLabel.text);
            Assert.Equal(1f, badge.numLabel.alpha);
            badge.BadgeNum = -1;
            Assert.Equal(0f, badge.numLabel.alpha);
        }

        /// <summary>
        /// With no eventReceiver, OnPop sends callWhenPop to its own panel, which the Receiver on
        /// the same GameObject counts. Once eventReceiver is set, only that object gets the message
        /// and own stays at 1.
        /// </summary>
        [Fact]
        public void PopSendsItsMessageToTheReceiverOrItsOwnPanel()
        {
            GameObject panel = new GameObject("panel");
            NavCallBack nav = panel.AddComponent<NavCallBack>();
            Receiver own = panel.AddComponent<Receiver>();
            Receiver other = new GameObject("menu").AddComponent<Receiver>();
            nav.callWhenPop = "Popped";
            nav.OnPop(own);
            Assert.Equal(1, own.pops);
            nav.eventReceiver = other.gameObject;
            nav.OnPop(own);
            Assert.Equal(1, other.pops);
            Assert.Equal(1, own.pops);
        }

        /// <summary>
        /// These methods are private and are reached only through the method names the tests pass
        /// as strings. got records the last argument sent, and pops counts the "Popped" messages.
        /// </summary>
        public class Receiver : MonoBehaviour
        {
            public object got;
            public int pops;

            void Done(object obj)
            {
                got = obj;
            }

            void Popped()
            {
                pops++;
            }
        }
    }
}
