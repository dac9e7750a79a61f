using System.Collections;
using UnityEngine;

/// <summary>
/// The ConnectServer scene: checks the server, brings the stored skill and monster catalogues up to
/// the versions the check reports, logs the saved user in and loads the main menu. A failed request
/// shows the RequestBehaviour notice, whose retry resends it and carries on from there.
/// </summary>
public class UIConnectServer : RequestBehaviour
{
    private int skillClassVersion;
    private int monsterClassVersion;

    void Start()
    {
        // The tip prefab that UIStart keeps, as ReleasePlatform uses it.
        if (null == generalTip)
        {
            generalTip = Game.Prefab.GeneralTip;
        }
        StartCoroutine("Check");
    }

    private IEnumerator Check()
    {
        SelrirexClient client = SelrirexClient.Instance;
        CheckRequest request = CheckRequest.Request();
        return client.SendRequest(request, this);
    }

    private IEnumerator GetSkillClasses()
    {
        SelrirexClient client = SelrirexClient.Instance;
        SkillClassRequest request = SkillClassRequest.Request();
        return client.SendRequest(request, this);
    }

    private IEnumerator GetMonsterClasses()
    {
        SelrirexClient client = SelrirexClient.Instance;
        MonsterClassRequest request = MonsterClassRequest.Request(LoginUser.Instance);
        return client.SendRequest(request, this);
    }

    private IEnumerator Login()
    {
        SelrirexClient client = SelrirexClient.Instance;
        LoginRequest request = LoginRequest.Request(LoginUser.Instance);
        return client.SendRequest(request, this);
    }

    /// <summary>
    /// Skills come first, because a monster class looks its skill classes up when it is parsed. Each
    /// catalogue is fetched at most once a pass, whatever version its reply stores.
    /// </summary>
    private void UpgradeSkillClasses()
    {
        // Without a saved user there is nobody to log in; registration makes one.
        if (LoginUser.Instance == null)
        {
            Application.LoadLevel("Register");
            return;
        }
        if (SkillClass.NeedUpgrade(skillClassVersion))
        {
            StartCoroutine("GetSkillClasses");
        }
        else
        {
            UpgradeMonsterClasses();
        }
    }

    private void UpgradeMonsterClasses()
    {
        if (MonsterClass.NeedUpgrade(monsterClassVersion))
        {
            StartCoroutine("GetMonsterClasses");
        }
        else
        {
            StartCoroutine("Login");
        }
    }

    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

        // A failure stops here; the notice shown by the base class retries or leaves.
        if (response.RetCode != RetCode.Success)
        {
            return;
        }

        if (response is CheckResponse)
        {
            CheckResponse cr = (CheckResponse)response;
            skillClassVersion = cr.SkillClassVersion;
            monsterClassVersion = cr.MonsterClassVersion;
            UpgradeSkillClasses();
        }
        else if (request is SkillClassRequest)
        {
            SkillClass.UpgradeWithictionary(response.JsonDic);
            UpgradeMonsterClasses();
        }
        else if (request is MonsterClassRequest)
        {
            MonsterClass.UpgradeWithictionary(response.JsonDic);
            StartCoroutine("Login");
        }
        else if (request is LoginRequest)
        {
            User user = LoginUser.Instance;
            IDictionary dic = response.JsonDic;
            user.UpdateWithDictionary((IDictionary)dic["user"]);
            Application.LoadLevel("MainMenu");
        }
    }

    /// <summary>
    /// A plain error leaves nothing to connect with here, so the player starts again.
    /// </summary>
    public override void ErrorCallBack()
    {
        base.ErrorCallBack();
        Application.LoadLevel("Start");
    }
}
