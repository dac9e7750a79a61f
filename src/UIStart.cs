/*
 * Drives the start screen. Start sets up shared game resources, settings and the logo animation,
 * and the end of the logo's move begins a network check. Once the network is reachable, StartGame
 * initialises the release platform, loops the start button bounce and enables its collider. A tap
 * then fades the button out and changes scene according to the release channel.
 */
using System.IO;
using UnityEngine;

public class UIStart : MonoBehaviour
{
    public UISprite logoSprite;
    public UIImageButton startBtn;
    public UISprite shiwanSprite;

    public GameObject m_GeneralTip;
    public UIFont m_font;

    // Use this for initialization
    void Start()
    {
        Debug.Log("selrirex start");
        Game.Atlas.Init();
        Game.Font.Init(m_font);
        Game.Prefab.GeneralTip = m_GeneralTip;
        HWTools.SetFrameSpeed();
        Game.InitDpiScale();

        CapFirstImage();

        InitMusicSetting();

        AudioClip clip = (AudioClip)Resources.Load("Sounds/start");
        HWTools.PlaySoundEffectOnce(clip);

        logoSprite.transform.localPosition = Vector3.zero;
        Vector3 logoScale = new Vector3(364, 156, 1);
        logoSprite.transform.localScale = logoScale * 5;
        logoSprite.alpha = 0;
        // The logo starts centred at five times its size and fully transparent. Over 0.6 s it
        // moves and shrinks to 364 by 156 while fading in over 0.8 s, and the end of the move
        // calls CheckNetConnect.
        HWAnimationTools.MoveSpeedDown(logoSprite.gameObject, new Vector3(-104, 378, 0), 0.6f, CheckNetConnect);
        HWAnimationTools.ScaleSpeedDown(logoSprite.gameObject, logoScale, 0.6f, null);
        HWAnimationTools.AlphaChange(logoSprite.gameObject, 0, 1, 0.8f, null);
    }

    void CheckNetConnect()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                GeneralTipManager.Appear_Message("无网络连接...");
                // With no network it shows the message and checks again every second until some
                // form of reachability is reported.
                HWAnimationTools.DelayTimeToCall(gameObject, 1f, CheckNetConnect);
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                GeneralTipManager.Disappear();
                StartGame();
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
            default:
                GeneralTipManager.Disappear();
                StartGame();
                break;
        }
    }

    void StartGame()
    {
        GameSystem.ReleasePlatform.Init();
        StartButtonTakeOff();
        SetCanStart();
    }

    void StartButtonTakeOff()
    {
        // Passing itself as the finish callback makes the 20-unit rise repeat every 0.8 s.
        HWAnimationTools.UpOnce(startBtn.gameObject, 20, 0.8f, StartButtonTakeOff);
    }

    void CapFirstImage()
    {
        string FirstImagePath = Game.UnitiveFolder.OfflineDocumentsAbsolutePathWithRelativelyPath("firstImage.png");
        if (Application.platform == RuntimePlatform.Android && !File.Exists(FirstImagePath) && Application.platform == RuntimePlatform.Android && !File.Exists(FirstImagePath))
        {
            SelriRexCamera.GetUIMainCamera().AndroidCapImage(FirstImagePath);
        }
    }

    void InitMusicSetting()
    {
        GameSettingTool gameSetting = GameSettingTool.SharedInstance;
        if (NGUITools.soundVolume < 0.01f)
        {
            gameSetting.SoundEffect = GameSettingValue.OFF;
        }
        else
        {
            gameSetting.SoundEffect = GameSettingValue.ON;
        }
        // A missing key reads as 0, so music is on by default; only a stored value of -1 or lower
        // turns it off.
        if (PlayerPrefs.GetInt("BackGroundMusic") > -1)
        {
            gameSetting.BackgroundMusic = GameSettingValue.ON;
        }
        else
        {
            gameSetting.BackgroundMusic = GameSettingValue.OFF;
        }
    }

    void SetCanStart()
    {
        BoxCollider collider = startBtn.GetComponent<BoxCollider>();
        collider.enabled = true;
    }

    void TapToStart()
    {
        BoxCollider collider = startBtn.GetComponent<BoxCollider>();
        // The collider is disabled first so a second tap cannot start another fade.
        collider.enabled = false;
        HWAnimationTools.AlphaChange(startBtn.gameObject, 1, 0, 0.5f, ChangeLevel);
    }

    void ChangeLevel()
    {
        // Only these two channels act; any other channel leaves the start screen as it is.
        if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.NetDragon)
        {
            Application.LoadLevel("ConnectServer");
        }
        else if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.NetDrag)
        {
            GameSystem.ReleasePlatform.Platform.Check();
        }

    }

}
