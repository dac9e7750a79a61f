/*
 * Represents the signed-in player as a lazily built singleton restored from PlayerPrefs. A global
 * user id and a per-user access token must both be stored, through Register or ChangeUser, before
 * Instance returns anything. UpdateWithDictionary then fills stamina, bag, team and tables from
 * the server dictionary, and Bag, Team and BagSize depend on it. Beat takes a time, rolls the
 * local day forward and recovers stamina from the stored last-update time. Most stored values use
 * keys prefixed with the user id by GetUsreKeyForKey.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoginUser : User {
    static LoginUser instance = null;
    string accessToken;
    protected int currentStamina = 0;
    private Team team;
    private Bag bag;
    StageTable stageTable = null;
    GiftItem giftItem = null;

    private FriendsTable friendsTable = new FriendsTable();
    private MessageTable messageTable = new MessageTable();
    private AidTable aidTable = new AidTable();

    public IList<Monster> tmpMonsterList = new List<Monster>();

    private LoginUser() {
    }

    private DateTime staminaUpdateDateTime;
    /// <summary>
    /// Every set also saves the time under the user's STAMINA_UPDATE_DATETIME key as
    /// yyyyMMddHHmmss, so only whole seconds survive a restart.
    /// </summary>
    public DateTime StaminaUpdateDateTime {
        get {
            return staminaUpdateDateTime;
        }
        set {
            staminaUpdateDateTime = value;

            string lastStaminaUpdateDateTimeKey = GetUsreKeyForKey(STAMINA_UPDATE_DATETIME);

            PlayerPrefs.SetString(lastStaminaUpdateDateTimeKey, staminaUpdateDateTime.ToString("yyyyMMddHHmmss"));
        }
    }

    /// <summary>
    /// Seconds per stamina point in Beat's arithmetic; the server value stamina_recover_interval
    /// replaces this default.
    /// </summary>
    private int staminaRecoverInterval = 600;

    /// <summary>
    /// Seconds left until the next point, as last computed by Beat.
    /// </summary>
    private int staminaUpdateCd = 0;

    /// <summary>
    /// Time of the last seen local day change; Beat compares its calendar day with each beat.
    /// </summary>
    private DateTime localDaySwitchDateTime;

    private static string USER_ID_KEY = "USER_ID_KEY";

    private static string USER_ACCESS_TOKEN_KEY = "USER_ACCESS_TOKEN_KEY";

    public static string STAMINA_UPDATE_DATETIME = "STAMINA_UPDATE_DATETIME";

    private static string CURRENT_STAMINA = "CURRENT_STAMINA";

    private static string LOCAL_DAY_SWITCH_DATETIME = "LOCAL_DAY_SWITCH_DATETIME";
    
    DateTime serverLastDateTime;

    int messageNum = 0;
    string bonusText = null;
    string lotteryText = null;
    string aidText = null;

    string news = null;
    string inviteText = null;
    string inviteWeioShareText = null;
    public string InviteText {
        get {
            return inviteText;
        }
        set {
            inviteText = value;
        }
    }

    public string InviteWeiboShareText {
        get {
            return inviteWeioShareText;
        }
        set {
            inviteWeioShareText = value;
        }
    }

    public string News {
        get {
            return news;
        }
        set {
            news = value;
        }
    }


    bool isUserGuideOpen = false;
    public bool IsUserGuideOpen {
        get {
            return isUserGuideOpen;
        }
        set {
            isUserGuideOpen = value;
        }
    }

    public bool IsUserGuideNeed {
        get {
            if (!IsUserGuideOpen)
                return IsUserGuideOpen;
            return true;
        }
    }

    public string BonusText {
        get {
            return bonusText;
        }
        set {
            bonusText = value;
        }
    }

    UserBindType bindType;
    public UserBindType BindType {
        get {
            return bindType;
        }
        set {
            bindType = value;
        }
    }

    public string LotteryText {
        get {
            return lotteryText;
        }
        set {
            lotteryText = value;
        }
    }

    public string AidText {
        get {
            return aidText;
        }
        set {
            aidText = value;
        }
    }


    public GiftItem GiftItem {
        get {
            return giftItem;
        }
        set {
            giftItem = value;
        }
    }


    public int MessageNum {
        get {
            return messageNum;
        }
        set {
            messageNum = value;
        }
    }

    /// <summary>
    /// Afterwards, a lookup with no cached instance returns null, because the user id key is gone.
    /// </summary>
    public static void UnRegister() {
        PlayerPrefs.DeleteKey(USER_ID_KEY);
        PlayerPrefs.DeleteKey(USER_ACCESS_TOKEN_KEY);

        PlayerPrefs.DeleteKey(STAMINA_UPDATE_DATETIME);
        PlayerPrefs.DeleteKey(CURRENT_STAMINA);
        PlayerPrefs.DeleteKey(LOCAL_DAY_SWITCH_DATETIME);
    }

    /// <summary>
    /// Example: user 42 and CURRENT_STAMINA give 42_CURRENT_STAMINA.
    /// </summary>
    static string GetUsreKeyForKey(int userId, string key) {
        return userId + "_" + key;
    }

    string GetUsreKeyForKey(string key) {
        return GetUsreKeyForKey(userId, key);
    }

    //check the current user id  and access token .
    public static void ChangeUser(int userId, string accessToken) {
        // Register only runs when the stored id or token differs, so signing in again as the same
        // user keeps local battle data and bookmarks.
        if (!IsSameUser_UserId(userId, accessToken))
            Register(userId, accessToken);
    }

    /// <summary>
    /// Both the stored global id and the token stored under that id's key must match.
    /// </summary>
    public static bool IsSameUser_UserId(int userId, string accessToken) {
        if (PlayerPrefs.GetInt(USER_ID_KEY) == userId &&
            PlayerPrefs.GetString(GetUsreKeyForKey(userId, USER_ACCESS_TOKEN_KEY)) == accessToken) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Compares with the string stored by Register91Uin.
    /// </summary>
    public static bool IsSameUser_91Uin(string uin) {
        if (PlayerPrefs.GetString("sgifdg") == uin) {
            return true;
        }
        return false;
    }

    public static void Register91Uin(string uin) {
        PlayerPrefs.SetString("sgifdg", uin);
    }

    /// <summary>
    /// Clears locally saved battle data and class bookmarks before storing the new id and token, so
    /// nothing from the previous user carries over.
    /// </summary>
    public static void Register(int userId, string accessToken) {
        //add to clear the native battle data
        BattleDataSave.DelLocalBattleData();
        BattleDataSave.DelFinishedBattle();
        MonsterClass.RetsetBookmark();

        PlayerPrefs.SetInt(USER_ID_KEY, userId);
        PlayerPrefs.SetString(GetUsreKeyForKey(userId, USER_ACCESS_TOKEN_KEY), accessToken);
    }

    public static void DelUserTest() {
        //id delete
        PlayerPrefs.DeleteKey(USER_ID_KEY);
    }

    /// <summary>
    /// Overwrites only the token, without the data clearing that Register does.
    /// </summary>
    public static void UpdateAccessToken(int userId, string accessToken) {
        PlayerPrefs.SetString(GetUsreKeyForKey(userId, USER_ACCESS_TOKEN_KEY), accessToken);
    }

    /// <summary>
    /// Integer division: 450 aid points give 2 draws and 12 gold give 2; other types give 0.
    /// </summary>
    public int GetLotteryCount(LotteryType lotteryType) {
        switch (lotteryType) {
            case LotteryType.AidPoint:
                return aidPoint / 200;
            case LotteryType.Gold:
                return gold / 5;
            default:
                return 0;
        }
    }

    protected int aidPoint = 0;
    public int AidPoint {
        get {
            return aidPoint;
        }
        set {
            aidPoint = value;
        }
    }

    /// <summary>
    /// With the numbers above, 2 + 2 gives 4.
    /// </summary>
    public int GetLotteryCount() {
        return GetLotteryCount(LotteryType.AidPoint) + GetLotteryCount(LotteryType.Gold);
    }

    #region Singleton

    public static LoginUser Instance {
        get {
            // A cached instance is returned without reading PlayerPrefs again.
            if (instance != null) {
                return instance;
            }

            // no userId information
            if (!PlayerPrefs.HasKey(USER_ID_KEY)) {
                return null;
            }

            int userId = PlayerPrefs.GetInt(USER_ID_KEY);

            // no accessToken information
            string userAccessToken = GetUsreKeyForKey(userId, USER_ACCESS_TOKEN_KEY);
            if (!PlayerPrefs.HasKey(userAccessToken)) {
                return null;
            }

            string accessToken = PlayerPrefs.GetString(userAccessToken);

            // initial instance
            instance = new LoginUser();
            instance.userId = userId;
            instance.accessToken = accessToken;

            // initial stamina update datetime
            userAccessToken = instance.GetUsreKeyForKey(STAMINA_UPDATE_DATETIME);
            if (!PlayerPrefs.HasKey(userAccessToken)) {
                instance.staminaUpdateDateTime = DateTime.Now;
            }
            string lastStaminaUpdateDateTimeStr = PlayerPrefs.GetString(userAccessToken);
            DateTime lastStaminaUpdateDateTime;
            // A missing or unparseable stored time falls back to now, so recovery counts from this
            // launch.
            if (DateTime.TryParseExact(lastStaminaUpdateDateTimeStr, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out lastStaminaUpdateDateTime)) {
                instance.staminaUpdateDateTime = lastStaminaUpdateDateTime;

                Debug.Log("Restore login user last stamina update datetime:" + lastStaminaUpdateDateTimeStr);
            }
            else {
                instance.staminaUpdateDateTime = DateTime.Now;

            }

			// Initial last day switch datetime
			userAccessToken = instance.GetUsreKeyForKey(LOCAL_DAY_SWITCH_DATETIME);
			string localDaySwitchDateTimeStr = PlayerPrefs.GetString(userAccessToken);
			
			DateTime localDaySwitchDateTime;
			// A missing or unparseable day-switch time becomes now, so the first Beat does not see
			// a day change.
			if(PlayerPrefs.HasKey(userAccessToken) && 
				DateTime.TryParseExact(localDaySwitchDateTimeStr, "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out localDaySwitchDateTime))
			{
				instance.localDaySwitchDateTime = localDaySwitchDateTime;
                

                Debug.Log("Restore local day switch datetime:" + localDaySwitchDateTimeStr);

            }
			else
			{
                //optimize  for avoid LOCAL_DAY_SWITCH_DATETIME  not found 
                instance.localDaySwitchDateTime = DateTime.Now;

				PlayerPrefs.SetString(LOCAL_DAY_SWITCH_DATETIME, instance.localDaySwitchDateTime.ToString("yyyyMMddHHmmss"));
			}

            return instance;
        }

        // Assigning replaces the cached instance; null makes the next read rebuild it from
        // PlayerPrefs.
        set {
            instance = value;
        }
    }

    #endregion


    public override void UpdateWithDictionary(IDictionary userDic) {
        // Call super method for Update user basic information
        base.UpdateWithDictionary(userDic);

        // A stored stamina above MaxStamina is capped. With none stored, the player starts full
        // and the timestamp is set to now.
        string currentStaminaKey = GetUsreKeyForKey(CURRENT_STAMINA);

        // Initial current stamina
        if (PlayerPrefs.HasKey(currentStaminaKey)) {
            this.CurrentStamina = PlayerPrefs.GetInt(currentStaminaKey);

            if (CurrentStamina > MaxStamina) {
                CurrentStamina = MaxStamina;
            }
        }
        else {
            CurrentStamina = MaxStamina;
            StaminaUpdateDateTime = DateTime.Now;
        }

        // Override by remote server data
        if (userDic.Contains("current_stamina") && userDic["current_stamina"] != null) {
            // A server value replaces the local one and restarts the recovery timer at now.
            CurrentStamina = (int)(long)userDic["current_stamina"];

            StaminaUpdateDateTime = DateTime.Now;

            Debug.Log("Set Current Stamina:" + CurrentStamina);
        }

        // Initial other data

        if (userDic.Contains("stamina_recover_interval")) {
            staminaRecoverInterval = (int)(long)userDic["stamina_recover_interval"];
        }


        if (userDic.Contains("aid_point")) {
            aidPoint = (int)(long)userDic["aid_point"];
        }

        // The bag is rebuilt only when both bag_size and bag are present; otherwise the previous
        // bag stays.
        if (userDic.Contains("bag_size")) {
            int bagSize = (int)(long)userDic["bag_size"];
            if (userDic.Contains("bag")) {
                IList bagList = (IList)userDic["bag"];
                bag = new Bag(bagSize, bagList);
            }
        }
        if (userDic.Contains("team")) {
            string teamStr = (string)userDic["teams_str"];
            // The team is built from the bag and then handed back to it, so the bag's comparer has
            // a team before the Resort below.
            team = new Team(teamStr, bag);
            bag.Team = this.Team;
        }

        bag.Resort();

        // stage_table creates a new StageTable, while aid_table below updates the existing
        // AidTable in place.
        if (userDic.Contains("stage_table")) {
            IDictionary stageTableDic = (IDictionary)userDic["stage_table"];
            stageTable = new StageTable();
            stageTable.UpdateWithDictionary(stageTableDic);
        }

        // A null aid_table value leaves the table's current contents.
        IDictionary aidTableDic = (IDictionary)userDic["aid_table"];
        if (aidTableDic != null) {
            aidTable.UpdateWithDictionary(aidTableDic);
        }
    }

    /// <summary>
    /// Checks a per-user flag for today's local date. For user 42, key x becomes 42_x_ followed by
    /// the yyyyMMdd date, so each new day starts unset.
    /// </summary>
    public bool IsSwitchDay(string key) {
        string keyForKey = GetUsreKeyForKey(key);
        keyForKey = keyForKey + "_" + DateTime.Now.ToString("yyyyMMdd");
        return PlayerPrefs.HasKey(keyForKey);
    }

    /// <summary>
    /// true stores the day's flag and false removes it; flags from earlier days stay in
    /// PlayerPrefs.
    /// </summary>
    public void SetSwitchDay(string key, bool flag) {
        string keyForKey = GetUsreKeyForKey(key);
        keyForKey = keyForKey + "_" + DateTime.Now.ToString("yyyyMMdd");
        if (flag) {
            if (!PlayerPrefs.HasKey(keyForKey))
                PlayerPrefs.SetString(keyForKey, keyForKey);
        }
        else {
            if (PlayerPrefs.HasKey(keyForKey))
                PlayerPrefs.DeleteKey(keyForKey);
        }
    }

    public override void Beat(DateTime beatTime) {
        base.Beat(beatTime);
        

        // Switch day
        if (beatTime.Year != localDaySwitchDateTime.Year || beatTime.DayOfYear != localDaySwitchDateTime.DayOfYear) {
            // A change of year or day of year counts as a new day, and the new time is saved.
            Debug.Log(this + " last switch at " + localDaySwitchDateTime.ToString("yyyyMMddHHmmss") + ", now  switch at " + beatTime.ToString("yyyyMMddHHmmss") + "--------------");
						
			localDaySwitchDateTime = beatTime;
			
			PlayerPrefs.SetString(LOCAL_DAY_SWITCH_DATETIME, localDaySwitchDateTime.ToString("yyyyMMddHHmmss"));
		}
		
        // Full stamina skips recovery and leaves StaminaUpdateCd as it was.
        if (IsFullStamina) {
            return;
        }

        TimeSpan ts = beatTime - staminaUpdateDateTime;

        // diff is the seconds left in the current interval; it is only stored when it lies
        // strictly between 0 and the interval.
        int diff = (int)(staminaRecoverInterval - ts.TotalSeconds);


        if (diff > 0 && diff < staminaRecoverInterval) {
            staminaUpdateCd = diff;
        }

        // Whole intervals elapsed. Example with interval 600: 200 seconds gives diff 400 and delta
        // 0. 1500 seconds gives diff -900, so the countdown is not touched, and delta 2.
        int deltaStamina = (int)(ts.TotalSeconds / staminaRecoverInterval);

        // Recover stamina
        if (deltaStamina > 0 && currentStamina < maxStamina) {
            if (CurrentStamina + deltaStamina < maxStamina) {
                CurrentStamina += deltaStamina;
                // Advancing by exactly delta intervals keeps the partial time: after 1500 seconds
                // the timestamp moves 1200, which leaves 300 seconds toward the next point.
                StaminaUpdateDateTime = staminaUpdateDateTime.AddSeconds(staminaRecoverInterval * deltaStamina);
            }
            else {
                CurrentStamina = maxStamina;
                // At the cap the timer restarts at the beat time, and the extra elapsed time is
                // dropped.
                StaminaUpdateDateTime = beatTime;
            }
			
			Debug.Log("currentStamina=" + currentStamina + ",delta=" + deltaStamina + ", interval=" + staminaRecoverInterval + ", ts.TotalSeconds=" + ts.TotalSeconds + ", beat at " + beatTime);
        }
    }

    bool canSendGift = false;


    public bool CanSendGift
    {
        get
        {
            return canSendGift;
        }
        set
        {
            canSendGift = value;
        }
    }

    public override IEnumerator Update (DateTime updateTime)
	{
		IEnumerator enumerator = base.Update (updateTime);
		
		return enumerator;
	}

    public int CurrentStamina {
        get {
            return currentStamina;
        }
        set {
            // Only a change made while full resets the timer to now, so recovery counts from when
            // stamina first drops below max, not from an old timestamp. Example: max 50 and
            // current 50; spending 10 sets the time to now and the stamina to 40, which is then
            // saved.
            if (IsFullStamina) {
                StaminaUpdateDateTime = DateTime.Now;
            }
            currentStamina = value;

            PlayerPrefs.SetInt(GetUsreKeyForKey(CURRENT_STAMINA), currentStamina);
        }
    }


    public bool IsFullStamina {
        get {
            return currentStamina >= maxStamina;
        }
    }

    public int StaminaUpdateCd {
        get {
            return staminaUpdateCd;
        }
    }

    public string AccessToken {
        get {
            return accessToken;
        }
        set {
            this.accessToken = value;
        }
    }

    /// <summary>
    /// bag is only created by UpdateWithDictionary, so this needs that call first.
    /// </summary>
    public int BagSize {
        get {
            return bag.Size;
        }
    }

    public Team Team {
        get {
            return team;
        }
    }


    public FriendsTable FriendsTable {
        get {
            return friendsTable;
        }
    }

    public Bag Bag {
        get {
            return bag;
        }
    }

    public StageTable StageTable {
        get {
            return stageTable;
        }
    }

    public MessageTable MessageTable {
        get {
            return messageTable;
        }
    }

    public AidTable AidTable {
        get {
            return aidTable;
        }
        set {
            aidTable = value;
        }
    }
}
