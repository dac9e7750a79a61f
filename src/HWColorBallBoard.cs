/*
 * Runs one ball-matching battle scene in Unity. It builds the hero row, the blood bar and the ball
 * grid, then plays each stage as a chain of tween callbacks and delayed calls named by method, not
 * as a loop. A player move ends in notifyBoardPlay, which keeps finding, removing and refilling
 * matched groups. Each group's power goes to heroes and the blood bar, and combo scrolling, hero
 * attacks, leader and aider skills, monster removal, poison and monster attacks follow in turn.
 * Game values come from a BattleDirector called at fixed points, and static helpers save and
 * restore team state through BattleDataSave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Only one board is live at a time. Awake stores this instance in static_ColorBallBoard, and every
/// static member below reads through that reference, so those members need a board that exists
/// between Awake and OnDestroy.
/// </summary>
public class HWColorBallBoard : RequestBehaviour
{
    /// <summary>
    /// The direction a findSlave step is walking. The named direction is tried first and skipped in
    /// the later checks, so UP continues upward before looking down, left and right. NONE tries all
    /// four, in the order up, down, left, right.
    /// </summary>
    public enum DirectType
    {
        NONE,
        UP,
        DOWN,
        LEFT,
        RIGHT
    }

    #region HWColorBallBoard properties
    /// <summary>
    /// Static and public, so it has to be assigned before the board is enabled: OnEnable reads
    /// Substage and Turns from it at once, and Start and _getRandomBall read it later.
    /// </summary>
    public static BattleField _battleField;
    /// <summary>
    /// A shared effect player created in OnEnable with this board's gameObject. The callback names
    /// passed to its attackPlay are methods of this board.
    /// </summary>
    private static HWEffectShow _effectShow;
    private BattleDirector _battleDirector;
    /// <summary>
    /// Static so that the static switchBgMusic can tell which of the two tracks to resume.
    /// _showBattleInfo sets it again for every stage it starts.
    /// </summary>
    private static bool _isBossBattle;

    public UISprite colorBall;
    // 纯色的球
    public UISprite pureColorBall;
    public UILabel comboText;
    public UIPanel bloodPanel;
    public UIPanel colorHero;
    public UIPanel colorMonster;
    public UISprite powerBall;
    public UILabel menuLabel;
    public UISprite shieldSprite;
    public UILabel shieldLabel;
    public UIPanel bigBen;
    public UISprite skillSprite;
    public UILabel skillLabel;
    /// <summary>
    /// Clones of skillSprite and skillLabel that shieldCheck makes, one pair per buff icon.
    /// _resetShield destroys them all before each new layout, so the two lists stay the same
    /// length.
    /// </summary>
    private ArrayList _skillSprites = new ArrayList();
    private ArrayList _skillLabels = new ArrayList();

    /// <summary>
    /// Resting positions of shieldSprite and shieldLabel, recorded at the end of OnEnable.
    /// shieldCheck places every buff slot as an offset from these, so they must be recorded before
    /// the first shieldCheck.
    /// </summary>
    private Vector3 _spriteOrigin;
    private Vector3 _labelOrigin;

    public UIPanel particleDropCoin;
    /// <summary>
    /// Ten sprites that _removeGameObjectByComponent never destroys, even when one of them arrives
    /// as a callback object.
    /// </summary>
    public UISprite nothingSprite, nothingSprite2, nothingSprite3, nothingSprite4, nothingSprite5,
                    nothingSprite6, nothingSprite7, nothingSprite8, nothingSprite9, nothingSprite10;

    public UILabel battleInfoLabel;
    public UILabel resultLabel;

    public UILabel coinLabel;
    public UILabel gourdLabel;
    public UIPanel heroInfo;
    public UISprite attackEffect;
    public UIPanel timePanel;
    public UISprite topBox;
    /// <summary>
    /// Turns on the top-box animation in Update. _activeBoxCount counts frames, so the box switches
    /// between its open animation and its closed, shaking state every 120 frames.
    /// </summary>
    private bool _activeBox = false;
    private int _activeBoxCount;

    /// <summary>
    /// The ball grid, indexed [row][col]. Row 0 is drawn at the bottom because a ball's y grows
    /// with its row. Cells are null only between _doRemoveBalls and the refill done by _dropDown.
    /// </summary>
    private UISprite[][] _balls;
    /// <summary>
    /// Six hero slots: slots 0–4 mirror BattleTeam.Members and slot 5 holds the aider. A slot is
    /// null when its member or the aider is missing, so every loop over it skips nulls.
    /// </summary>
    private UIPanel[] _heros;
    private int _totalHeroAmount;
    /// <summary>
    /// _monsterAmount is the count of live monster panels in _monsters. The removal paths decrement
    /// it together with _monsters.Remove, and the lookups below only loop up to it.
    /// </summary>
    private int _monsterAmount;
    private ArrayList _monsters = new ArrayList();

    /// <summary>
    /// _showedCombo becomes true once a removed group could give power, meaning peach or a colour
    /// that an unfrozen hero uses. _comboList holds one combo label per removed group in removal
    /// order, so a label's index equals its group number.
    /// </summary>
    private bool _showedCombo;
    private ArrayList _comboList = new ArrayList();

    /// <summary>
    /// Counts the hits still awaited from the current AOE attack. _doAfterAttack counts it down and
    /// lets the attack chain go on only when it reaches zero.
    /// </summary>
    private int _aoeAttackFlag = 0;
    /// <summary>
    /// Set when poison kills a monster before the enemy phase. The removal chain in
    /// _removeMonstersInScreen then ends in _doPreMonsterTurn instead of running _preMonsterTurn
    /// again.
    /// </summary>
    private bool _beingSkillEffect = false;

    /// <summary>
    /// _heroAttackCount is the next hero slot that _doAttackMonsters2 examines. _heroAttackFinish
    /// makes sure the hand-off to the leader skill is scheduled only once per attack phase.
    /// </summary>
    private int _heroAttackCount = 0;
    private bool _heroAttackFinish = false;

    /// <summary>
    /// Dead monster panels waiting for their removal animation and drops. They are already taken
    /// out of _monsters.
    /// </summary>
    private ArrayList _removedMonsters = new ArrayList();

    /// <summary>
    /// An enemy skill sets _tmpBlockMode during the enemy phase, and the next _activeBall turns it
    /// into _blockMode. Block mode therefore covers exactly the following player move, and the
    /// _activeBall after that clears it.
    /// </summary>
    private bool _blockMode = false;
    private bool _tmpBlockMode = false;

    /// <summary>
    /// removeCount counts balls newly marked during one flood search. _totalGroup is the number of
    /// groups found in all erase passes of this move, and _currentGroup is the next group to
    /// process. _lastTotalGroup is the total before the latest pass; it turns that pass's
    /// zero-based removeIds into group numbers across the whole move.
    /// </summary>
    private int removeCount;
    private int _totalGroup;
    private int _currentGroup;
    private int _lastTotalGroup;

    /// <summary>
    /// Coins collected this battle, and the gourd count the battle started with. The label and
    /// GourdNum add the gourds dropped this battle to that starting count.
    /// </summary>
    private int _battleCoinAmount;
    private int m_battle_gourd_init_num;

    /// <summary>
    /// Music flags read by Update. _bmSwitch runs the cross-fade from the battle track to the boss
    /// track, _bmTune fades the playing track, and _bmTuneDown picks the direction of that fade.
    /// </summary>
    private bool _bmSwitch;
    private bool _bmTune;
    private bool _bmTuneDown;

    private AudioClip _sfxCombo;
    private AudioClip _sfxEnemyAttack;
    private AudioClip _sfxEnemyDead;
    private AudioClip _sfxDropCoin;
    private AudioClip _sfxOpenCoinBox;
    private AudioClip _sfxStartBattle;
    private AudioClip _sfxFinalBattle;
    private AudioClip _sfxHuluFlay;
    private AudioClip _sfxWin;
    private AudioClip _sfxLose;
    private AudioClip _sfxChangeBall;

    /// <summary>
    /// Static so that switchBgMusic can reach them. OnEnable picks them from this object's
    /// AudioSources by their priority value.
    /// </summary>
    private static AudioSource _battleBM;
    private static AudioSource _bossBM;

    /// <summary>
    /// The first two are priority values used only as markers to tell the two background
    /// AudioSources apart. removeIdNow is the removeId given to balls that are fading out and will
    /// be destroyed by _doRemoveBalls.
    /// </summary>
    private const int BattleBMPriority = 128;
    private const int BossBMPriority = 129;
    private const int removeIdNow = -999;

    /// <summary>
    /// Gourd and coin-box sprites dropped this battle. Each keeps a shown flag (IsShow or isShow),
    /// which _checkGourds and _checkCoinBox clear as they animate the sprites one by one.
    /// _particleBox holds the coin particle panels that _clearParticles destroys.
    /// </summary>
    private ArrayList _battleGourds = new ArrayList();
    private ArrayList _battleCoinBox = new ArrayList();
    public ArrayList _particleBox = new ArrayList();

    private HWBattleGuide _battleGuide = new HWBattleGuide();
    /// <summary>
    /// Guards the AOE counter, the dead-monster lists and the coin total.
    /// </summary>
    private object _lock = new object();

    /// <summary>
    /// Saves and restores an unfinished or finished battle. It is created in OnEnable before
    /// anything else reads saved state.
    /// </summary>
    private BattleDataSave m_sava_date;
    #endregion

    #region singleton
    static HWColorBallBoard static_ColorBallBoard = null;

    public static HWColorBallBoard Shared
    {
        get { return static_ColorBallBoard; }
    }

    /// <summary>
    /// Returns null when no board exists, unlike the other static members.
    /// </summary>
    public static BattleDirector BattleDirector
    {
        get
        {
            if (static_ColorBallBoard == null)
            {
                return null;
            }

            return static_ColorBallBoard._battleDirector;
        }
    }

    /// <summary>
    /// Registers this instance as the shared board before OnEnable runs. It also fades the panel in
    /// from alpha 0 to 1 over 0.2 seconds.
    /// </summary>
    private void Awake()
    {
        static_ColorBallBoard = this;
        HWHero.ResetCanTouch();
        HWAnimationTools.UIPanelAlphaChange(gameObject, 0.0f, 1.0f, 0.2f);
    }

    /// <summary>
    /// Clears the shared reference so static helpers no longer reach a destroyed board.
    /// </summary>
    private void OnDestroy()
    {
        static_ColorBallBoard = null;
    }

    public UISprite[][] getBalls()
    {
        return _balls;
    }
    #endregion

    #region attribute
    /// <summary>
    /// Cleared while a damage skill plays (see _doPerformSkillForHero). It is set back when the
    /// skill's results are resolved or when the last dead monster leaves the removal list.
    /// </summary>
    private bool _canPlay = true;

    public bool canPlay
    {
        get { return _canPlay; }
        set { _canPlay = value; }
    }

    public ArrayList monsters
    {
        get { return _monsters; }
        set { _monsters = value; }
    }

    public UIPanel[] heros
    {
        get { return _heros; }
        set { _heros = value; }
    }

    public BattleDirector battleDirector
    {
        get { return _battleDirector; }
        set { _battleDirector = value; }
    }
    #endregion

    #region customer method
    /// <summary>
    /// Scheduled by _showBattleInfo when the first stage starts. Setting _bmTune while _bmTuneDown
    /// is false makes Update raise the track volume by 0.01 per frame until it reaches 1.
    /// </summary>
    private void _playBM()
    {
        _bmTune = true;
        if (GameSettingTool.SharedInstance.BackgroundMusic == GameSettingValue.ON)
        {
            _battleBM.Play();
        }
    }

    /// <summary>
    /// Used when the saved data says the battle already ended. The stage is treated as cleared and
    /// the win screen runs, and that sends the finish request.
    /// </summary>
    private void RecoveryBattleDone()
    {
        _battleDirector.clearCurrentStage = true;
        _doShowGameOver();
    }

    /// <summary>
    /// Serialises the team for saving. For each slot it writes a cooldown (999 for an empty slot or
    /// a monster with no skill class), a perform count (0 when empty) and a buff text. A buff text
    /// is the skills' String values joined by ',' or the word null, and slots are joined by
    /// '&amp;'. With three slots where only the second has skills A and B, the buff text is
    /// null&amp;A,B&amp;null. The ref parameters are replaced with new arrays and a new builder.
    /// </summary>
    public static void TeamCdsAndPerformsAndBuff(ref int[] cds, ref int[] performs, ref System.Text.StringBuilder team_buff)
    {
        UIPanel[] panels = static_ColorBallBoard._heros;
        int length = panels.Length;
        cds = new int[length];
        performs = new int[length];
        team_buff = new System.Text.StringBuilder();
        for (int i = 0; i < length; i++)
        {
            if(panels[i] == null){
                cds[i] = 999;
                performs[i] = 0;
                team_buff.Append("null");
            }else{
                HWHero hero = panels[i].GetComponent<HWHero>();
                BattleMonster bm = hero.battleMonster;
                if(bm.Monster.MonsterClass.SkillClass == null){
                    cds[i] = 999;
                }else{
                    cds[i] = bm.CurrentSkillCd;
                }
                performs[i] = hero.CurrentTurnHasPerform;
                IList<BattleSkill> bss = hero.battleMonster.ReceivedBattleSkills;
                if(bss == null || bss.Count == 0){
                    team_buff.Append("null");
                }else{
                    for(int j = 0, jend = bss.Count; j < jend; j++){
                        team_buff.Append(bss[j].String);
                        if(j != jend - 1){
                            team_buff.Append(',');
                        }
                    }
                }
            }
            if(i != length-1){
                team_buff.Append('&');
            }
        }
        Debug.Log("save team buff:" + team_buff.ToString());
    }

    /// <summary>
    /// Reverses the save format. Each non-empty slot gets its cooldown back, but only when it has a
    /// skill class. Unless its part is the word null, it also gets a new list of BattleSkill built
    /// from the comma-separated pieces. Performs are not restored here.
    /// </summary>
    public static void SetTeamCdsAndReceivesSkills(int[] cds, string team_buff)
    {
        UIPanel[] panels = static_ColorBallBoard._heros;
        int length = panels.Length;
        // Splitting needs one '&'-separated part per hero slot, so the text must come from
        // TeamCdsAndPerformsAndBuff with the same slot count. A ',' or '&' inside a skill's String
        // would shift the parts.
        string[] buffs = team_buff.Split('&');
        for (int i = 0; i < length; i++)
        {
            if(panels[i] != null){
                HWHero hero = panels[i].GetComponent<HWHero>();
                BattleMonster bm = hero.battleMonster;
                if(bm.Monster.MonsterClass.SkillClass != null){
                    bm.CurrentSkillCd = cds[i];
                }
                if(buffs[i] != null && !buffs[i].Equals("null")){
                    IList<BattleSkill> bss = new List<BattleSkill>();
                    string[] skillBuffs = buffs[i].Split(',');
                    foreach(string bufflet in skillBuffs){
                        bss.Add(new BattleSkill(bufflet));
                    }
                    bm.ReceivedBattleSkills = bss;
                }
            }
        }
    }

    /// <summary>
    /// Reading adds every gourd sprite dropped this battle to the starting count, while
    /// _updateBattleGourdLabel counts only the ones already collected. Setting replaces the
    /// starting count and refreshes the label.
    /// </summary>
    public static int GourdNum
    {
        get
        {
            return static_ColorBallBoard.m_battle_gourd_init_num + static_ColorBallBoard._battleGourds.Count;
        }
        set
        {
            static_ColorBallBoard.m_battle_gourd_init_num = value;
            static_ColorBallBoard._updateBattleGourdLabel();
        }
    }

    /// <summary>
    /// The setter overwrites the total and then calls _updateBattleCoinBox(0), which only redraws
    /// the label.
    /// </summary>
    public static int Coin
    {
        get
        {
            return static_ColorBallBoard._battleCoinAmount;
        }
        set
        {
            static_ColorBallBoard._battleCoinAmount = value;
            static_ColorBallBoard._updateBattleCoinBox(0);
        }
    }

    /// <summary>
    /// Uses the same cooldown rules as TeamCdsAndPerformsAndBuff: 999 for empty slots and for
    /// monsters without a skill. The setter indexes value by slot, so it needs one entry per hero
    /// slot; it leaves empty and skill-less slots unchanged.
    /// </summary>
    public static int[] TeamCds
    {
        get
        {
            UIPanel[] panels = static_ColorBallBoard._heros;
            int length = panels.Length;
            int[] cds = new int[length];
            for (int i = 0; i < length; i++)
            {
                if (panels[i] == null)
                {
                    cds[i] = 999;
                }
                else
                {
                    HWHero hero = panels[i].GetComponent<HWHero>();
                    BattleMonster bm = hero.battleMonster;
                    if (bm.Monster.MonsterClass.SkillClass == null)
                    {
                        cds[i] = 999;
                    }
                    else
                    {
                        cds[i] = bm.CurrentSkillCd;
                    }
                }
            }
            return cds;
        }
        set
        {
            UIPanel[] panels = static_ColorBallBoard._heros;
            int length = panels.Length;
            for (int i = 0; i < length; i++)
            {
                if (panels[i] != null)
                {
                    HWHero hero = panels[i].GetComponent<HWHero>();
                    BattleMonster bm = hero.battleMonster;
                    if (bm.Monster.MonsterClass.SkillClass != null)
                    {
                        bm.CurrentSkillCd = value[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the scene background from Substage.Bg, which indexes the eight-entry table, and posts
    /// the chosen entry as a notice. The board does not draw the background itself.
    /// </summary>
    void Start()
    {
        string[] substageBlocks = new string[8] { string.Empty, "土", "火", "水", "木", "光", "暗", "天桥" };

        HWNoticeCenter.SharedInstance.PostNotice("选择副本背景", substageBlocks[_battleField.Substage.Bg]);
    }

    /// <summary>
    /// Builds the whole battle in this order: sound clips, the two music sources, a fresh
    /// BattleDirector, the saved-state check, then heroes, blood bar and balls. Last, it schedules
    /// _showBattleInfo to start the first stage. Ball touch stays off until _activeBall.
    /// </summary>
    private void OnEnable()
    {
        Input.multiTouchEnabled = false;
        _sfxCombo = Resources.Load("Sounds/Combo升调声") as AudioClip;
        _sfxEnemyAttack = Resources.Load("Sounds/队伍受到攻击声_2") as AudioClip;
        _sfxEnemyDead = Resources.Load("Sounds/怪物消失声") as AudioClip;
        _sfxDropCoin = Resources.Load("Sounds/掉金币声") as AudioClip;
        _sfxOpenCoinBox = Resources.Load("Sounds/钱箱子") as AudioClip;
        _sfxStartBattle = Resources.Load("Sounds/开始战斗") as AudioClip;
        _sfxFinalBattle = Resources.Load("Sounds/决战") as AudioClip;
        _sfxHuluFlay = Resources.Load("Sounds/hulu_fly") as AudioClip;
        _sfxChangeBall = Resources.Load("Sounds/bou") as AudioClip;

        // The battle and boss tracks are told apart only by AudioSource.priority (128 and 129),
        // and any other source is ignored. Both must be on this object for the fades in Update and
        // for switchBgMusic.
        AudioSource[] sources = gameObject.GetComponents<AudioSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            if (sources[i].priority == BattleBMPriority)
            {
                _battleBM = sources[i];
            }
            else if (sources[i].priority == BossBMPriority)
            {
                _bossBM = sources[i];
            }
        }

        // Battle totals are reset before the saved state is read.
        _battleCoinAmount = 0;
        _battleGourds.Clear();
        _battleCoinBox.Clear();

        // reset runs after Team and BattleField are set. maxStage is then taken from the
        // substage's turn count.
        _battleDirector = new BattleDirector();
        _battleDirector.BattleField = _battleField;
        _battleDirector.Team = LoginUser.Instance.Team;
        _battleDirector.reset();

        _battleDirector.maxStage = _battleField.Substage.TotalTurn;

        // If the save says the battle already finished, the board skips building heroes, balls and
        // monsters and goes straight to the win screen.
        m_sava_date = new BattleDataSave();
        if (m_sava_date.BattleHasDone)
        {
            RecoveryBattleDone();
            return;
        }

        // Turn 0 sizes the first stage. _showBattleInfo replaces this count for each stage it
        // advances to.
        _battleDirector.currentMonsterAmount = _battleField.Turns[0].BattleMonsters.Length;

        _battleDirector.BallBoard = this;

        _battleGuide.board = this;
        UIShelterTools.userData = gameObject;

        // Needs the director and its team, because the move time comes from
        // GetBallBoardMovingTimeWithLeader.
        _initBallMovingTime();

        _battleDirector.StartBattle();

        _effectShow = new HWEffectShow();
        _effectShow.go = gameObject;

        HWBattleMenu bm = menuLabel.GetComponent<HWBattleMenu>();
        bm.totalBattle = _battleDirector.maxStage;

        // The order matters. _makeHeros restores saved cooldowns and buffs into the hero slots,
        // _makeBloodBar restores HP before reading it, and _makeBalls restores the saved layout
        // after the random fill.
        _makeHeros();
        _makeBloodBar();
        _makeBalls();

        HWColorBall.canTouch = false;

        // The stage sequence starts here after roundNormalInterval.
        HWUtil.performMethodAfterDelay(gameObject, "_showBattleInfo", null, HWConstant.roundNormalInterval);
        _spriteOrigin = shieldSprite.transform.localPosition;
        _labelOrigin = shieldLabel.transform.localPosition;
    }

    /// <summary>
    /// Runs three per-frame jobs: the boss music cross-fade, the single-track fade in or out, and
    /// the blinking top box.
    /// </summary>
    private void Update()
    {
        //强制垃圾回收
        if (Time.frameCount % 60 == 0)
        {
            System.GC.Collect();
        }

        // A cross-fade in three phases, checked in order each frame. First the battle track drops
        // 0.02 per frame, which takes 50 frames from 1.0; at 0 it stops and mutes, and the boss
        // track is unmuted and started. The boss track then rises 0.01 per frame (100 frames from
        // 0) until it reaches 1, and the switch ends.
        if (_bmSwitch)
        {
            if (!_bossBM.mute && _bossBM.volume >= 1.0f)
            {
                _bossBM.volume = 1.0f;

                _bmSwitch = false;
            }
            else if (_battleBM.volume > 0.0f)
            {
                _battleBM.volume -= 0.02f;
                if (_battleBM.volume <= 0.0f)
                {
                    _battleBM.volume = 0.0f;
                    _battleBM.mute = true;
                    _battleBM.Stop();

                    _bossBM.mute = false;
                    _bossBM.Play();

                }
            }
            else 
            {
                _bossBM.volume += 0.01f;
            }
        }

        // Fades whichever track is audible: the boss track once it is unmuted, otherwise the
        // battle track. At 0.01 per frame a full fade takes 100 frames, and the flag clears at 0
        // or at 1.
        if (_bmTune)
        {
            AudioSource source = _battleBM;
            if (!_bossBM.mute)
            {
                source = _bossBM;
            }

            if (_bmTuneDown)
            {
                if (source.volume > 0.0f)
                {
                    source.volume -= 0.01f;
                    if (source.volume <= 0.0f)
                    {
                        source.volume = 0.0f;

                        _bmTune = false;
                    }
                }
            }
            else
            {
                if (source.volume < 1.0f)
                {
                    source.volume += 0.01f;
                    if (source.volume >= 1.0f)
                    {
                        source.volume = 1.0f;

                        _bmTune = false;
                    }
                }
            }
        }

        // _activeBoxCount starts at 0, so the box toggles on the first frame and then every 120
        // frames. A running open animation switches to the closed sprite with a shake; anything
        // else switches back to the open animation.
        if (_activeBox)
        {
            HWSpriteAnimation ha = topBox.GetComponent<HWSpriteAnimation>();
            if (_activeBoxCount % 120 == 0)
            {
                _activeBoxCount = 0;
                if (ha.mPrefix.Equals("icon_box2_"))
                {
                    ha.namePrefix = "icon_box2_close";
                    ha.Reset();

                    HWAnimationTools.ShakeCross(topBox.gameObject, 4.0f, 0.7f);
                }
                else if (_activeBox)
                {
                    ha.namePrefix = "icon_box2_";
                    ha.Reset();
                }
            }
            _activeBoxCount++;
        }
        else
        {
            _activeBoxCount = 0;
        }
    }

    /// <summary>
    /// Stops the blinking that _makeMonsters started and leaves the box on its closed sprite.
    /// </summary>
    private void _stopBoxAnim()
    {
        _activeBox = false;
        _activeBoxCount = 0;
        HWSpriteAnimation ha = topBox.GetComponent<HWSpriteAnimation>();
        ha.Reset();
        ha.namePrefix = "icon_box2_close";
        topBox.spriteName = "icon_box2_close";
    }

    public Object InstantiateObject(Object obj)
    {
        return Object.Instantiate(obj);
    }

    private void _checkHeroSkillCanDo()
    {
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();
            hero.skillReadyCheck();
        }
    }

    /// <summary>
    /// Lets each hero recheck whether it is frozen. It also runs after enemy skills that freeze
    /// members.
    /// </summary>
    private void _checkHeroReceiveSkills()
    {
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();
            hero.checkFreesed();
        }
    }

    private void _setDownAllHero()
    {
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();
            hero.setDown();
        }
    }

    private void _checkMonsterStatus()
    {
        for (int i = 0; i < _monsterAmount; i++)
        {
            if (_monsters[i] == null)
            {
                continue;
            }
            HWMonster monster = ((UIPanel)_monsters[i]).GetComponent<HWMonster>();
            monster.statCheck();
        }
    }

    /// <summary>
    /// Tween callback from preChangeBall and randomChangeBall. obj is the ball, and its new type is
    /// already set, so the sprite name is rebuilt from that type and the ball returns to full
    /// opacity.
    /// </summary>
    private void _changeBall(Object obj)
    {
        UISprite ball = ((Component)obj).gameObject.GetComponent<UISprite>();
        HWColorBall hwColorBall = ball.GetComponent<HWColorBall>();
        ball.spriteName = "ball_" + (int)hwColorBall.getBallType();
        ball.MakePixelPerfect();

        HWTools.PlaySound(_sfxChangeBall, false);

        HWTransform.transformColor(ball.gameObject,
                                    HWConstant.animNormalDuration,
                                    new Color(1.0f, 1.0f, 1.0f, 1.0f));
    }

    /// <summary>
    /// Converts every ball of one type to another in the model at once. Each converted ball then
    /// scales to 1 and dims to half alpha, and when its scale tween ends, _changeBall swaps the
    /// sprite. _monsterTurn calls this for enemy skills whose effect is DiamondChange_EnhanceHp.
    /// </summary>
    public void preChangeBall(ElementProperty theFrom, ElementProperty theTo)
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                if (hwColorBall.getBallType() != theFrom)
                {
                    continue;
                }
                hwColorBall.setBallType(theTo);
                HWTransform.transformScale(_balls[i][j].gameObject,
                                            HWConstant.animNormalDuration,
                                            new Vector3(1.0f, 1.0f, 1.0f),
                                            UITweener.Style.Once,
                                            UITweener.Method.Linear,
                                            "_changeBall",
                                            gameObject);
                HWTransform.transformColor(_balls[i][j].gameObject,
                                            HWConstant.animNormalDuration,
                                            new Color(1.0f, 1.0f, 1.0f, 0.5f));
            }
        }
    }

    /// <summary>
    /// Re-rolls every ball. All balls are first marked invalid so _getRandomBall ignores the old
    /// layout. The grid is walked row by row from the bottom, and each ball is validated right
    /// after its re-roll. So only balls below and to the left of the current one can make
    /// _getRandomBall reject a type.
    /// </summary>
    public void randomChangeBall()
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                hwColorBall.isVaild = false;
            }
        }

        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                int type = _getRandomBall(_battleField.Substage.BallType, i, j);
                hwColorBall.setBallType((ElementProperty)type);
                hwColorBall.isVaild = true;

                HWTransform.transformScale(_balls[i][j].gameObject,
                                            HWConstant.animNormalDuration,
                                            new Vector3(1.0f, 1.0f, 1.0f),
                                            UITweener.Style.Once,
                                            UITweener.Method.Linear,
                                            "_changeBall",
                                            gameObject);
                HWTransform.transformColor(_balls[i][j].gameObject,
                                            HWConstant.animNormalDuration,
                                            new Color(1.0f, 1.0f, 1.0f, 0.5f));
            }
        }
    }

    /// <summary>
    /// sec is divided by 1000 in integer arithmetic before it reaches the clock, so 2500 shows a
    /// 2-second countdown. The clock calls cancelFreeseMoving on this board when it finishes.
    /// </summary>
    public void freeseMoving(int sec)
    {
        HWColorBall.notifyFreeseTimeSkill();

        NGUITools.SetActive(bigBen.gameObject, true);
        HWBigBen hb = bigBen.GetComponent<HWBigBen>();
        hb.play(sec / 1000, gameObject, "cancelFreeseMoving");
    }

    /// <summary>
    /// Ends the frozen-time skill. The clock is hidden, each ball is laid down and the skill is
    /// stopped. The move is then resolved through notifyBoardPlay, as if the player had released a
    /// ball.
    /// </summary>
    public void cancelFreeseMoving()
    {
        NGUITools.SetActive(bigBen.gameObject, false);

        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                hwColorBall._layDownBall();
            }
        }

        HWColorBall.stopFreeseTimeSkill();

        notifyBoardPlay();
    }

    /// <summary>
    /// Marks every ball of type ep that is not already enhanced. _removeNearBalls counts these
    /// HasPlus balls per group and passes the count to BattleDirector.Erase.
    /// </summary>
    public void changeEnhanceDiamond(ElementProperty ep)
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                if (hwColorBall.getBallType() == ep && !hwColorBall.HasPlus)
                {
                    hwColorBall.HasPlus = true;
                    HWTransform.transformColor(hwColorBall.gameObject,
                                                HWConstant.animNormalDuration,
                                                new Color(1.0f, 1.0f, 1.0f, 1.0f));
                }
            }
        }
    }

    /// <summary>
    /// Tints every ball with a colour for its type over activeBallDuration, and white for any other
    /// type. It is called with _tmpBlockMode set, so the next _activeBall skips its whitening pass
    /// and the tint stays for that move.
    /// </summary>
    private void _changeBlackWorld()
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                switch (hwColorBall.getBallType())
                {
                    case ElementProperty.Fire:
                        color = new Color(0.45098039215686278f, 0.45882352941176474f, 0.66666666666666663f, 1.0f);
                        break;

                    case ElementProperty.Wood:
                        color = new Color(0.19607843137254902f, 0.39215686274509803f, 0.19607843137254902f, 1.0f);
                        break;

                    case ElementProperty.Water:
                        color = new Color(0.0f, 0.30588235294117649f, 1.0f, 1.0f);
                        break;

                    case ElementProperty.Lighting:
                        color = new Color(1.0f, 0.58823529411764708f, 0.0f, 1.0f);
                        break;

                    case ElementProperty.Darkness:
                        color = new Color(1.0f, 0.27058823529411763f, 1.0f, 1.0f);
                        break;

                    case ElementProperty.Peach:
                        color = new Color(0.62745098039215685f, 1.0f, 0.62745098039215685f, 1.0f);
                        break;

                    default:
                        color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                        break;
                }

                HWTransform.transformColor(_balls[i][j].gameObject,
                                            HWConstant.activeBallDuration,
                                            color);
            }
        }
    }

    /// <summary>
    /// Opens the player's move. It promotes pending block mode, restores ball colour unless
    /// blocked, and drives the guide steps that wait for a move. It then enables ball and hero
    /// touch and refreshes buffs, skill readiness, monster status and freezes. It does nothing when
    /// no monster is on screen.
    /// </summary>
    private void _activeBall()
    {
        if (_monsterAmount <= 0)
        {
            Debug.Log("MonsterAmount equals Zero, ignore the activeBall!");
            return;
        }

        // A block request from the enemy phase lasts exactly one move. Here it becomes _blockMode
        // and is consumed, and the next call without a request turns block mode off again.
        if (_tmpBlockMode)
        {
            _blockMode = true;
            _tmpBlockMode = false;
        }
        else
        {
            _blockMode = false;
        }

        if (!_blockMode)
        {
            for (int i = 0; i < HWConstant.row; i++)
            {
                for (int j = 0; j < HWConstant.col; j++)
                {
                    HWTransform.transformColor(_balls[i][j].gameObject,
                                            HWConstant.activeBallDuration,
                                            new Color(1.0f, 1.0f, 1.0f, 1.0f));
                }
            }
        }

        if (!_battleGuide.isGuideFinish())
        {
            if (_battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_Welcome || _battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_Money
                || _battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_Gourd || _battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_Each
                || _battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_Round || _battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_BasicAttack_1
                || _battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_BasicAttack_2 || _battleGuide.currentBattleStep() == GuideStep.LearnKill_MoveBall_GetGourd
                || _battleGuide.currentBattleStep() == GuideStep.LearnTeam_MoveBall_AllAttack || _battleGuide.currentBattleStep() == GuideStep.LearnComposit_MoveBall_ProBlood_1
                || _battleGuide.currentBattleStep() == GuideStep.LearnComposit_MoveBall_ProBlood_2) 
            {
                _battleGuide.performGuide();
            }

            else if (_battleGuide.currentBattleStep() == GuideStep.LearnSkill_MoveBall_UseSkill)
            {
                // In the skill lesson, the first hero's skill cooldown is forced to 0 so the guide
                // can ask for the skill to be used.
                HWHero hero = _heros[0].GetComponent<HWHero>();
                hero.battleMonster.CurrentSkillCd = 0;
                _battleGuide.performGuide();
            }
        }

        HWColorBall.canTouch = true;
        _touchForHero(true);

        // shieldCheck rebuilds the buff icons from BattleTeam.ReceivedBattleSkills, so counts
        // changed during the enemy phase show up before the move.
        shieldCheck();
        _checkHeroSkillCanDo();
        _checkMonsterStatus();
        _checkHeroReceiveSkills();
    }

    /// <summary>
    /// Ends touch for balls and heroes. Passing changeAlpha as false keeps the balls at full
    /// colour, which notifyBoardPlay needs while the erase animation runs.
    /// </summary>
    private void _inactiveBall(bool changeAlpha = true)
    {
        if (changeAlpha)
        {
            for (int i = 0; i < HWConstant.row; i++)
            {
                for (int j = 0; j < HWConstant.col; j++)
                {
                    HWTransform.transformColor(_balls[i][j].gameObject,
                                                HWConstant.activeBallDuration,
                                                new Color(1.0f, 1.0f, 1.0f, 0.5f));
                }
            }
        }

        HWColorBall.canTouch = false;
        _touchForHero(false);
    }

    // 所有球消失到背景中
    private void _fadeOutAllBalls(string callbackFunc)
    {
        // Fades every ball to transparent over twice activeBallDuration and disables touch. Only
        // the last ball, at the top right of the grid, carries callbackFunc, so the callback runs
        // once, when that fade ends.
        string invokeMethod = null;
        GameObject invokeObject = null;
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                if (i == HWConstant.row - 1 && j == HWConstant.col - 1)
                {
                    invokeMethod = callbackFunc;
                    invokeObject = gameObject;
                    Debug.Log("=====> invoke " + invokeMethod);
                }
                HWTransform.transformColor(_balls[i][j].gameObject,
                                            HWConstant.activeBallDuration * 2,
                                            new Color(1.0f, 1.0f, 1.0f, 0.0f),
                                            UITweener.Style.Once,
                                            UITweener.Method.Linear,
                                            invokeMethod,
                                            invokeObject);
            }
        }
        HWColorBall.canTouch = false;
    }

    /// <summary>
    /// The game-over path for both outcomes. Heroes are set down at once, and _doShowGameOver runs
    /// when the last ball has faded.
    /// </summary>
    private void _showGameOver()
    {
        _fadeOutAllBalls("_doShowGameOver");  //invoke after a ... sec
        _setDownAllHero();              //down all hero, then tell them back...    
    }

    #region Music Method
    private void _playWinEffect()
    {
        HWTools.PlaySound(_sfxWin, false);
    }

    private void _playLoseEffect()
    {
        HWTools.PlaySound(_sfxLose, false);
    }
    #endregion

    /// <summary>
    /// Shows the result once the board has faded. A win turns the music down, starts the win
    /// effects, ends the battle in the director and sends the finish request after four
    /// showInfoDuration periods. A loss asks about reviving after the same delay. Either way, the
    /// result sound plays after 1 second.
    /// </summary>
    private void _doShowGameOver()
    {
        if (GameSettingTool.SharedInstance.BackgroundMusic == GameSettingValue.ON)
        {
            _bmTuneDown = true;
            _bmTune = true;
        }

        resultLabel.color = Color.clear;
        // clearCurrentStage is the only win test here. _monsterTurn and RecoveryBattleDone set it
        // directly.
        if (_battleDirector.clearCurrentStage)
        {//胜利
            Color color = Color.green;
            resultLabel.text = "战 斗 胜 利";
            resultLabel.transform.localPosition = new Vector3(0, 350.0f, -9.0f);
            HWTransform.transformColor(resultLabel.gameObject, HWConstant.showInfoDuration * 2, color);

            HWUtil.performMethodAfterDelay(gameObject, "_sendFinishRequest", null, HWConstant.showInfoDuration * 4);

            _battleDirector.EndBattle();

            #region Particle操作
            WinStars.Play();
            #endregion

            #region Sound操作
            _sfxWin = Resources.Load("Sounds/win") as AudioClip;

            HWUtil.performMethodAfterDelay(gameObject, "_playWinEffect", null, 1.0F);
            #endregion
        }
        else
        {
            Color color = Color.red;
            resultLabel.text = "战 斗 失 败";
            resultLabel.transform.localPosition = new Vector3(0, -190.0f, -9.0f);
            HWTransform.transformColor(resultLabel.gameObject, HWConstant.showInfoDuration * 2, color);

            //复活询问框
            HWUtil.performMethodAfterDelay(gameObject, "_reviveQuestion", null, HWConstant.showInfoDuration * 4);

            #region Sound操作
            _sfxLose = Resources.Load("Sounds/lose") as AudioClip;

            HWUtil.performMethodAfterDelay(gameObject, "_playLoseEffect", null, 1.0F);
            #endregion
        }
    }

    /// <summary>
    /// The revive prompt. The yes handler checks the player's gold, and the no handler ends the
    /// battle as a loss.
    /// </summary>
    private void _reviveQuestion()
    {
        HWNoticeWindowTool.ShowNoticeTwoButton("系统提示",
                                                "很遗憾，您战败了，消耗一个仙石可以继续战斗，是否要继续？",
                                                "继续",
                                                "放弃",
                                                _reviveQuestionY,
                                                _reviveQuestionN);
    }

    /// <summary>
    /// Only the presence of gold is checked here. The server's ReviveResponse decides the outcome,
    /// and a failed response leads to the same store prompt.
    /// </summary>
    private void _reviveQuestionY()
    {
        if (LoginUser.Instance.Gold > 0)
        {
            _sendReviveRequest();
        }
        else
        {
            _showStoreQuestion();
        } 
    }

    /// <summary>
    /// Giving up ends the turn and the battle in the director before the finish request is sent.
    /// That request then reports Fail, because clearCurrentStage is false.
    /// </summary>
    private void _reviveQuestionN()
    {
        _battleDirector.EndTurn();
        _battleDirector.EndBattle();
        _sendFinishRequest();
    }

    /// <summary>
    /// Moves each ball up by a full board height (ballEdgeLen × row), sets it to half alpha and
    /// eases it back down over downDropDuration. The drop target is read before the shift, so each
    /// ball ends exactly where it was.
    /// </summary>
    private void _reDropAllBall()
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                Vector3 position = _balls[i][j].transform.localPosition;
                _balls[i][j].transform.localPosition += new Vector3(0, HWConstant.ballEdgeLen * HWConstant.row, 0.0f);
                _balls[i][j].alpha = 0.5f;
                HWTransform.transformPosition(_balls[i][j].gameObject,
                                                HWConstant.downDropDuration,
                                                position,
                                                UITweener.Style.Once,
                                                UITweener.Method.EaseOut);
            }
        }
    }

    /// <summary>
    /// Runs after a successful revive. The music fades back in, the balls drop in again, the
    /// director revives the team and the blood bar is refilled to MaxHp. _activeBall waits two drop
    /// durations so the balls have landed first.
    /// </summary>
    private void _continueAfterGameOver()
    {
        if (GameSettingTool.SharedInstance.BackgroundMusic == GameSettingValue.ON)
        {
            _bmTuneDown = false;
            _bmTune = true;
        }

        resultLabel.color = Color.clear;
        
        _reDropAllBall();
        _battleDirector.Revive();

        // The blood bar's entries are cleared and its current power is set to MaxHp before refresh
        // draws it.
        HWBloodBar hb = bloodPanel.GetComponent<HWBloodBar>();
        hb.clearBloods();
        hb.currentPower = battleDirector.BattleTeam.MaxHp;
        hb.refresh(true, Vector3.zero);

        HWUtil.performMethodAfterDelay(gameObject, "_activeBall", null, HWConstant.downDropDuration * 2);
    }

    /// <summary>
    /// Coroutines here are started by name, so _doSendFinishRequest must keep that name.
    /// </summary>
    private void _sendFinishRequest()
    {
        StartCoroutine("_doSendFinishRequest");
    }

    /// <summary>
    /// Builds the finish request from several parts. It uses the aider's user and monster ids when
    /// there is an aider monster, the result from clearCurrentStage, the team, and the saved fight
    /// text.
    /// </summary>
    private IEnumerator _doSendFinishRequest()
    {
        int aiderUserId = 0;
        int aiderMonsterId = 0;
        Monster aider = _battleDirector.BattleTeam.Aider.Monster;
        if (aider != null)
        {
            aiderUserId = aider.UserId;
            aiderMonsterId = aider.MonsterId;
        }

        // An aid item replaces the user id, while the monster id still comes from the aider
        // monster, if there is one.
        if (_battleDirector.BattleTeam.Team.AidItem != null)
        {//助战物品
            aiderUserId = _battleDirector.BattleTeam.Team.AidItem.User.UserId;
        }

        BattleFinishRequest request = BattleFinishRequest.Request(LoginUser.Instance,
                                                                    _battleField.BattleId,
                                                                    _battleDirector.clearCurrentStage ? FinishResult.Clear : FinishResult.Fail,
                                                                    _battleField.Substage.StageId,
                                                                    aiderUserId,
                                                                    aiderMonsterId,
                                                                    _battleDirector.BattleTeam,
                                                                    m_sava_date.FightStr);

        // Drops are listed for every monster of every turn, dead or not. The request gets one
        // DropData per BattleMonster, in turn order.
        IList<DropData> drops = new List<DropData>();
        foreach (BattleTurn bt in _battleField.Turns)
        {
            foreach (BattleMonster monster in bt.BattleMonsters)
            {
                DropData drop = new DropData();
                drop.DropCoin = monster.DropCoin;
                drop.DropClassId = monster.DropClassId;
                drop.DropRank = monster.DropRank;
                //expand
                drop.DropHpPlus = monster.DropHpPlus;
                drop.DropDpPlus = monster.DropDpPlus;
                drop.DropRpPlus = monster.DropRpPlus;
                drop.DropCoinboxCoin = monster.DropCoinboxCoin;
                drops.Add(drop);
            }
        }

        lock (this)
        {
            request.DropDatas = drops;
        }
        
        // The SelrirexClient enumerator is returned directly, so StartCoroutine runs the request.
        return SelrirexClient.Instance.SendRequest(request, this);
    }

    private void _sendReviveRequest()
    {
        StartCoroutine("_doSendReviveRequest");
    }

    private IEnumerator _doSendReviveRequest()
    {
        ReviveRequest request = ReviveRequest.Request(LoginUser.Instance);
        return SelrirexClient.Instance.SendRequest(request, this);
    }

    /// <summary>
    /// The stage banner. It starts the director's turn, shows either the boss banner or the stage
    /// counter, and after roundSwitchInterval passes on the method name it was given. That name
    /// arrives as HWParameter.userData on obj, which is how HWUtil.performMethodAfterDelay delivers
    /// its argument here.
    /// </summary>
    private void _showStageInfo(Object obj)
    {
        Debug.Log("设置关卡数据_showStageInfo");
        _battleDirector.StartTurn();

        battleInfoLabel.color = Color.clear;
        Color orignColor;
        // The boss banner needs the guide finished and more than one stage. Otherwise the counter
        // shows currentStage + 1, so stage index 1 of 3 reads 2 / 3.
        if (_battleDirector.isBoss && _battleGuide.isGuideFinish() && _battleDirector.maxStage > 1)
        {
            ScreenLight.BattleRedAlert();

            orignColor = Color.red;
            Vector3 vecc = battleInfoLabel.transform.localScale;
            battleInfoLabel.transform.localScale = new Vector3(180, 180, vecc.z);
            battleInfoLabel.text = "- 决战 -";
            HWTools.PlaySound(_sfxFinalBattle, false);
            HWTransform.transformScale(battleInfoLabel.gameObject,
                                        HWConstant.showInfoDuration,
                                        vecc,
                                        UITweener.Style.Once,
                                        UITweener.Method.EaseIn);
        }
        else
        {
            orignColor = Color.white;
            battleInfoLabel.text = "战斗 " + (_battleDirector.currentStage + 1) + " / " + _battleDirector.maxStage;
        }
        HWTransform.transformColor(battleInfoLabel.gameObject, HWConstant.showInfoDuration, orignColor);

        HWParameter parameter = ((Component)obj).gameObject.GetComponent<HWParameter>();
        HWUtil.performMethodAfterDelay(gameObject,
                                        "_invokeAfterShowStageInfo",
                                        parameter.userData,
                                        HWConstant.roundSwitchInterval);
    }

    /// <summary>
    /// Hides the banner and calls the method named in the parameter (here _makeMonsters) 0.1
    /// seconds later.
    /// </summary>
    private void _invokeAfterShowStageInfo(Object obj)
    {
        battleInfoLabel.color = Color.clear;
        HWParameter parameter = ((Component)obj).gameObject.GetComponent<HWParameter>();
        HWUtil.performMethodAfterDelay(gameObject, (string)parameter.userData, null, 0.1f);
    }

    /// <summary>
    /// Spawns the stage's monsters. If gourds were dropped earlier and the box is idle, it also
    /// starts the box blinking in Update.
    /// </summary>
    private void _makeMonsters()
    {
        Debug.Log("显示怪物_makeMonsters");
        _doMakeMonsters();

        if (_battleGourds.Count > 0 && !_activeBox)
        {
            _activeBoxCount = 0;
            _activeBox = true;
        }
    }

    /// <summary>
    /// Creates a panel for each living monster of the current stage and lays them out side by side.
    /// Then it either ends the battle, if the team has no blood, or opens the move with
    /// _activeBall.
    /// </summary>
    private void _doMakeMonsters()
    {
        // Starts as the full count of the stage's monsters so the loop visits each one. Once dead
        // monsters have been skipped, it is reset to the number of panels actually made.
        _monsterAmount = _battleDirector.currentMonsterAmount;
        _monsters.Clear();
        float totalWidth = 0.0f;
        float explodeY = HWConstant.screenHeight / 2;
        float maxMosterHeight = 0.0f;
        for (int i = 0; i < _monsterAmount; i++)
        {
            BattleMonster battleMonster = _battleDirector.BattleField.Turns[_battleDirector.currentStage].BattleMonsters[i];
            //死亡不显示
            if (battleMonster.Dead)
                continue;

            UIPanel monster = (UIPanel)Object.Instantiate(colorMonster);
            _monsters.Add(monster);
            HWMonster hwMonster = monster.GetComponent<HWMonster>();
            hwMonster.monster = battleMonster;
            hwMonster.setup(hwMonster.monster.MonsterClass.ClassId);
            // explodeY ends up as the lowest hit point over all monsters. Each candidate is the
            // row baseline (screenHeight/2 − 290, which is also the panels' y) plus the sprite y,
            // plus half the sprite height, minus half the absolute sprite y. A sprite at y 20 that
            // is 200 high gives baseline + 110.
            float explodeYNow = HWConstant.screenHeight / 2 - 290 + hwMonster.monsterSprite.transform.localPosition.y + hwMonster.monsterSprite.transform.localScale.y / 2 - Mathf.Abs(hwMonster.monsterSprite.transform.localPosition.y) / 2;
            if (explodeY > explodeYNow)
            {
                explodeY = explodeYNow;
            }

            hwMonster.currentHp = hwMonster.monster.CurrentHp;
            hwMonster.refreshBlood(hwMonster.monster.MaxHp);
            hwMonster.leftRound = hwMonster.monster.CurrentCd;
            hwMonster.board = this;

            totalWidth += hwMonster.monsterSprite.transform.localScale.x;
            // The tallest sprite top plus 15. It is passed to every monster so their round labels
            // share one height.
            float height = hwMonster.monsterSprite.transform.localPosition.y + hwMonster.monsterSprite.transform.localScale.y + 15;
            if (maxMosterHeight < height)
            {
                maxMosterHeight = height;
            }
        }
        _monsterAmount = _monsters.Count;
        // Centres the row: leftStart = (screenWidth − total width) / 2, clamped at 0. With
        // screenWidth 640 and widths 200 and 160, leftStart is 140, so the monster centres land at
        // x −80 and x 100.
        float leftStart = (HWConstant.screenWidth - totalWidth) / 2;
        if (leftStart < 0)
        {
            leftStart = 0;
        }
        for (int i = 0; i < _monsterAmount; i++)
        {
            UIPanel monster = (UIPanel)_monsters[i];
            HWMonster hwMonster = monster.GetComponent<HWMonster>();
            hwMonster.explodeY = explodeY;
            hwMonster.setupRoundLabelHeight(maxMosterHeight);
            monster.transform.parent = transform;
            monster.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            monster.transform.localPosition =
                new Vector3(leftStart + hwMonster.monsterSprite.transform.localScale.x / 2 - HWConstant.screenWidth / 2,
                            HWConstant.screenHeight / 2 - 290,
                            0);
            leftStart += hwMonster.monsterSprite.transform.localScale.x;

            // The collider matches the sprite's size and is centred on the sprite, half the
            // sprite's height above its y.
            BoxCollider boxCollider = monster.GetComponent<BoxCollider>();
            boxCollider.size = new Vector3(hwMonster.monsterSprite.transform.localScale.x,
                                            hwMonster.monsterSprite.transform.localScale.y,
                                            1.0f);
            boxCollider.center = new Vector3(0,
                                            hwMonster.monsterSprite.transform.localScale.y / 2 + hwMonster.monsterSprite.transform.localPosition.y,
                                            0);
        }

        // The blood bar decides what happens next: a team already at zero goes to the game-over
        // path instead of a new move.
        HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
        if (bloodBar.currentBlood <= 0)
        {
            TeamDead();
        }
        else 
        {
            _activeBall();
        }
    }

    /// <summary>
    /// Creates the six hero panels. Slot 5 is skipped and left null when there is no aider, and
    /// slots 0–4 stay null for missing members. Each hero gets its monster, power-label colours for
    /// its main and secondary elements, its head, and a place in one row above the ball grid.
    /// </summary>
    private void _makeHeros()
    {
        _totalHeroAmount = 6;
        _heros = new UIPanel[_totalHeroAmount];
        // Centres HWConstant.col hero widths on screen, with slot i centred in column i. The row
        // sits 32 units above the top of the ball grid.
        float leftStart = (HWConstant.screenWidth - (HWConstant.heroEdgeLenW * HWConstant.col)) / 2;
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            // 如果当前是最后一个且喽啰为null,那么忽略它
            if (i == _totalHeroAmount - 1 && _battleDirector.BattleTeam.Aider == null)
            {
                continue;
            }

            if (i < _totalHeroAmount - 1 && _battleDirector.BattleTeam.Members[i] == null)
            {
                _heros[i] = null;
                continue;
            }

            _heros[i] = (UIPanel)Object.Instantiate(colorHero);
            HWHero hero = _heros[i].GetComponent<HWHero>();

            if (i == _totalHeroAmount - 1)
            {
                hero.battleMonster = _battleDirector.BattleTeam.Aider;
            }
            else
            {
                hero.battleMonster = _battleDirector.BattleTeam.Members[i];
            }

            hero.clearPowerLabel();
            hero.setPowerLabelColor(hero.monster.MonsterClass.MainEp, false);
            if (hero.monster.MonsterClass.HasSecondaryEp)
            {
                hero.setPowerLabelColor(hero.monster.MonsterClass.SecondaryEp, true);
            }
            hero.board = this;
            hero.lightFg.alpha = 0;

            hero.head.SetHead_MonsterClass(hero.battleMonster.MonsterClass);
            _heros[i].transform.parent = transform;
            _heros[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _heros[i].transform.localPosition =
                new Vector3(leftStart + i * HWConstant.heroEdgeLenW + HWConstant.heroEdgeLenW / 2 - HWConstant.screenWidth / 2,
                            HWConstant.ballEdgeLen * HWConstant.row + 32 + HWConstant.heroEdgeLenH / 2 - HWConstant.screenHeight / 2,
                            -2.0f);

            hero.originPos = _heros[i].transform.localPosition;

            BoxCollider boxCollider = _heros[i].GetComponent<BoxCollider>();
            boxCollider.size = hero.head.transform.localScale;
        }

        // Placed after the loop so that every slot in _heros exists when the saved cooldowns and
        // buffs are restored.
        m_sava_date.RecoveryTeamSkillCdsAndBuff();
    }

    /// <summary>
    /// Reloads the team's max and current HP into the blood bar and rebuilds it.
    /// </summary>
    public void ResetBloodBar()
    {
        HWBloodBar blood = bloodPanel.GetComponent<HWBloodBar>();

        blood.maxBlood = _battleDirector.BattleTeam.MaxHp;
        Debug.Log("max hp:" + blood.maxBlood);
        blood.currentBlood = _battleDirector.BattleTeam.CurrentHp;
        Debug.Log("current hp:" + blood.currentBlood);
        blood.setup();
    }

    /// <summary>
    /// Places the blood bar 13 units above the top edge of the ball grid. HP is loaded after
    /// RecoveryTeamHp, so a restored battle starts with its saved HP.
    /// </summary>
    private void _makeBloodBar()
    {
        bloodPanel.transform.parent = transform;
        bloodPanel.transform.localPosition = new Vector3(0.0f, HWConstant.ballEdgeLen * HWConstant.row + 13 - HWConstant.screenHeight / 2, 4.0f);
        bloodPanel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        HWBloodBar blood = bloodPanel.GetComponent<HWBloodBar>();
        blood.board = this;

        m_sava_date.RecoveryTeamHp();
        blood.maxBlood = _battleDirector.BattleTeam.MaxHp;
        blood.currentBlood = _battleDirector.BattleTeam.CurrentHp;
        blood.progressBar.sliderValue = 1.0f;
        blood.setup();
        blood.battleDirector = _battleDirector;
    }

    /// <summary>
    /// Fills the grid with random types that avoid ready-made lines of three, all hidden at alpha
    /// 0. Rows are created bottom-up, so while a ball is chosen the rows above are still null; only
    /// balls below and to the left are compared. Any saved layout is then restored, and the balls
    /// drop in 0.6 seconds later.
    /// </summary>
    private void _makeBalls()
    {
        _balls = new UISprite[HWConstant.row][];
        float leftStart = (HWConstant.screenWidth - (HWConstant.ballEdgeLen * HWConstant.col)) / 2;
        for (int i = 0; i < HWConstant.row; i++)
        {
            _balls[i] = new UISprite[HWConstant.col];
            for (int j = 0; j < HWConstant.col; j++)
            {
                _balls[i][j] = _makeNewBall();
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                int type = _getRandomBall(_battleField.Substage.BallType, i, j);
                hwColorBall.setBallType((ElementProperty)type);
                hwColorBall.setRow(i);
                hwColorBall.setCol(j);
                _balls[i][j].spriteName = "ball_" + type;
                _balls[i][j].MakePixelPerfect();
                _balls[i][j].alpha = 0;
                // x centres column j in a grid centred on screen. y = i × ballEdgeLen + half an
                // edge − screenHeight/2, so row 0 sits at the bottom edge.
                hwColorBall.changePosition(leftStart + (j * HWConstant.ballEdgeLen) + HWConstant.ballEdgeLen / 2 - HWConstant.screenWidth / 2,
                                            i * HWConstant.ballEdgeLen + HWConstant.ballEdgeLen / 2 - HWConstant.screenHeight / 2,
                                            true);
            }
        }

        m_sava_date.RecoveryBalls();

        HWUtil.performMethodAfterDelay(gameObject, "_reDropAllBall", null, 0.6f);
    }

    private void _touchForHero(bool canTouch)
    {
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();
            hero.canTouch = canTouch;
        }
    }

    //显示盾、BUFF技能效果
    //buff动效
    private void _shieldEffect(Object obj)
    {
        // Pulses the shield icon. Called with no object, it grows both the sprite and the label by
        // 1.2 over 0.1 seconds. The label's tween then calls back with an object, and that call
        // sets them to fixed scales of 50 and 26.
        if (obj != null)
        {
            HWTransform.transformScale(shieldSprite.gameObject, 0.1f, new Vector3(50.0f, 50.0f, shieldSprite.transform.localScale.z));
            HWTransform.transformScale(shieldLabel.gameObject, 0.1f, new Vector3(26.0f, 26.0f, shieldLabel.transform.localScale.z));
        }
        else
        {
            HWTransform.transformScale(shieldSprite.gameObject,
                                        0.1f,
                                        new Vector3(shieldSprite.transform.localScale.x * 1.2f, shieldSprite.transform.localScale.y * 1.2f, shieldSprite.transform.localScale.z));
            HWTransform.transformScale(shieldLabel.gameObject,
                                        0.1f,
                                        new Vector3(shieldLabel.transform.localScale.x * 1.2f, shieldLabel.transform.localScale.y * 1.2f, shieldLabel.transform.localScale.z),
                                        UITweener.Style.Once,
                                        UITweener.Method.Linear,
                                        "_shieldEffect",
                                        gameObject);
        }
    }

    /// <summary>
    /// Hides the fixed shield sprite and destroys every cloned buff icon and label.
    /// </summary>
    public void _resetShield()
    {
        shieldSprite.alpha = 0;
        shieldLabel.text = string.Empty;
        foreach(UISprite sprite in _skillSprites){
            Destroy(sprite.gameObject);
        }
        _skillSprites.Clear();
        foreach(UILabel label in _skillLabels){
            Destroy(label.gameObject);
        }
        _skillLabels.Clear();
    }

    /// <summary>
    /// Lays out one icon and counter for each shield or EnhanceDamage_CounterAttack_ImmuneAbnormal
    /// buff on the team. Slots fill column by column, each 40 units above the previous one, and
    /// after four slots the next column starts 60 units to the right. The fifth buff therefore
    /// lands at x + 60, y + 0 from the origin.
    /// </summary>
    public void shieldCheck()
    {
        _resetShield();
        int row = 0, col = 0;
        foreach (BattleSkill bs in battleDirector.BattleTeam.ReceivedBattleSkills)
        {
            ElementProperty ep = bs.Skill.SkillClass.Ep;
            if (bs.Skill.SkillClass.Effect == SkillEffect.Shield)
            {
                Debug.Log("======> skill shield");
                // A shield without an element reuses the single fixed shieldSprite, shows the
                // team's ShieldSkill cooldown and still advances the slot. Elemental shields and
                // attack buffs get clones, named by the element's int value, which _resetShield
                // later destroys.
                if (ep == ElementProperty.Unknow)
                {
                    Debug.Log("======> skill unknow");
                    shieldSprite.alpha = 1;
                    shieldLabel.text = battleDirector.BattleTeam.ShieldSkill.CurrentCd + string.Empty;
                    shieldSprite.transform.localPosition = new Vector3(_spriteOrigin.x + col * 60, _spriteOrigin.y + row * 40, _spriteOrigin.z);
                    shieldLabel.transform.localPosition = new Vector3(_labelOrigin.x + col * 60, _labelOrigin.y + row * 40, _labelOrigin.z);
                    row++;
                    if (row % 4 == 0)
                    {
                        row = 0;
                        col++;
                    }
                }
                else
                {
                    UISprite tSprite = (UISprite)Object.Instantiate(skillSprite);
                    tSprite.spriteName = "skill_shield_" + (int)ep;
                    Debug.Log("======> skill " + tSprite.spriteName);
                    tSprite.transform.parent = this.transform;
                    tSprite.pivot = UIWidget.Pivot.BottomRight;
                    tSprite.transform.localPosition = new Vector3(_spriteOrigin.x + col * 60, _spriteOrigin.y + row * 40, _spriteOrigin.z);

                    UILabel tLable = (UILabel)Object.Instantiate(skillLabel);
                    tLable.transform.localScale = shieldLabel.transform.localScale;
                    tLable.color = shieldLabel.color;
                    tLable.text = bs.CurrentCd + string.Empty;
                    tLable.transform.parent = this.transform;
                    tLable.pivot = UIWidget.Pivot.BottomLeft;
                    tLable.transform.localPosition = new Vector3(_labelOrigin.x + col * 60, _labelOrigin.y + row * 40, _labelOrigin.z);

                    _skillSprites.Add(tSprite);
                    _skillLabels.Add(tLable);

                    row++;
                    if (row % 4 == 0)
                    {
                        row = 0;
                        col++;
                    }
                }
            }
            else if (bs.Skill.SkillClass.Effect == SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal)
            {
                Debug.Log("======> skill attack");
                UISprite tSprite = (UISprite)Object.Instantiate(skillSprite);
                tSprite.spriteName = "skill_" + (int)ep;
                Debug.Log("======> skill " + tSprite.spriteName);
                tSprite.transform.parent = this.transform;
                tSprite.pivot = UIWidget.Pivot.BottomRight;
                tSprite.transform.localPosition = new Vector3(_spriteOrigin.x + col * 60, _spriteOrigin.y + row * 40, _spriteOrigin.z);

                UILabel tLable = (UILabel)Object.Instantiate(skillLabel);
                tLable.transform.localScale = shieldLabel.transform.localScale;
                tLable.color = shieldLabel.color;
                tLable.text = bs.CurrentCd + string.Empty;
                tLable.transform.parent = this.transform;
                tLable.pivot = UIWidget.Pivot.BottomLeft;
                tLable.transform.localPosition = new Vector3(_labelOrigin.x + col * 60, _labelOrigin.y + row * 40, _labelOrigin.z);

                _skillSprites.Add(tSprite);
                _skillLabels.Add(tLable);

                row++;
                if (row % 4 == 0)
                {
                    row = 0;
                    col++;
                }
            }
        }
    }

    //清除复制对象
    private void _clearParticles()
    {
        // Destroys the coin particle panels made by earlier monster removals.
        if (_particleBox.Count > 0)
        {
            foreach (Object obj in _particleBox)
            {
                Object.Destroy(obj);
                Debug.Log("Destroy Particle...");
            }

            _particleBox.Clear();
        }
    }

    /// <summary>
    /// Entry point after the player releases a ball; cancelFreeseMoving also calls it. During guide
    /// steps, a move the guide rejects is ignored and touch is left as it was. Otherwise touch is
    /// disabled, per-move counters and hero powers are cleared, and the erase loop starts, unless
    /// every enemy is already dead.
    /// </summary>
    public void notifyBoardPlay()
    {
        if (!_battleGuide.isGuideFinish())
        {
            if (_battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_BasicAttack_1
                || _battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_BasicAttack_2 || _battleGuide.currentBattleStep() == GuideStep.LearnKill_MoveBall_GetGourd
                || _battleGuide.currentBattleStep() == GuideStep.LearnTeam_MoveBall_AllAttack || _battleGuide.currentBattleStep() == GuideStep.LearnComposit_MoveBall_ProBlood_1
                || _battleGuide.currentBattleStep() == GuideStep.LearnComposit_MoveBall_ProBlood_2)
            {
                bool ret = _battleGuide.checkMoveForGuide();
                if (ret)
                {
                    _battleGuide.hideShelter();
                    _battleGuide.hideArrow();
                    _battleGuide.nextBattleStep();
                }
                else
                {
                    return;
                }
            }
        }

        _inactiveBall(false);
        _clearParticles();

        // These three counters must be zero before the first erase pass, because _removeNearBalls
        // and _makeComboEffect compare them to decide when a pass or the combo sequence ends.
        _totalGroup = 0;
        _currentGroup = 0;
        _lastTotalGroup = 0;

        _heroAttackCount = 0;
        _heroAttackFinish = false;
        _showedCombo = false;

        _resetHeros();

        // 判断敌将是否死亡、是则停止滑动
        if (_battleDirector.IsAllEnemiesDie())
        {
            Debug.Log("battleDirector.IsAllEnemiesDie");
            return;
        }
        // StartErase here is paired with EndErase in smoothAwayNearBalls, which runs once no more
        // groups form.
        _battleDirector.StartErase();

        smoothAwayNearBalls();
    }

    // 连续划动
    public void smoothAwayNearBalls()
    {
        // One erase pass. notifyBoardPlay calls it first, and it runs again each time a drop
        // finishes. Found groups are removed one at a time. When none are left, the move is
        // resolved: if no group was usable it goes to the attack or the enemy turn, and if some
        // were usable it goes to the combo sequence.
        _resetBalls();

        int groups = _findNearBalls();
        if (groups > 0)
        {
            // Example: the first pass finds 2 groups, so groups 0 and 1 are removed. After the
            // drop, a second pass finds 1 group with removeId 0; _lastTotalGroup becomes 2 and
            // _totalGroup 3, and that group is removed as group 2.
            _lastTotalGroup = _totalGroup;
            _totalGroup += groups;

            _removeNearBalls();
        }
        else
        {
            // The board dims here for both outcomes.
            _inactiveBall(true);

            //余下的删除
            if (_totalGroup == 0 || (_totalGroup > 0 && (!_showedCombo)))
            {
                Debug.Log(">>>>>>> nothing to occur.");
                // The combo labels are destroyed here because no combo sequence will run to remove
                // them.
                if (_comboList.Count > 0)
                {
                    foreach (UILabel label in _comboList)
                    {
                        label.transform.parent = null;
                        Destroy(label.gameObject);
                    }
                    _comboList.Clear();
                }

                _currentGroup = 0;
                _lastTotalGroup = 0;
                _battleDirector.EndErase();

                // Groups were removed but none fed power, so the team still attacks through the
                // director and the leader and aider skill checks run. With no groups at all, the
                // enemy phase begins.
                if (_totalGroup > 0 && (!_showedCombo))
                {//有属性球被打出，但是没有配 
                    _battleDirector.TeamAttack();
                    _checkSkillProcessForLeader();
                }
                else
                {
                    _preMonsterTurn();
                }

                _totalGroup = 0;
            }
            else
            {//回合开始有属性球被打出来
                // Stores the power each hero and the blood bar reached from plain erasing as their
                // base, before the combo sequence runs.
                for (int i = 0; i < _totalHeroAmount; i++)
                {
                    if (_heros[i] == null)
                    {
                        continue;
                    }
                    HWHero hero = _heros[i].GetComponent<HWHero>();
                    hero.baseAttackPower = hero.currentPower;
                }

                HWBloodBar blood = bloodPanel.GetComponent<HWBloodBar>();
                blood.baseRecoverPower = blood.currentPower;

                _battleDirector.EndErase();
                Debug.Log(_totalGroup + " found, to makeComboEffect");
                _currentGroup = 0;
                _lastTotalGroup = 0;
                // Heroes and the blood bar with no positive entry lose their entries, so the combo
                // sequence skips them.
                _filterIneffectiveHeros();
                _makeComboEffect();
            }
        }
    }

    /// <summary>
    /// Clears each hero's power entries and AOE flag, and the blood bar's entries, before a new
    /// move.
    /// </summary>
    private void _resetHeros()
    {
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = (HWHero)_heros[i].GetComponent<HWHero>();
            hero.clearPowers();
            hero.attackAOE = false;
        }

        HWBloodBar blood = bloodPanel.GetComponent<HWBloodBar>();
        blood.clearBloods();
    }

    /// <summary>
    /// Clears every ball's group mark, run lengths and walk flags, and restores the normal depth.
    /// The flood search depends on all of these starting fresh.
    /// </summary>
    private void _resetBalls()
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                if (_balls[i][j] == null)
                {
                    continue;
                }
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                hwColorBall.setRemoveId(-1);
                hwColorBall.horizontalCount = 1;
                hwColorBall.horizontalFlag = false;
                hwColorBall.verticalCount = 1;
                hwColorBall.verticalFlag = false;
                _balls[i][j].depth = 11;
            }
        }
    }

    /// <summary>
    /// Advances to the next stage, or ends the battle once the boss stage is done. It runs first
    /// from OnEnable and then after each cleared stage's gourds and coin boxes are collected.
    /// isBoss is read before nextStage, so here it describes the stage just finished.
    /// </summary>
    private void _showBattleInfo()
    {
        Debug.Log("设置战场数据_showBattleInfo");
        if (!_activeBox && _battleGourds.Count > 0)
        {
            topBox.spriteName = "icon_box2_close";
            topBox.MakePixelPerfect();
        }
        if (_battleDirector.isBoss)
        {//游戏结束
            Debug.Log("isBoss, to invoke _showGameOver");
            HWUtil.performMethodAfterDelay(gameObject, "_showGameOver", null, HWConstant.roundNormalInterval);
        }
        else
        {
            // A currentStage of −1 marks the very first stage. The start sound plays, and the
            // battle music starts a little after the banner.
            if (_battleDirector.currentStage == -1)
            {
                HWTools.PlaySound(_sfxStartBattle, false);
                HWUtil.performMethodAfterDelay(gameObject, "_playBM", null, HWConstant.roundSwitchInterval + 2);
            }

            HWNoticeCenter.SharedInstance.PostNotice("操作副本背景", "前进");
            _battleDirector.nextStage();
            _battleDirector.currentMonsterAmount = _battleField.Turns[_battleDirector.currentStage].BattleMonsters.Length;
            // The string names the method that _invokeAfterShowStageInfo will call, so monsters
            // appear only after the banner.
            HWUtil.performMethodAfterDelay(gameObject, "_showStageInfo", "_makeMonsters", HWConstant.roundSwitchInterval);
            HWBattleMenu bm = menuLabel.GetComponent<HWBattleMenu>();
            bm.currentBattle = _battleDirector.currentStage + 1;
            Debug.Log(_battleDirector.currentStage + "/" + _battleDirector.maxStage + " -----");

            // The same three conditions as the boss banner decide whether the stage counts as a
            // boss battle for the music. The cross-fade only runs when background music is on.
            if (_battleDirector.isBoss && _battleGuide.isGuideFinish() && _battleDirector.maxStage > 1)
            {
                _isBossBattle = true;
            }
            else
            {
                _isBossBattle = false;
            }

            if (_battleDirector.isBoss && _battleGuide.isGuideFinish() 
                && _battleDirector.maxStage > 1 && GameSettingTool.SharedInstance.BackgroundMusic == GameSettingValue.ON)
            {
                _bmSwitch = true;
            }
        }
    }

    /// <summary>
    /// The second half of stage-clear collection. A non-null obj is a coin box whose animation
    /// ended: its coins are added and it is hidden. Then the next box still shown is opened, with
    /// this method as its callback. When none is left, _showBattleInfo moves on after 0.3 seconds.
    /// </summary>
    private void _checkCoinBox(Object obj)
    {
        if (obj != null)
        {
            HWCoinBox hwCoinBox = ((Component)obj).GetComponent<HWCoinBox>();
            hwCoinBox.isShow = false;
            hwCoinBox.RemoveShadow();
            _updateBattleCoinBox(hwCoinBox.coinAmount);

            UISprite coinBox = ((Component)obj).gameObject.GetComponent<UISprite>();
            coinBox.color = Color.clear;
        }

        bool coinBoxFlag = false;
        for (int i = 0; i < _battleCoinBox.Count; i++)
        {
            UISprite coinBoxSprite = (UISprite)_battleCoinBox[i];
            HWCoinBox hwCoinBox = coinBoxSprite.GetComponent<HWCoinBox>();
            if (hwCoinBox.isShow)
            {
                hwCoinBox.showCoinInBox(gameObject, "_checkCoinBox");
                HWTools.PlaySound(_sfxOpenCoinBox, false);
                coinBoxFlag = true;
                break;
            }
        }

        if (!coinBoxFlag)
        {
            HWUtil.performMethodAfterDelay(gameObject, "_showBattleInfo", null, 0.3f);
        }
    }

    /// <summary>
    /// The first half of stage-clear collection. A non-null obj with HWBattleGourd is a gourd that
    /// reached the box: it is marked collected, hidden and counted in the label. The next gourd
    /// still shown flies to the box's top-left corner while shrinking to 0, calling back here. Once
    /// none remain, the coin boxes are handled.
    /// </summary>
    private void _checkGourds(Object obj)
    {

        if (obj != null)
        {
            HWBattleGourd hwBattleGourd = ((Component)obj).GetComponent<HWBattleGourd>();
            if (hwBattleGourd != null)
            {
                hwBattleGourd.IsShow = false;
                _updateBattleGourdLabel();

                UISprite gourds = ((Component)obj).gameObject.GetComponent<UISprite>();
                gourds.color = Color.clear;
            }
        }

        bool gourdFlag = false;

        // The box shows its open sprite while any gourd was dropped this battle.
        if (_battleGourds.Count > 0 && !topBox.spriteName.Equals("icon_box2_open"))
        {
            topBox.spriteName = "icon_box2_open";
            topBox.MakePixelPerfect();
        }

        for (int i = 0; i < _battleGourds.Count; i++)
        {
            UISprite gourdSprite = (UISprite)_battleGourds[i];
            HWBattleGourd hwBattleGourd = gourdSprite.GetComponent<HWBattleGourd>();
            if (hwBattleGourd.IsShow)
            {
                hwBattleGourd.RemoveShadow();

                HWTools.PlaySound(_sfxHuluFlay, false);

                HWTransform.transformPosition(gourdSprite.gameObject,
                                                HWConstant.animNormalDuration,
                                                new Vector3(topBox.transform.localPosition.x - topBox.transform.localScale.x / 2,
                                                            topBox.transform.localPosition.y + topBox.transform.localScale.y / 2,
                                                            topBox.transform.localPosition.z),
                                                UITweener.Style.Once,
                                                UITweener.Method.Linear,
                                                "_checkGourds",
                                                gameObject);
                HWTransform.transformScale(gourdSprite.gameObject,
                                            HWConstant.animNormalDuration,
                                            new Vector3(0.0f, 0.0f, 0.0f));
                HWTransform.transformColor(gourdSprite.gameObject,
                                            HWConstant.animNormalDuration,
                                            new Color(1.0f, 1.0f, 1.0f, 0.7f));
                gourdFlag = true;
                break;
            }
        }

        if (!gourdFlag)
        {
            _checkCoinBox(null);
        }
    }

    // 敌方回合结束
    private void _nextTurn()
    {
        // Closes the enemy phase. It plays counter-attacks if the team survived and resets monster
        // countdowns that reached 0 to their Cd. Then it either collects drops for a cleared
        // stage, ends the battle on zero blood, or opens the next move after 0.3 seconds. Progress
        // is saved in the last two cases.
        IList<AttackResult> counterAttacks = _battleDirector.GetAndClearCounterAttackResults();
        if (counterAttacks.Count > 0 && _battleDirector.BattleTeam.CurrentHp > 0)
        {//反击
            // Only the last counter-attack is tagged SKILL, so _doAfterAttack sends only that hit
            // on to _invokeAfterSkill.
            for (int i = 0; i < counterAttacks.Count; i++)
            {
                AttackResult ar = counterAttacks[i];
                HWHero hero = getHWHeroByBattleMonster(ar.Sender);
                hero.userData = null;
                if (i == counterAttacks.Count - 1)
                {
                    hero.userData = "SKILL";
                }
                _effectShow.showSkillEffect(hero, ar);
            }
        }

        _battleDirector.EnemyEndAttack();

        // A countdown at 0 restarts at the monster's full Cd.
        for (int i = 0; i < _monsterAmount; i++)
        {
            HWMonster monster = ((UIPanel)_monsters[i]).GetComponent<HWMonster>();
            if (monster.leftRound == 0)
            {
                monster.leftRound = monster.monster.Cd;
            }
        }

        // On a cleared stage, the box stops blinking, the director ends the turn and drop
        // collection starts with the gourds.
        if (_battleDirector.clearCurrentStage)
        {
            _stopBoxAnim();
            _battleDirector.EndTurn();
            _checkGourds(null);
        }
        else
        {
            HWBloodBar blood = bloodPanel.GetComponent<HWBloodBar>();
            if (blood.currentBlood <= 0)
            {
                TeamDead();
                SaveCurrentData();
                return;
            }

            HWUtil.performMethodAfterDelay(gameObject, "_activeBall", null, 0.3f);
            Debug.Log("Finish Current Turn!");

            SaveCurrentData();
        }
    }

    /// <summary>
    /// Stops the box and shows game over after roundNormalInterval.
    /// </summary>
    private void TeamDead()
    {
        _stopBoxAnim();
        HWUtil.performMethodAfterDelay(gameObject, "_showGameOver", null, HWConstant.roundNormalInterval);
    }

    public static void RecoveryEnemyData()
    {
        static_ColorBallBoard.m_sava_date.RecoveryEnemyData();
    }

    /// <summary>
    /// Saves the battle state. _nextTurn calls it at the end of each enemy phase that does not
    /// clear the stage.
    /// </summary>
    public static void SaveCurrentData()
    {
        static_ColorBallBoard.m_sava_date.SaveCurrentData();
    }

    /// <summary>
    /// When the app goes to the background, the battle is saved locally and PlayerPrefs is flushed.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Debug.Log("游戏暂停，进入后台");
            if(m_sava_date != null)
            {
                m_sava_date.SaveLocalBattleData();
            }
            PlayerPrefs.Save();
        }
    }

    // 敌方开始进攻
    private void _monsterTurn(Object obj)
    {
        // Plays monster attacks one at a time. The first call, whose obj has no HWHeroPowerChange,
        // resets countdowns and starts at result 0. Each attack calls back here with its result
        // index in userDatas[0]; that result is applied to the blood bar, and the search resumes
        // at the next index. When no result is left to animate, the blood bar refresh calls
        // _nextTurn.
        Debug.Log("_monsterTurn");
        // No monsters left means the stage is cleared without any enemy attack.
        if (_monsterAmount == 0)
        {
            _battleDirector.clearCurrentStage = true;
            _nextTurn();
            return;
        }

        int sequence = 0;
        if (obj != null)
        {
            HWHeroPowerChange heroPowerChange = ((Component)obj).gameObject.GetComponent<HWHeroPowerChange>();
            if (heroPowerChange != null)
            {
                // Example: the attack for result 2 finished, so its damage and side effects are
                // applied and the loop starts at 3.
                sequence = (int)heroPowerChange.userDatas[0] + 1;

                AttackResult ar = _battleDirector.EnemiesAttackResults[(int)heroPowerChange.userDatas[0]];
                int dp = ar.ReceiverDp;
                _jumpForLeaderAidEffect(ar.LeaderEffectType, true);

                // 记录处理后的血量
                HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
                // The damage is first taken off the bar's current power value, and refresh then
                // shows it.
                int leftBlood = bloodBar.currentPower;
                leftBlood -= dp;
                bloodBar.currentPower = leftBlood;
                HWTools.PlaySound(_sfxEnemyAttack, false);
                HWNoticeCenter.SharedInstance.PostNotice("操作副本背景", "晃动");
                HWAnimationTools.ShakeKickBack(bloodPanel.gameObject, 8.0f, HWConstant.animNormalDuration);

                _removeGameObjectByComponent(obj);

                bloodBar = bloodPanel.GetComponent<HWBloodBar>();
                bloodBar.refresh(false, heroPowerChange.attackMonsterPosition, gameObject);

                // Side effects of the enemy skill that just hit. Freezing makes heroes recheck
                // their state. A ball change converts one element's balls to the type in the
                // skill's Point. The black-diamond skill tints the board and queues block mode for
                // the next move.
                if (ar.Skill != null && ar.Skill.SkillClass.Effect == SkillEffect.DiamondRefresh_EnhanceDamage_FreezeMember)
                {
                    _checkHeroReceiveSkills();
                }
                else if (ar.Skill != null && ar.Skill.SkillClass.Effect == SkillEffect.DiamondChange_EnhanceHp)
                {
                    preChangeBall(ar.Skill.SkillClass.GetEp(ar.Sender.MonsterClass.MainEp), (ElementProperty)ar.Skill.SkillClass.Point);
                }
                else if (ar.Skill != null && ar.Skill.SkillClass.Effect == SkillEffect.ChangeCd_EnhanceRecover_BlackDiamond)
                {
                    _tmpBlockMode = true;
                    _changeBlackWorld();
                }
            }
        }
        
        bool beAttack = false;
        if (sequence == 0)
        {
            for (int i = 0; i < _monsterAmount; i++)
            {
                HWMonster monster = ((UIPanel)_monsters[i]).GetComponent<HWMonster>();
                monster.leftRound = monster.monster.CurrentCd;
            }
        }

        for (int i = sequence; i < _battleDirector.EnemiesAttackResults.Count; i++)
        {
            AttackResult ar = _battleDirector.EnemiesAttackResults[i];
            HWMonster ma = null;
            for (int j = 0; j < _monsterAmount; j++)
            {
                ma = ((UIPanel)_monsters[j]).GetComponent<HWMonster>();
                if (ma.monster == ar.Sender)
                    break;
            }

            if (ma == null)
            {
                Debug.LogError("Not find monster for monster-attack!");
            }
            else
            {
                // Recover and the freeze or enhance skills only update the monster and need no
                // attack animation, so the loop moves on to the next result without waiting.
                if (ar.Skill != null)
                {
                    ma.showSkillLight();
                    if (ar.Skill.SkillClass.Effect == SkillEffect.Recover)
                    {
                        ma.currentHp = ar.Sender.CurrentHp;
                        ma.refreshBlood(ar.SendHp, null, true, false);
                        continue;
                    }

                    if (ar.Skill.SkillClass.Effect == SkillEffect.DiamondFreese_Moving_EnhanceDamage
                        || ar.Skill.SkillClass.Effect == SkillEffect.EnhanceDamage_CounterAttack_ImmuneAbnormal)
                    {
                        ma.statCheck();
                        continue;
                    }
                }

                Vector3 origin = new Vector3();
                origin = ma.transform.localPosition;

                ArrayList vs = new ArrayList();
                vs.Add(i);
                // ma.attack calls back with vs, whose single entry is the result index i. The
                // break waits for that callback.
                ma.attack(gameObject, "_monsterTurn", vs, origin);
                if (ma.monster.EnhanceDamageSkill != null)
                {
                    ma.angryEffect();
                }
                beAttack = true;
                break;
            }
        }

        // Reached when every remaining result was handled without an animation.
        if (!beAttack)
        {
            Debug.Log("refresh blood");
            HWHeroPowerChange heroPowerChange = ((Component)obj).gameObject.GetComponent<HWHeroPowerChange>();
            HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();

            if (heroPowerChange != null)
            {
                bloodBar.refresh(false, heroPowerChange.attackMonsterPosition, gameObject, "_nextTurn");
            }
            else
            {
                bloodBar.refresh(false, Vector3.zero, gameObject, "_nextTurn");
            }            
        }
    }

    /// <summary>
    /// Asks the director for the enemy attacks, then plays them 0.2 seconds later.
    /// </summary>
    private void _doPreMonsterTurn()
    {
        _battleDirector.EnemyStartAttack();
        HWUtil.performMethodAfterDelay(gameObject, "_monsterTurn", null, 0.2f);
    }

    /// <summary>
    /// Start of the enemy phase. Skills the enemies have received are executed and their results
    /// applied. Results with a skill other than Poison_Null_SeriesDamage are skipped, and each
    /// remaining one updates the target monster's HP and dead state. If poison killed anything, the
    /// dead are removed first, and the removal chain then starts the enemy attacks.
    /// </summary>
    private void _preMonsterTurn()
    {
        Debug.Log("_preMonsterTurn");
        
        HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
        bloodBar.clearBloods();

        _battleDirector.ExecuteEnemyReceivedBattleSkills();

        IList<AttackResult> ars = _battleDirector.GetAttackResult();
        if (ars == null || ars.Count == 0)
        {
            Debug.Log("No poison effect!");
            _doPreMonsterTurn();
        }
        else 
        {
            Debug.Log("Poison effect Count: " + ars.Count);
            bool findDead = false;
            for (int i = 0; i < ars.Count; i++)
            {
                AttackResult ar = ars[i];

                if (ar.Skill != null && ar.Skill.SkillClass.Effect != SkillEffect.Poison_Null_SeriesDamage)
                {
                    Debug.Log("not poison: " + i + ", to be continued!");
                    continue;
                }

                HWMonster monster = getHWMonsterByBattleMonster(ar.Receiver);

                monster.poisonEffect();
                Debug.Log("Poison cut blood: " + ar.SenderDp);
                monster.currentHp = ar.ReceiverCurrentHp;
                monster.isDead = ar.ReceiverDead;
                monster.refreshBlood(-1 * ar.SenderDp, ar.Sender, false, false);
                if (monster.isDead)
                {
                    findDead = true;
                    Debug.Log("Poison >>>>>> dead: " + monster + ", index=" + monster.monster.Index);

                    // A monster can appear in several results. It is moved to _removedMonsters
                    // only once, and _monsterAmount never goes below 0.
                    if (!_removedMonsters.Contains(monster.GetComponent<UIPanel>()))
                    {
                        _removedMonsters.Add(monster.GetComponent<UIPanel>());
                        _monsters.Remove(monster.GetComponent<UIPanel>());
                        if (_monsterAmount > 0)
                        {
                            _monsterAmount--;
                        }
                    }
                }
            }

            if (!findDead)
            {
                Debug.Log("No poison to dead!");
                _doPreMonsterTurn();
            }
            else
            {
                Debug.Log("Clear battleField for Poison!");
                // _beingSkillEffect makes the removal chain continue with _doPreMonsterTurn
                // instead of re-entering this method.
                _beingSkillEffect = true;
                runMethodAtOnce(gameObject, "_didAttackFinishWhenMonsterDead", null);
            }
        }
    }

    /// <summary>
    /// Destroys the object of a finished tween or effect, unless it is null or one of the ten
    /// nothingSprite fields.
    /// </summary>
    private void _removeGameObjectByComponent(Object obj)
    {
        if (obj != null 
            && obj != nothingSprite && obj != nothingSprite2 && obj != nothingSprite3 && obj != nothingSprite4 && obj != nothingSprite5
             && obj != nothingSprite6 && obj != nothingSprite7 && obj != nothingSprite8 && obj != nothingSprite9 && obj != nothingSprite10)
        {
            Destroy(((Component)obj).gameObject);
        }
    }

    /// <summary>
    /// Callback after a hero's active-skill or counter-attack effect. The player's move continues
    /// unless every monster is gone. In that case, with no dead monsters waiting, it goes straight
    /// to _didAttackFinish; otherwise the dead are removed first.
    /// </summary>
    private void _invokeAfterSkill(Object obj)
    {
        _removeGameObjectByComponent(obj);
        _checkHeroSkillCanDo();

        // 如果敌人已死就停止连续划球
        if (_monsterAmount <= 0)
        {
            Debug.Log("_invokeAfterSkill <= 0");
            _inactiveBall();
            //余下的删除
            if (_removedMonsters.Count > 0)
            {
                runMethodAtOnce(gameObject, "_didAttackFinishWhenMonsterDead", null);
            }
            else
            {
                _canPlay = true;
                _didAttackFinish(obj);
            }
        }
        else
        {
            Debug.Log("_invokeAfterSkill > 0");
            if (_removedMonsters.Count > 0)
            {
                runMethodAtOnce(gameObject, "_didAttackFinishWhenMonsterDead", null);
            }
            else
            {
                _canPlay = true;
            }
        }
    }

    private void _playDropCoinsSFX()
    {
        HWTools.PlaySound(_sfxDropCoin, false);
    }

    /// <summary>
    /// Removes dead monsters one by one. Each pass takes the first panel in _removedMonsters,
    /// credits its coins, drops its coin box and gourd, takes it off the list and fades its sprite,
    /// with this method as the callback. The faded sprite comes back as an obj without HWParameter,
    /// and its parent is destroyed. With the list empty and ball touch off, the attack phase ends;
    /// with touch on, from a skill used during a move, nothing more happens.
    /// </summary>
    private void _removeMonstersInScreen(Object obj)
    {
        Debug.Log("====> remove left: " + _removedMonsters.Count);
        if (obj != null)
        {
            HWParameter monster = ((Component)obj).GetComponent<HWParameter>();
            Debug.Log("_removeMonstersInScreen: " + monster);
            if (monster == null)
            {
                Destroy(((Component)obj).gameObject.transform.parent.gameObject);
                Debug.Log("_removeMonstersInScreen Destroy!");
            }
        }

        if (_removedMonsters.Count == 0 && !HWColorBall.canTouch)
        {
            Debug.Log("_removedMonsters count is zero, clear over!");

            // Poison kills from _preMonsterTurn continue into the enemy attacks. All other paths
            // end the player's attack with _didAttackFinish.
            if (_beingSkillEffect)
            {
                _beingSkillEffect = false;
                _doPreMonsterTurn();
            }
            else
            {
                _didAttackFinish(obj);
            }
        }
        else
        {
            Debug.Log("remove when monster left: " + _removedMonsters.Count);
            for (int i = 0; i < _removedMonsters.Count; i++)
            {
                UIPanel monsterPanel = (UIPanel)_removedMonsters[i];
                HWMonster hwMonster = monsterPanel.GetComponent<HWMonster>();
                if (hwMonster.monster.DropCoin > 0)
                {
                    _addBattleCoin(hwMonster.monster.DropCoin);

                    UIPanel particleDropCoinPanel = (UIPanel)Object.Instantiate(particleDropCoin);
                    particleDropCoinPanel.transform.parent = transform;
                    particleDropCoinPanel.transform.localPosition = hwMonster.transform.localPosition + new Vector3(0.0f, 40.0f, 0.0f);
                    ParticleSystem ps = particleDropCoinPanel.GetComponent<ParticleSystem>();
                    ps.Play();

                    _particleBox.Add(particleDropCoinPanel);

                    HWUtil.performMethodAfterDelay(gameObject, "_playDropCoinsSFX", null, 0.3f);
                }
                else
                {
                    HWTools.PlaySound(_sfxEnemyDead, false);
                }

                if (hwMonster.monster.DropCoinboxCoin > 0)
                {
                    UISprite coinBoxSprite = hwMonster.dropCoinBox();
                    HWCoinBox hwCoinBox = coinBoxSprite.GetComponent<HWCoinBox>();
                    hwCoinBox.coinAmount = hwMonster.monster.DropCoinboxCoin;
                    hwCoinBox.board = this;
                    _addBattleCoinBox(coinBoxSprite);
                }

                UISprite gourdedSprite = hwMonster.dropGourd();
                if (gourdedSprite != null)
                {
                    _addBattleGourd(gourdedSprite);
                }

                _removedMonsters.Remove(monsterPanel);

                // _canPlay returns as soon as the last dead monster is taken off the list, before
                // its fade ends.
                if (_removedMonsters.Count == 0)
                {
                    _canPlay = true;
                }

                HWTransform.transformColor(hwMonster.monsterSprite.gameObject,
                                            HWConstant.animNormalDuration,
                                            Color.clear,
                                            UITweener.Style.Once,
                                            UITweener.Method.Linear,
                                            "_removeMonstersInScreen",
                                            gameObject);
                break;
            }
        }
    }

    /// <summary>
    /// Every path that ends the player's attack goes through here into _preMonsterTurn.
    /// </summary>
    private void _didAttackFinish(Object obj)
    {
        Debug.Log("_didAttackFinish");
        _preMonsterTurn();
    }

    /// <summary>
    /// Starts the removal chain 0.2 seconds later.
    /// </summary>
    private void _didAttackFinishWhenMonsterDead()
    {
        Debug.Log("_didAttackFinishWhenMonsterDead");
        HWUtil.performMethodAfterDelay(gameObject, "_removeMonstersInScreen", null, 0.2f);        
    }

    /// <summary>
    /// The last step of the skill phase, after the aider. When obj is the finished effect (it has
    /// HWSpriteAnimation), it is destroyed and skill readiness is rechecked. Then the dead monsters
    /// are removed, or the enemy phase begins.
    /// </summary>
    private void _clearForBattleField(Object obj)
    {
        Debug.Log("_clearForBattleField");
        if (obj != null)
        {
            HWSpriteAnimation hwSpriteAnim = ((Component)obj).GetComponent<HWSpriteAnimation>();
            if (hwSpriteAnim != null)
            {
                _removeGameObjectByComponent(obj);
                _checkHeroSkillCanDo();

                // 如果敌人已死就停止连续划球
                if (_monsterAmount <= 0)
                {
                    _inactiveBall();
                }
            }
        }

        if (_removedMonsters.Count > 0)
        {
            runMethodAtOnce(gameObject, "_didAttackFinishWhenMonsterDead", null);
        }
        else
        {
            _didAttackFinish(null);
        }
    }

    /// <summary>
    /// Runs after the leader's skill; obj is the leader's finished effect when there was one. The
    /// aider's skill results play next, ending in _clearForBattleField.
    /// </summary>
    private void _checkSkillProcessForAider(Object obj)
    {
        Debug.Log("_checkSkillProcessForAider");
        if (obj != null)
        {
            HWSpriteAnimation hwSpriteAnim = ((Component)obj).GetComponent<HWSpriteAnimation>();
            if (hwSpriteAnim != null)
            {
                _removeGameObjectByComponent(obj);
                _checkHeroSkillCanDo();

                // 如果敌人已死就停止连续划球
                if (_monsterAmount <= 0)
                {
                    _inactiveBall();
                }
            }
        }

        HWHero aider = getHWHeroByBattleMonster(_battleDirector.BattleTeam.Aider);
        _doCheckSkillProcess(aider, LeaderEffectType.Aider, "AIDER_SKILL", "_clearForBattleField");
    }

    /// <summary>
    /// StartLeaderAttack runs before the leader's results are fetched, and the chain then continues
    /// with the aider.
    /// </summary>
    private void _checkSkillProcessForLeader()
    {
        _battleDirector.StartLeaderAttack();

        Debug.Log("_checkSkillProcessForLeader");
        HWHero leader = getHWHeroByBattleMonster(_battleDirector.BattleTeam.Leader);
        _doCheckSkillProcess(leader, LeaderEffectType.TeamLeader, "LEADER_SKILL", "_checkSkillProcessForAider");
    }

    /// <summary>
    /// Plays one hero's automatic skill results and then continues with callbackMethod. With no
    /// results, the callback runs next. A single Damage result plays with skillFlag, which
    /// _doAfterAttack maps to the next step. A single Recover scrolls the blood bar when it can
    /// heal and stores the callback on the hero. Several results play as an AOE.
    /// </summary>
    private void _doCheckSkillProcess(HWHero hero, LeaderEffectType effectType, string skillFlag, string callbackMethod)
    {
        IList<AttackResult> ars = _battleDirector.GetAttackResult(hero.monster.MonsterId);
        Debug.Log("=====> ars count: " + ars.Count);
        if (ars == null || ars.Count == 0)
        {
            runMethodAtOnce(gameObject, callbackMethod, null);
        }
        else
        {
            if (ars.Count == 1)
            {
                AttackResult ar = ars[0];
                if (ar.Skill != null && ar.Skill.SkillClass.Effect == SkillEffect.Damage)
                {
                    Debug.Log("Damage");
                    _jumpForLeaderAidEffect(effectType, true);
                    hero.userData = skillFlag;
                    _effectShow.showSkillEffect(hero, ar);
                }
                else if (ar.Skill != null && ar.Skill.SkillClass.Effect == SkillEffect.Recover)
                {
                    HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
                    bloodBar.clearBloods();
                    Debug.Log("Recover: " + ar.SendHp);
                    // Healing is skipped when it would add nothing (SendHp of 0) or the bar is
                    // already full; the chain then continues at once.
                    if (ar.SendHp > 0 && bloodBar.currentBlood < bloodBar.maxBlood)
                    {
                        hero.callbackGameObject = gameObject;
                        hero.callbackMethod = callbackMethod;
                        _jumpForLeaderAidEffect(effectType, true);

                        Debug.Log("start scroll blood: " + ar.SendHp);
                        bloodBar.scrollByBallAmount(-999999, ar.SendHp, hero.gameObject, "_refreshBloodForSkill");
                    }
                    else
                    {
                        runMethodAtOnce(gameObject, callbackMethod, null);
                    }
                }
                else
                {
                    if (ar.Skill != null)
                    {
                        Debug.LogError("Unknown SkillEffect: " + ar.Skill.SkillClass.Effect);
                    }
                    else
                    {
                        Debug.LogError("Unknown SkillEffect: " + "null");
                    }
                    
                }
            }
            else
            {
                // Only the last of several results carries skillFlag, so only its hit continues
                // the chain.
                _jumpForLeaderAidEffect(effectType, true);

                hero.userData = null;
                Debug.Log("Damage AOE");
                for (int i = 0; i < ars.Count; i++)
                {
                    if (i == ars.Count - 1)
                    {
                        hero.userData = skillFlag;
                    }
                    _effectShow.showSkillEffect(hero, ars[i]);
                    Debug.Log("loop " + i);
                }
            }            
        }
    }

    /// <summary>
    /// Applies one finished hero hit. userDatas holds, in order, the tag, the target HWMonster, the
    /// hero and the AttackResult. The target loses ReceiverDp, any SendHp heal is scrolled into the
    /// blood bar, and a killed target moves to _removedMonsters. The tag then chooses the follow-up
    /// effect callback. It returns false only for an AOE hit that is not the last one.
    /// </summary>
    private bool _doAfterAttack(Object obj)
    {
        Debug.Log("_doAfterAttack");
        if (obj != null)
        {
            HWHeroPowerChange heroPowerChange = ((Component)obj).gameObject.GetComponent<HWHeroPowerChange>();
            if (heroPowerChange != null)
            {
                Debug.Log("_doAfterAttack doing...");
                // The tags SKILL, LEADER_SKILL and AIDER_SKILL match the values this board stores
                // in hero.userData before showSkillEffect. The AOE and NORMAL_ tags come from
                // _doAttackMonsters2.
                string userData = (string)heroPowerChange.userDatas[0];
                HWMonster attackedMonster = (HWMonster)heroPowerChange.userDatas[1];
                HWHero hero = (HWHero)heroPowerChange.userDatas[2];
                AttackResult ar = (AttackResult)heroPowerChange.userDatas[3];

                int percent = ar.ReceiverDp;

                Debug.Log("Receive " + userData + ": hero = " + hero.battleMonster.Index + ", attackedMonster=" + attackedMonster.monster.Index);

                int dp = -1 * percent;
                hero.lightFg.alpha = 0;
                attackedMonster.refreshBlood(dp, hero.battleMonster, false, ar.IsSecondaryEp);

                if (attackedMonster.monster.AntiShieldSkill != null)
                {
                    attackedMonster.antiShieldEffect(null);
                }
                
                if (ar.SendHp > 0)
                {
                    HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
                    bloodBar.scrollByBallAmount(-999999, ar.SendHp, hero.gameObject, "_refreshBloodForSkill");
                }

                // The lock and the Contains check keep a monster killed by two hits from being
                // listed or subtracted twice.
                if (attackedMonster.isDead)
                {
                    Debug.Log(">>>>>> dead: " + attackedMonster + ", index=" + attackedMonster.monster.Index);
                    lock (_lock)
                    {
                        if (!_removedMonsters.Contains(attackedMonster.GetComponent<UIPanel>()))
                        {
                            _removedMonsters.Add(attackedMonster.GetComponent<UIPanel>());
                            _monsters.Remove(attackedMonster.GetComponent<UIPanel>());
                            if (_monsterAmount > 0)
                            {
                                _monsterAmount--;
                            }
                        }
                        else
                        {
                            Debug.LogError("Deader cannot to die again: " + attackedMonster.monster.Index);
                        }
                    }
                }

                // Each skill tag names the next step in the chain: SKILL goes to
                // _invokeAfterSkill, LEADER_SKILL to _checkSkillProcessForAider and AIDER_SKILL to
                // _clearForBattleField. Normal and AOE hits pass no callback, because
                // _doAttackMonsters2 continues on its own.
                if (userData.Equals("SKILL"))
                {
                    attackedMonster.showExpLight(hero.battleMonster.MonsterClass.MainEp);
                    _effectShow.attackPlay(((Component)obj).gameObject.transform.localPosition
                                            + new Vector3(0, attackedMonster.monsterSprite.transform.localScale.y / 6, Mathf.Abs(((Component)obj).gameObject.transform.localPosition.z) - 100),
                                            hero.monster.MonsterClass.MainEp,
                                            "_invokeAfterSkill");
                }
                else if (userData.Equals("LEADER_SKILL"))
                {
                    attackedMonster.showExpLight(hero.battleMonster.MonsterClass.MainEp);
                    _effectShow.attackPlay(((Component)obj).gameObject.transform.localPosition
                                            + new Vector3(0, attackedMonster.monsterSprite.transform.localScale.y / 6, Mathf.Abs(((Component)obj).gameObject.transform.localPosition.z) - 100),
                                            hero.monster.MonsterClass.MainEp,
                                            "_checkSkillProcessForAider");
                }
                else if (userData.Equals("AIDER_SKILL"))
                {
                    attackedMonster.showExpLight(hero.battleMonster.MonsterClass.MainEp);
                    _effectShow.attackPlay(((Component)obj).gameObject.transform.localPosition
                                            + new Vector3(0, attackedMonster.monsterSprite.transform.localScale.y / 6, Mathf.Abs(((Component)obj).gameObject.transform.localPosition.z) - 100),
                                            hero.monster.MonsterClass.MainEp,
                                            "_clearForBattleField");
                }
                else
                {
                    if (ar.IsSecondaryEp)
                    {
                        attackedMonster.showExpLight(hero.battleMonster.MonsterClass.SecondaryEp);
                    }
                    else
                    {
                        attackedMonster.showExpLight(hero.battleMonster.MonsterClass.MainEp);
                    }
                    
                    _effectShow.attackPlay(((Component)obj).gameObject.transform.localPosition
                                                + new Vector3(0, attackedMonster.monsterSprite.transform.localScale.y / 6, Mathf.Abs(((Component)obj).gameObject.transform.localPosition.z) - 100),
                                            hero.monster.MonsterClass.MainEp);
                }

                HWAnimationTools.ShakeKickBack(attackedMonster.gameObject, 4.0f, HWConstant.animNormalDuration * 2);

                _removeGameObjectByComponent(obj);

                // Example: three AOE hits are awaited. The first two bring the counter to 2 and
                // then 1 and return false; the third brings it to 0 and lets the next hero attack.
                if (userData.Equals("AOE"))
                {
                    lock (_lock)
                    {
                        _aoeAttackFlag--;
                        if (_aoeAttackFlag > 0)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 英雄开始攻击
    /// </summary>
    /// <param name="obj"></param>
    private void _doAttackMonsters2(Object obj)
    {
        // The normal attack phase, one hero at a time. Each call first applies the hit that just
        // finished. It then walks _heros from _heroAttackCount to the next hero with attack
        // results, clearing the powers of heroes it skips. That hero attacks one target or all its
        // targets, with this method as the callback. When no hero is left, the leader skill check
        // is scheduled.
        Debug.Log("_doAttackMonsters2");
        if (!_doAfterAttack(obj))
        {
            return;
        }

        IList<AttackResult> ars = null;
        HWHero hero = null;

        // Every path through the loop advances _heroAttackCount exactly once, so the next call
        // resumes at the slot after the attacking hero. Once all monsters are dead, the remaining
        // heroes are skipped.
        while (_heroAttackCount < _totalHeroAmount)
        {
            UIPanel uiPanelHero = _heros[_heroAttackCount];
            if (uiPanelHero != null)
            {
                hero = uiPanelHero.GetComponent<HWHero>();

                if (_monsterAmount <= 0)
                {
                    hero.clearPowers();
                    _heroAttackCount++;
                    continue;
                }

                ars = _battleDirector.GetAttackResult(hero.monster.MonsterId);
                if (ars == null || ars.Count == 0)
                {
                    hero.clearPowers();
                    _heroAttackCount++;
                    continue;
                }

                _heroAttackCount++;

                break;
            }

            _heroAttackCount++;
        }

        // Only the first caller that finds no hero left schedules the leader step. The flag is
        // reset in notifyBoardPlay.
        if (ars == null || ars.Count == 0)
        {
            lock (_lock)
            {
                if (_heroAttackFinish)
                {
                    return;
                }
                _heroAttackFinish = true;

                HWUtil.performMethodAfterDelay(gameObject, "_checkSkillProcessForLeader", null, 0.2f);

                return;
            }
        }

        // Lights the attacking hero; _doAfterAttack turns the light off when a hit lands.
        hero.lightFg.alpha = 0.3f;
        hero.lightFg.gameObject.transform.localScale = new Vector3(144, 144, 1.0f);
        if (ars.Count == 1)
        {
            AttackResult ar = ars[0];

            HWMonster attackMonster = getHWMonsterByBattleMonster(ar.Receiver);

            // The target may already be gone. In that case the hero's powers are cleared and the
            // phase jumps to the leader step.
            if (attackMonster == null)
            {
                hero.clearPowers();
                Debug.LogError("Not Found >>> Hero " + ar.Sender.Index + " --> Monster(" + ar.ReceiverDead + ") " + ar.Receiver.Index);
                Debug.LogError("not found monster seqid to attack");
                //余下的从头开始
                HWUtil.performMethodAfterDelay(gameObject, "_checkSkillProcessForLeader", null, 0.2f);

                return;
            }

            attackMonster.currentHp = ar.ReceiverCurrentHp;
            attackMonster.isDead = ar.ReceiverDead;

            // Any NORMAL_ tag falls through to the plain effect in _doAfterAttack, so the random
            // number only tells hits apart in the log. Random.Range with ints excludes the upper
            // bound, giving 1000–9999.
            string userData = "NORMAL_" + Random.Range(1000, 10000);
            Debug.Log("Send " + userData + " Hero " + ar.Sender.Index + " --> Monster(" + ar.ReceiverDead + ") " + ar.Receiver.Index);
            ArrayList vs = new ArrayList();
            vs.Add(userData);
            vs.Add(attackMonster);
            vs.Add(hero);
            vs.Add(ar);

            UIPanel uiPanelAttackMonster = attackMonster.GetComponent<UIPanel>();
            Vector3 origin = new Vector3(uiPanelAttackMonster.transform.localPosition.x, attackMonster.explodeY, uiPanelAttackMonster.transform.localPosition.z);
            hero.attack(origin, gameObject, "_doAttackMonsters2", vs);
        }
        else
        {
            // Set to the number of results before launching. Skipped targets are subtracted, so
            // only launched hits are awaited.
            _aoeAttackFlag = ars.Count;

            // If no target is found at all, nothing was launched and no callback will come, so the
            // leader step is scheduled directly below.
            bool found = false;
            for (int i = 0; i < ars.Count; i++)
            {
                AttackResult ar = ars[i];

                HWMonster attackMonster = getHWMonsterByBattleMonster(ar.Receiver);
                if (attackMonster == null)
                {
                    Debug.LogError("Not Found >>> Hero " + ar.Sender.Index + " --> Monster(" + ar.ReceiverDead + ") " + ar.Receiver.Index);
                    Debug.LogError("Not found monster seqid to attack");
                    // 如果不忽略，一但没找到目标，将一异常，导致英雄死于无形之中
                    _aoeAttackFlag--;
                    continue;
                }
                found = true;

                attackMonster.currentHp = ar.ReceiverCurrentHp;
                attackMonster.isDead = ar.ReceiverDead;

                ArrayList vs = new ArrayList();
                vs.Add("AOE");
                vs.Add(attackMonster);
                vs.Add(hero);
                vs.Add(ar);

                UIPanel uiPanelAttackMonster = attackMonster.GetComponent<UIPanel>();
                Vector3 origin = new Vector3(uiPanelAttackMonster.transform.localPosition.x, attackMonster.explodeY, uiPanelAttackMonster.transform.localPosition.z);
                hero.attack(origin, gameObject, "_doAttackMonsters2", vs);
            }

            hero.attackAOE = false;
            if (!found)
            {
                hero.clearPowers();
                Debug.LogError("Not found monsterAOE seqid to attack");
                HWUtil.performMethodAfterDelay(gameObject, "_checkSkillProcessForLeader", null, 0.2f);
                return;
            }
        }

        hero.clearPowers();
    }

    // 进攻开始
    private void _attackMonster()
    {
        // Begins the hero attacks. The dead list is emptied, the hero cursor reset and the blood
        // bar refreshed, and _doAttackMonsters2 runs after waitForRefreshBlood.
        Debug.Log("_attackMonster");
        _removedMonsters.Clear();
        _heroAttackCount = 0;
        HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
        bloodBar.refresh(true, Vector3.zero);
        HWUtil.performMethodAfterDelay(gameObject, "_doAttackMonsters2", null, HWConstant.waitForRefreshBlood);
    }

    /// <summary>
    /// Runs a method by name after 0.001 seconds instead of within the current call, so the caller
    /// returns before the next chain step starts.
    /// </summary>
    public void runMethodAtOnce(GameObject go, string methodName, object p)
    {
        HWUtil.performMethodAfterDelay(go, methodName, p, 0.001f);
    }

    //上
    private void patchUp(HWColorBall ball, int removeId, int vCount)
    {
        // Gives a vertical run's shared length to this ball and to every same-typed ball above it,
        // marking unmarked ones with removeId and counting them in removeCount. It is used after a
        // downward walk lengthened a run that had already been walked upward.
        if (ball.getRemoveId() == -1)
        {
            ball.setRemoveId(removeId);
            ball.verticalCount = vCount;
            removeCount++;
        }
        else
        {
            ball.verticalCount = vCount;
        }

        if (ball.getRow() < HWConstant.row - 1 && _balls[ball.getRow() + 1][ball.getCol()] != null)
        {
            HWColorBall nextBall = _balls[ball.getRow() + 1][ball.getCol()].GetComponent<HWColorBall>();
            if (nextBall.getBallType() == ball.getBallType())
            {
                patchUp(nextBall, removeId, vCount);
            }
        }
    }

    //左
    private void patchLeft(HWColorBall ball, int removeId, int hCount)
    {
        // Same as patchUp, but leftward along the row, using horizontalCount.
        if (ball.getRemoveId() == -1)
        {
            ball.setRemoveId(removeId);
            ball.horizontalCount = hCount;
            removeCount++;
        }
        else
        {
            ball.horizontalCount = hCount;
        }

        if (ball.getCol() > 0 && _balls[ball.getRow()][ball.getCol() - 1] != null)
        {
            HWColorBall nextBall = _balls[ball.getRow()][ball.getCol() - 1].GetComponent<HWColorBall>();
            if (nextBall.getBallType() == ball.getBallType())
            {
                patchLeft(nextBall, removeId, hCount);
            }
        }
    }

    /// <summary>
    /// Walks one step up if the ball above has the same type and has not yet been walked
    /// vertically. The upper ball's count is this ball's count plus one, and after the recursive
    /// walk the run length found at the top comes back down. Once it reaches 3, both balls are
    /// marked. A bottom-up run of three gives counts 1, 2, 3, copied back as 3, 3, 3, so all three
    /// are marked.
    /// </summary>
    private bool findSlaveForUp(HWColorBall ball, int removeId)
    {
        int row = ball.getRow();
        int col = ball.getCol();
        bool upWalked = false;
        if (row < HWConstant.row - 1 && _balls[row + 1][col] != null)
        {
            HWColorBall tball = _balls[row + 1][col].GetComponent<HWColorBall>();
            if (tball.getBallType() == ball.getBallType() && !tball.verticalFlag)
            {
                upWalked = true;

                ball.verticalFlag = true;
                tball.verticalFlag = true;
                tball.verticalCount = ball.verticalCount + 1;
                findSlave(tball, removeId, DirectType.UP);
                ball.verticalCount = tball.verticalCount;
                if (ball.verticalCount >= 3)
                {
                    if (ball.getRemoveId() == -1)
                    {
                        ball.setRemoveId(removeId);
                        removeCount++;
                    }

                    if (tball.getRemoveId() == -1)
                    {
                        tball.setRemoveId(removeId);
                        removeCount++;
                    }
                }
            }
        }
        return upWalked;
    }

    /// <summary>
    /// Walks one step down. If this same search already walked up from this ball (walkUp), the
    /// longer total is also pushed to the balls above with patchUp. Starting from the middle of
    /// three, the up walk gives 2, the ball below gets 3, and patchUp marks the top ball.
    /// </summary>
    private void findSlaveForDown(HWColorBall ball, int removeId, bool walkUp)
    {
        int row = ball.getRow();
        int col = ball.getCol();
        if (row > 0 && _balls[row - 1][col] != null)
        {
            HWColorBall tball = _balls[row - 1][col].GetComponent<HWColorBall>();
            if (tball.getBallType() == ball.getBallType() && !tball.verticalFlag)
            {
                ball.verticalFlag = true;
                tball.verticalFlag = true;
                tball.verticalCount = ball.verticalCount + 1;
                findSlave(tball, removeId, DirectType.DOWN);
                ball.verticalCount = tball.verticalCount;

                if (ball.verticalCount >= 3)
                {
                    if (ball.getRemoveId() == -1)
                    {
                        ball.setRemoveId(removeId);
                        removeCount++;
                    }

                    if (tball.getRemoveId() == -1)
                    {
                        tball.setRemoveId(removeId);
                        removeCount++;
                    }

                    if (walkUp)
                    {
                        HWColorBall upBall = _balls[row + 1][col].GetComponent<HWColorBall>();
                        patchUp(upBall, removeId, ball.verticalCount);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The horizontal twin of findSlaveForUp. It walks to col − 1, using horizontalCount and
    /// horizontalFlag.
    /// </summary>
    private bool findSlaveForLeft(HWColorBall ball, int removeId)
    {
        int row = ball.getRow();
        int col = ball.getCol();
        bool leftWalked = false;
        if (col > 0 && _balls[row][col - 1] != null)
        {
            HWColorBall tball = _balls[row][col - 1].GetComponent<HWColorBall>();
            if (tball.getBallType() == ball.getBallType() && !tball.horizontalFlag)
            {
                leftWalked = true;

                ball.horizontalFlag = true;
                tball.horizontalFlag = true;
                tball.horizontalCount = ball.horizontalCount + 1;
                findSlave(tball, removeId, DirectType.LEFT);
                ball.horizontalCount = tball.horizontalCount;

                if (ball.horizontalCount >= 3)
                {
                    if (ball.getRemoveId() == -1)
                    {
                        ball.setRemoveId(removeId);
                        removeCount++;
                    }

                    if (tball.getRemoveId() == -1)
                    {
                        tball.setRemoveId(removeId);
                        removeCount++;
                    }
                }
            }
        }
        return leftWalked;
    }

    /// <summary>
    /// The horizontal twin of findSlaveForDown. It walks to col + 1 and uses patchLeft when this
    /// search already walked left.
    /// </summary>
    private void findSlaveForRight(HWColorBall ball, int removeId, bool walkLeft)
    {
        int row = ball.getRow();
        int col = ball.getCol();
        if (col < HWConstant.col - 1 && _balls[row][col + 1] != null)
        {
            HWColorBall tball = _balls[row][col + 1].GetComponent<HWColorBall>();
            if (tball.getBallType() == ball.getBallType() && !tball.horizontalFlag)
            {
                ball.horizontalFlag = true;
                tball.horizontalFlag = true;
                tball.horizontalCount = ball.horizontalCount + 1;
                findSlave(tball, removeId, DirectType.RIGHT);
                ball.horizontalCount = tball.horizontalCount;

                if (ball.horizontalCount >= 3)
                {
                    if (ball.getRemoveId() == -1)
                    {
                        ball.setRemoveId(removeId);
                        removeCount++;
                    }

                    if (tball.getRemoveId() == -1)
                    {
                        tball.setRemoveId(removeId);
                        removeCount++;
                    }

                    if (walkLeft)
                    {
                        HWColorBall leftBall = _balls[row][col - 1].GetComponent<HWColorBall>();
                        patchLeft(leftBall, removeId, ball.horizontalCount);
                    }
                }
            }
        }
    }

    /// <summary>
    /// A flood search from one ball for runs of three or more in a line. The walk flags stop a ball
    /// from being walked twice on the same axis, so each run is measured once. Every marked ball
    /// gets the same removeId, so runs that share a ball end up in one group.
    /// </summary>
    private void findSlave(HWColorBall ball, int removeId, DirectType directType)
    {
        bool upWalked = false;
        bool leftWalked = false;
        switch (directType)
        {
            case DirectType.UP:
                upWalked = findSlaveForUp(ball, removeId);
                break;

            case DirectType.DOWN:
                findSlaveForDown(ball, removeId, upWalked);
                break;

            case DirectType.LEFT:
                leftWalked = findSlaveForLeft(ball, removeId);
                break;

            case DirectType.RIGHT:
                findSlaveForRight(ball, removeId, leftWalked);
                break;
        }

        if (directType != DirectType.UP)
        {
            upWalked = findSlaveForUp(ball, removeId);
        }

        if (directType != DirectType.DOWN)
        {
            findSlaveForDown(ball, removeId, upWalked);
        }

        if (directType != DirectType.LEFT)
        {
            leftWalked = findSlaveForLeft(ball, removeId);
        }

        if (directType != DirectType.RIGHT)
        {
            findSlaveForRight(ball, removeId, leftWalked);
        }
    }

    // 寻找附近球 
    private int _findNearBalls()
    {
        // Marks all groups on the board and returns how many it found. removeId starts at 0 and
        // only advances after a search has marked something, so groups are numbered 0, 1, 2 and so
        // on in scan order: bottom row first, left to right.
        int removeId = 0;
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                if (_balls[i][j] == null)
                {
                    continue;
                }

                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                // Balls already given a group number above 0 are not searched again.
                if (hwColorBall.getRemoveId() > 0)
                {
                    continue;
                }

                // removeCount is reset for each starting ball, so a search that marks nothing
                // leaves removeId unchanged for the next group.
                removeCount = 0;

                findSlave(hwColorBall, removeId, DirectType.NONE);

                if (removeCount > 0)
                {
                    removeId++;
                }
            }
        }

        return removeId;
    }

    /// <summary>
    /// Callback for the power balls and the invisible timer sprite that _doThrowPower makes. A
    /// colour ball adds main and secondary power to its hero, and a heart adds recovery to the
    /// blood bar. _doThrowPower sets neither a hero nor a blood bar on the timer sprite, so it
    /// reaches the last branch and removes the next group.
    /// </summary>
    private void _removePowerBall(Object obj)
    {
        HWHeroPowerChange heroPowerChange = ((Component)obj).gameObject.GetComponent<HWHeroPowerChange>();
        if (heroPowerChange.powerType == HWHeroPowerChange.PowerType.SAMECOLOR && heroPowerChange.hero != null)
        {
            if (heroPowerChange.powerValue > 0)
            {
                heroPowerChange.hero.scrollByBallAmount(heroPowerChange.amount, heroPowerChange.powerValue);
            }

            if (heroPowerChange.powerSlaveValue > 0)
            {
                heroPowerChange.hero.slaveScrollByBallAmount(heroPowerChange.amount, heroPowerChange.powerSlaveValue);
            }
        }
        else if (heroPowerChange.powerType == HWHeroPowerChange.PowerType.HEART && heroPowerChange.bloodBar != null)
        {
            heroPowerChange.bloodBar.scrollByBallAmount(heroPowerChange.amount, heroPowerChange.powerValue);
        }
        else
        {
            _removeNearBalls();
        }

        _removeGameObjectByComponent(obj);
    }

    /// <summary>
    /// Reports one removed group to the director and shows where its power goes. Unless blocked, a
    /// peach group sends a heart ball to the blood bar, and other colours send a ball to each
    /// unfrozen hero that uses that colour. Every hero and the blood bar then record exactly one
    /// entry per group, so an entry's index equals its group number. An invisible sprite times the
    /// step.
    /// </summary>
    private void _doThrowPower(HWColorBall ball, int ballCount, int enhanceBallCount)
    {
        int sound = 0;
        _battleDirector.Erase(ball.getBallType(), ballCount, enhanceBallCount);

        HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
        if (!_blockMode)
        {
            if (ball.getBallType() == ElementProperty.Peach)
            {//桃心特效
                sound = 1;
                UISprite bloodPowerBall = (UISprite)Object.Instantiate(powerBall);
                HWHeroPowerChange heroPowerChange = bloodPowerBall.gameObject.GetComponent<HWHeroPowerChange>();
                heroPowerChange.powerType = HWHeroPowerChange.PowerType.HEART;
                heroPowerChange.amount = ballCount;
                heroPowerChange.powerValue = _battleDirector.GetEraseRp();
                heroPowerChange.bloodBar = bloodBar;
                bloodPowerBall.transform.parent = transform;
                bloodPowerBall.transform.localScale = new Vector3(HWConstant.powerBallSize, HWConstant.powerBallSize, 1);
                bloodPowerBall.depth = 99;
                bloodPowerBall.transform.localPosition = ball.transform.localPosition + new Vector3(0, 0, -200);
                HWTransform.transformBezierForPowerBall(bloodPowerBall.gameObject,
                                                            bloodPanel.transform.localPosition + new Vector3(0, 0, -100),
                                                            HWConstant.powerBallFlyDuration,
                                                            UITweener.Style.Once,
                                                            UITweener.Method.EaseOut,
                                                            "_removePowerBall",
                                                            gameObject);
            }
            else 
            {
                for (int i = 0; i < _totalHeroAmount; i++)
                {
                    if (_heros[i] == null)
                    {
                        continue;
                    }
                    HWHero hero = _heros[i].GetComponent<HWHero>();
                    //冻结
                    if (hero.beFreesed)
                    {
                        continue;
                    }
                    if (hero.monster.MonsterClass.MainEp == ball.getBallType() || hero.monster.MonsterClass.SecondaryEp == ball.getBallType())
                    {
                        sound = 1;
                        UISprite heroPowerBall = (UISprite)Object.Instantiate(powerBall);
                        HWHeroPowerChange heroPowerChange = heroPowerBall.gameObject.GetComponent<HWHeroPowerChange>();
                        heroPowerChange.powerType = HWHeroPowerChange.PowerType.SAMECOLOR;
                        heroPowerChange.amount = ballCount;
                        heroPowerChange.hero = hero;

                        heroPowerChange.powerValue = _battleDirector.GetEraseDp(hero.monster.MonsterId, false);

                        heroPowerChange.powerSlaveValue = _battleDirector.GetEraseDp(hero.monster.MonsterId, true);

                        heroPowerBall.transform.parent = transform;
                        heroPowerBall.transform.localScale = new Vector3(HWConstant.powerBallSize, HWConstant.powerBallSize, 1);
                        heroPowerBall.depth = 99;
                        heroPowerBall.transform.localPosition = ball.transform.localPosition + new Vector3(0, 0, -100);
                        HWTransform.transformBezierForPowerBall(heroPowerBall.gameObject,
                                                                    hero.gameObject.transform.localPosition + new Vector3(0, 0, -100),
                                                                    HWConstant.powerBallFlyDuration,
                                                                    UITweener.Style.Once,
                                                                    UITweener.Method.EaseOut,
                                                                    "_removePowerBall",
                                                                    gameObject);
                    }
                }
            }
        }

        // Each entry is the ball count when the hero can use this colour, and otherwise the
        // negative value −(type × 100 + count + 90000); for type 4 and 3 balls that gives −90403.
        // Frozen heroes and block mode always get the negative form, so _filterIneffectiveHeros
        // and the combo sequence ignore them.
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();
            if (hero.monster.MonsterClass.MainEp == ball.getBallType() || hero.monster.MonsterClass.SecondaryEp == ball.getBallType())
            {
                //冻结 or 晕眩
                if (hero.beFreesed || _blockMode)
                {
                    hero.addPower(-1 * ((int)ball.getBallType() * 100 + ballCount + 90000));
                    hero.addSlavePower(-1 * ((int)ball.getBallType() * 100 + ballCount + 90000));
                    continue;
                }

                if (hero.monster.MonsterClass.MainEp == ball.getBallType())
                {
                    hero.addPower(ballCount);
                }
                else
                {
                    hero.addPower(-1 * ((int)ball.getBallType() * 100 + ballCount + 90000));
                }

                if (hero.monster.MonsterClass.SecondaryEp == ball.getBallType())
                {
                    hero.addSlavePower(ballCount);
                }
                else
                {
                    hero.addSlavePower(-1 * ((int)ball.getBallType() * 100 + ballCount + 90000));
                }
            }
            else
            {
                hero.addPower(-1 * ((int)ball.getBallType() * 100 + ballCount + 90000));
                hero.addSlavePower(-1 * ((int)ball.getBallType() * 100 + ballCount + 90000));
            }
        }

        // The blood bar records the count only for a peach group outside block mode.
        if (ball.getBallType() == ElementProperty.Peach && !_blockMode)
        {
            bloodBar.addBlood(ballCount);
        }
        else
        {
            bloodBar.addBlood(-1 * ((int)ball.getBallType() * 100 + ballCount + 90000));
        }

        UISprite sprite = (UISprite)Object.Instantiate(powerBall);
        sprite.transform.parent = transform;
        sprite.color = Color.clear;
        sprite.transform.localScale = new Vector3(36, 36, 1);
        sprite.transform.localPosition = ball.transform.localPosition + new Vector3(0, 0, -100);
        sprite.depth = 19;

        // The timer lasts the fly time, plus two scroll times when a power ball was thrown (sound
        // = 1). So the next group starts only after the scroll.
        HWTransform.transformScale(sprite.gameObject,
                                    HWConstant.powerBallFlyDuration + HWConstant.powerScrollDuration * 2 * sound,
                                    new Vector3(0, 0, 0),
                                    UITweener.Style.Once,
                                    UITweener.Method.Linear,
                                    "_removePowerBall",
                                    gameObject);
    }

    // 更新英雄数据
    private bool _heroColorExists(HWColorBall ball)
    {
        // True when a group of this ball's type can give power. That is never in block mode,
        // always for peach, and otherwise only when an unfrozen hero has this type as its main or
        // secondary element.
        if (_blockMode)
        {
            return false;
        }

        if (ball.getBallType() == ElementProperty.Peach)
        {
            return true;
        }

        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();

            //冻结
            if (hero.beFreesed)
            {
                continue;
            }

            if (hero.monster.MonsterClass.MainEp == ball.getBallType())
            {
                return true;
            }
            else if (hero.monster.MonsterClass.SecondaryEp == ball.getBallType())
            {
                return true;
            }            
        }

        return false;
    }

    /// <summary>
    /// Shows the combo label for the current group and throws its power. The sound's pitch rises by
    /// 0.1 per group, so group 3 plays at 1.3. The label reads Combo N+1 only from the second group
    /// on, and only once some group could give power. The first usable group gets an empty label
    /// but still sets _showedCombo.
    /// </summary>
    private void _doWhenSmoothAway(HWColorBall ball, int ballCount, int enhanceBallCount)
    {
        UILabel label = (UILabel)Object.Instantiate(comboText);
        label.transform.parent = transform;
        label.transform.localPosition = ball.transform.localPosition + new Vector3(0, 0, -211.0f);
        label.transform.localScale = new Vector3(56, 56, 1);
        HWTools.PlaySound(_sfxCombo, false, 1.0f, 1.0f + 0.1f * _currentGroup);

        if (_currentGroup > 0 && (_heroColorExists(ball) || _showedCombo))
        {
            label.text = "Combo " + (_currentGroup + 1);
            HWTransform.transformScale(label.gameObject, 0.2f, new Vector3(28.0f, 28.0f, 1));
            _showedCombo = true;
        }
        else
        {
            label.text = string.Empty;

            if (_heroColorExists(ball))
            {
                _showedCombo = true;
            }
        }

        _comboList.Add(label);

        _doThrowPower(ball, ballCount, enhanceBallCount);
    }

    /// <summary>
    /// Destroys every ball marked removeIdNow, together with its tempSprite, and leaves the cell
    /// null for _dropDown.
    /// </summary>
    private void _doRemoveBalls()
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                if (_balls[i][j] == null)
                {
                    continue;
                }
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                if (hwColorBall.getRemoveId() == removeIdNow)
                {
                    if (hwColorBall.tempSprite != null)
                    {
                        hwColorBall.tempSprite.transform.parent = null;
                        Destroy(hwColorBall.tempSprite.transform.gameObject);
                        hwColorBall.tempSprite = null;
                    }

                    _balls[i][j].transform.parent = null;
                    Destroy(_balls[i][j].gameObject);
                    _balls[i][j] = null;
                }
            }
        }
    }

    // 被消除球 
    private void _removeNearBalls()
    {
        // Processes one group per call. When all groups of this pass are done, the faded balls are
        // destroyed and the grid is refilled. Otherwise every ball of group _currentGroup is
        // collected, counted (with its HasPlus balls counted too), marked removeIdNow and faded
        // out.
        if (_currentGroup == _totalGroup)
        {
            _doRemoveBalls();

            _dropDown();

            return;
        }

        //3-3-3 2-2-3 2-2-2
        int count = 0;
        int enhanceCount = 0;
        HWColorBall ball = null;
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                if (_balls[i][j] == null)
                {
                    continue;
                }

                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                // removeId is numbered per pass, so adding _lastTotalGroup converts it to the
                // group number across the whole move.
                if (hwColorBall.getRemoveId() + _lastTotalGroup != _currentGroup)
                {
                    continue;
                }

                count++;
                if (hwColorBall.HasPlus)
                {
                    enhanceCount++;
                }

                // The second ball in scan order stands for the group: its type and position drive
                // the label and the power balls. Groups are only marked in runs of three or more,
                // so a second ball is found.
                if (count == 2)
                {
                    ball = hwColorBall;
                }

                hwColorBall.setRemoveId(removeIdNow);
                HWTransform.transformColor(_balls[i][j].gameObject,
                                            HWConstant.nearBallsAlphaDuration,
                                            Color.clear,
                                            UITweener.Style.Once,
                                            UITweener.Method.EaseOut);
            }
        }

        _doWhenSmoothAway(ball, count, enhanceCount);

        _currentGroup++;
    }

    /// <summary>
    /// New balls start unmarked, at depth 11 and half alpha, parented to the board.
    /// </summary>
    public UISprite _makeNewBall()
    {
        UISprite sprite = (UISprite)Object.Instantiate(colorBall);
        HWColorBall hwColorBall = sprite.GetComponent<HWColorBall>();
        hwColorBall.setBoard(this);
        hwColorBall.setRemoveId(-1);
        hwColorBall.horizontalCount = 1;
        hwColorBall.horizontalFlag = false;
        hwColorBall.verticalCount = 1;
        hwColorBall.verticalFlag = false;
        sprite.transform.parent = transform;
        sprite.transform.localScale = new Vector3(1, 1, 1);
        sprite.depth = 11;
        sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);

        return sprite;
    }

    /// <summary>
    /// Adds blankCount new balls at the top of a column, each starting blankCount cells above its
    /// own cell. Refills skip the guide and line checks in _getRandomBall. If no ball has the
    /// callback yet, the first new ball calls smoothAwayNearBalls when it lands.
    /// </summary>
    private void _dropDownNewBalls(int col, int blankCount, bool callBack)
    {
        if (blankCount == 0)
        {
            return;
        }

        float leftEdge = (HWConstant.screenWidth - HWConstant.ballEdgeLen * HWConstant.col) / 2 - 1;

        for (int i = blankCount - 1; i >= 0; i--)
        {
            UISprite ball = _makeNewBall();
            HWColorBall hwColorBall = ball.GetComponent<HWColorBall>();
            hwColorBall.setRow(HWConstant.row - 1 - i);
            hwColorBall.setCol(col);
            hwColorBall.setX(leftEdge + hwColorBall.getCol() * HWConstant.ballEdgeLen + HWConstant.ballEdgeLen / 2 - HWConstant.screenWidth / 2);
            hwColorBall.setY(hwColorBall.getRow() * HWConstant.ballEdgeLen + HWConstant.ballEdgeLen / 2 - HWConstant.screenHeight / 2);
            ball.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            int type = _getRandomBall(_battleField.Substage.BallType, -1, -1);
            hwColorBall.setBallType((ElementProperty)type);
            ball.spriteName = "ball_" + type;
            ball.MakePixelPerfect();

            // Starting blankCount edges higher makes the new balls fall the same distance as the
            // old balls in the column.
            ball.transform.localPosition = new Vector3(hwColorBall.getX(),
                                                        hwColorBall.getY() + blankCount * HWConstant.ballEdgeLen,
                                                        0);
            _balls[hwColorBall.getRow()][hwColorBall.getCol()] = ball;
            if (!callBack)
            {
                HWTransform.transformPosition(ball.gameObject,
                                                HWConstant.downDropDuration,
                                                new Vector3(hwColorBall.getX(), hwColorBall.getY(), 0),
                                                UITweener.Style.Once,
                                                UITweener.Method.EaseOut,
                                                "smoothAwayNearBalls",
                                                gameObject);
                callBack = true;
            }
            else
            {
                HWTransform.transformPosition(ball.gameObject,
                                                HWConstant.downDropDuration,
                                                new Vector3(hwColorBall.getX(), hwColorBall.getY(), 0),
                                                UITweener.Style.Once,
                                                UITweener.Method.EaseOut,
                                                null,
                                                null);
            }
        }
    }

    /// <summary>
    /// Compacts each column downward and refills it. Scanning a column from the bottom, blankCount
    /// counts the empty cells so far, and each ball above them moves down by that many rows. In a
    /// 5-row grid with rows 1 and 2 empty, row 3 moves to 1, row 4 moves to 2, and two new balls
    /// fill rows 3 and 4. Exactly one moving ball gets the smoothAwayNearBalls callback, so the
    /// next pass starts once.
    /// </summary>
    private void _dropDown()
    {
        bool callBack = false;
        float leftEdge = (HWConstant.screenWidth - HWConstant.ballEdgeLen * HWConstant.col) / 2 - 1;
        for (int col = 0; col < HWConstant.col; col++)
        {
            int blankCount = 0;
            for (int row = 0; row < HWConstant.row; row++)
            {
                if (_balls[row][col] == null)
                {
                    blankCount++;
                    continue;
                }

                if (blankCount == 0)
                {
                    continue;
                }

                Vector3 pos = new Vector3(leftEdge + col * HWConstant.ballEdgeLen + HWConstant.ballEdgeLen / 2 - HWConstant.screenWidth / 2,
                                            (row - blankCount) * HWConstant.ballEdgeLen + HWConstant.ballEdgeLen / 2 - HWConstant.screenHeight / 2,
                                            0);
                _balls[row - blankCount][col] = _balls[row][col];

                HWColorBall ball = _balls[row][col].GetComponent<HWColorBall>();
                ball.setRow(row - blankCount);
                ball.setY((row - blankCount) * HWConstant.ballEdgeLen + HWConstant.ballEdgeLen / 2 - HWConstant.screenHeight / 2);
                _balls[row][col] = null;

                HWColorBall hwColorBall = _balls[row - blankCount][col].GetComponent<HWColorBall>();
                if (hwColorBall.tempSprite != null)
                {
                    hwColorBall.tempSprite.transform.position = pos;
                }

                if (!callBack)
                {
                    HWTransform.transformPosition(_balls[row - blankCount][col].gameObject,
                                                    HWConstant.downDropDuration,
                                                    pos,
                                                    UITweener.Style.Once,
                                                    UITweener.Method.EaseOut,
                                                    "smoothAwayNearBalls",
                                                    gameObject);
                    callBack = true;
                }
                else
                {
                    HWTransform.transformPosition(_balls[row - blankCount][col].gameObject,
                                                    HWConstant.downDropDuration,
                                                    pos,
                                                    UITweener.Style.Once,
                                                    UITweener.Method.EaseOut,
                                                    null,
                                                    null);
                }
            }

            _dropDownNewBalls(col, blankCount, callBack);
            if (blankCount > 0)
            {
                callBack = true;
            }
        }
    }

    /// <summary>
    /// Runs after erasing. A hero's main or secondary entries, or the blood bar's, are cleared when
    /// none of them is positive, meaning no group fed that target. Cleared lists make
    /// _doWhenComboEffect skip that target for every group.
    /// </summary>
    private void _filterIneffectiveHeros()
    {
        for (int j = 0; j < _totalHeroAmount; j++)
        {
            if (_heros[j] == null)
            {
                continue;
            }
            HWHero hwHero1 = _heros[j].GetComponent<HWHero>();
            ArrayList vs = hwHero1.getPowers();

            //main
            bool find = false;
            for (int i = 0; i < vs.Count; i++)
            {
                if ((int)vs[i] > 0)
                {
                    find = true;
                    break;
                }
            }

            if (!find)
            {
                hwHero1.getPowers().Clear();
            }

            //slave
            vs = hwHero1.getSlavePowers();

            find = false;
            for (int i = 0; i < vs.Count; i++)
            {
                if ((int)vs[i] > 0)
                {
                    find = true;
                    break;
                }
            }

            if (!find)
            {
                hwHero1.getSlavePowers().Clear();
            }
        }

        HWBloodBar hb = bloodPanel.GetComponent<HWBloodBar>();
        ArrayList bs = hb.getBloods();
        bool findB = false;
        for (int i = 0; i < bs.Count; i++)
        {
            if ((int)bs[i] > 0)
            {
                findB = true;
                break;
            }
        }

        if (!findB)
        {
            hb.clearBloods();
        }
    }

    /// <summary>
    /// Slot 0 jumps for the team leader, the last slot jumps for the aider, and Both makes both
    /// jump. Empty slots are skipped.
    /// </summary>
    private void _jumpForLeaderAidEffect(LeaderEffectType effectType, bool isQuick = false)
    {
        switch (effectType)
        {
            case LeaderEffectType.TeamLeader:
                if (_heros[0] != null)
                {
                    HWHero leader = _heros[0].GetComponent<HWHero>();
                    leader.jump(isQuick);
                }
                break;
            case LeaderEffectType.Aider:
                if (_heros[_totalHeroAmount - 1] != null)
                {
                    HWHero aider = _heros[_totalHeroAmount - 1].GetComponent<HWHero>();
                    aider.jump(isQuick);
                }
                break;
            case LeaderEffectType.Both:
                if (_heros[0] != null)
                {
                    HWHero leader = _heros[0].GetComponent<HWHero>();
                    leader.jump(isQuick);
                }

                if (_heros[_totalHeroAmount - 1] != null)
                {
                    HWHero aider = _heros[_totalHeroAmount - 1].GetComponent<HWHero>();
                    aider.jump(isQuick);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The final step of a combo move. Each hero whose leader-boosted power (main, then secondary)
    /// beats its shown value scrolls up to it, and the blood bar does the same with the team's
    /// boosted recovery. The first scroll started carries the callback to _attackMonster. If
    /// nothing scrolls, _attackMonster is called directly.
    /// </summary>
    private void _powerForMasterMembers()
    {
        bool flag = false;
        LeaderEffectType dpEffectType = _battleDirector.GetLeaderEffectType(SkillEffect.Damage);

        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();
            int dpWithMain = _battleDirector.GetDpWithLeader(hero.monster.MonsterId, false);
            if (dpWithMain > hero.currentPower && !hero.beFreesed)
            {
                Debug.Log(">>> Jump Attack Master , from " + hero.currentPower + " to " + dpWithMain);
                if (!flag)
                {
                    hero.scrollByBallAmount(-88888, dpWithMain, gameObject, "_attackMonster");
                    flag = true;
                }
                else
                {
                    hero.scrollByBallAmount(-88888, dpWithMain);
                }
            }

            if (hero.monster.MonsterClass.HasSecondaryEp)
            {
                int dpWithSlave = _battleDirector.GetDpWithLeader(hero.monster.MonsterId, true);
                if (dpWithSlave > 0 && dpWithSlave > hero.currentSlavePower && !hero.beFreesed)
                {
                    Debug.Log(">>> Jump Attack MasterSlave , from " + hero.currentSlavePower + " to " + dpWithSlave);
                    if (!flag)
                    {
                        hero.slaveScrollByBallAmount(-88888, dpWithSlave, gameObject, "_attackMonster");
                        flag = true;
                    }
                    else
                    {
                        hero.slaveScrollByBallAmount(-88888, dpWithSlave);
                    }
                }
            }
        }

        // TeamAttack is called before the recovery value is read, while any damage scroll started
        // above is still running.
        _battleDirector.TeamAttack();
        LeaderEffectType rpEffectType = _battleDirector.GetLeaderEffectType(SkillEffect.Recover);

        HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
        int rpWithMain = _battleDirector.GetTeamRpWithLeader();
        if (rpWithMain > bloodBar.currentPower)
        {
            Debug.Log(">>> Jump Blood Master , from " + bloodBar.currentPower + " to " + rpWithMain);
            if (!flag)
            {
                bloodBar.scrollByBallAmount(-99999, rpWithMain, gameObject, "_attackMonster");
                flag = true;
            }
            else
            {
                bloodBar.scrollByBallAmount(-99999, rpWithMain);
            }
        }

        // The two effect types are combined with bitwise OR before deciding who jumps.
        _jumpForLeaderAidEffect(dpEffectType | rpEffectType);

        if (!flag)
        {
            _attackMonster();
        }
    }

    /// <summary>
    /// Scrolls every target that gains from combo step seq. A hero's main power, then secondary,
    /// scrolls from its entry for this group to the director's combo value when its list reaches
    /// seq, the new value is higher and the hero is not frozen; the blood bar works the same way.
    /// The first scroll started calls _makeComboEffect when done. Returns whether such a callback
    /// exists.
    /// </summary>
    private bool _doWhenComboEffect(int seq)
    {
        Debug.Log("************************** seq " + seq + "*********************");
        bool done = false;
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }

            HWHero hero = _heros[i].GetComponent<HWHero>();
            //main
            int newPower = _battleDirector.GetComboDp(hero.monster.MonsterId, seq, false);
            ArrayList vs = hero.getPowers();
            if (newPower > 0)
            {
                Debug.Log(">>> Main List Count: " + vs.Count + ", seq: " + seq + ", new power: " + newPower + ", current power: " + hero.currentPower);
            }

            if (vs.Count > seq && newPower > hero.currentPower && !hero.beFreesed)
            {
                Debug.Log(">>> Jump Main Attack Combo " + seq + ", from " + hero.currentPower + " to " + newPower);
                int power = (int)vs[seq];
                if (!done)
                {
                    hero.scrollByBallAmount(power, newPower, gameObject, "_makeComboEffect");
                    done = true;
                }
                else
                {
                    hero.scrollByBallAmount(power, newPower);
                }
            }

            //slave
            newPower = _battleDirector.GetComboDp(hero.monster.MonsterId, seq, true);
            vs = hero.getSlavePowers();
            if (newPower > 0)
            {
                Debug.Log(">>> Slave List Count: " + vs.Count + ", seq: " + seq + ", new power: " + newPower + ", current power: " + hero.currentSlavePower);
            }

            if (vs.Count > seq && newPower > hero.currentSlavePower && !hero.beFreesed)
            {
                Debug.Log(">>> Jump Slave Attack Combo " + seq + ", from " + hero.currentSlavePower + " to " + newPower);
                int power = (int)vs[seq];
                if (!done)
                {
                    hero.slaveScrollByBallAmount(power, newPower, gameObject, "_makeComboEffect");
                    done = true;
                }
                else
                {
                    hero.slaveScrollByBallAmount(power, newPower);
                }
            }
        }

        HWBloodBar bloodBar = bloodPanel.GetComponent<HWBloodBar>();
        HWBloodBar blood = bloodPanel.GetComponent<HWBloodBar>();
        int tRecover = _battleDirector.GetComboRp(seq);
        ArrayList recovers = blood.getBloods();
        if (recovers.Count > seq && tRecover > bloodBar.currentPower)
        {
            Debug.Log(">>> Jump Blood Combo " + seq + ", from " + bloodBar.currentPower + " to " + tRecover);
            int power = (int)recovers[seq];
            if (!done)
            {
                blood.scrollByBallAmount(power, tRecover, gameObject, "_makeComboEffect");
                done = true;
            }
            else
            {
                blood.scrollByBallAmount(power, tRecover);
            }
        }
        return done;
    }

    private void _didComboEffectFinish()
    {
        _powerForMasterMembers();
    }

    /// <summary>
    /// Steps through the combo labels, and each call destroys the previous group's label. Group 0,
    /// or a move with a single group, only pops its label for 0.01 seconds. Later groups scroll
    /// combo values and continue from the scroll callback, or from the label tween when nothing
    /// scrolled. After the last group the leader step runs and the counters reset. With three
    /// groups it runs four times: pop 0, combo 1, combo 2, finish.
    /// </summary>
    private void _makeComboEffect()
    {
        if (_currentGroup > 0)
        {
            UILabel lastLabel = (UILabel)_comboList[_currentGroup - 1];
            lastLabel.transform.parent = null;
            Destroy(lastLabel.gameObject);
        }

        if (_currentGroup == _totalGroup)
        {
            Debug.Log("_didComboEffectFinish");

            _didComboEffectFinish();

            //setup for next battle
            _totalGroup = 0;
            _currentGroup = 0;
            _lastTotalGroup = 0;
            _comboList.Clear();
            _showedCombo = false;
            return;
        }

        UILabel label = (UILabel)_comboList[_currentGroup];
        if (_totalGroup == 1 || _currentGroup == 0)
        {
            _currentGroup++;
            HWTransform.transformScale(label.gameObject,
                                        0.01f,
                                        new Vector3(label.transform.localScale.x * 1.5f,
                                                    label.transform.localScale.y * 1.5f,
                                                    1.0f),
                                        UITweener.Style.Once,
                                        UITweener.Method.EaseOut,
                                        "_makeComboEffect",
                                        gameObject);
        }
        else
        {
            bool comboFlag = _doWhenComboEffect(_currentGroup);
            _currentGroup++;
            if (comboFlag)
            {
                HWTransform.transformScale(label.gameObject,
                                            HWConstant.comboScaleDuration,
                                            new Vector3(label.transform.localScale.x * 1.5f,
                                                        label.transform.localScale.y * 1.5f,
                                                        1.0f),
                                            UITweener.Style.Once,
                                            UITweener.Method.EaseOut);
            }
            else
            {
                HWTransform.transformScale(label.gameObject,
                                            HWConstant.comboScaleDuration,
                                            new Vector3(label.transform.localScale.x * 1.5f,
                                                        label.transform.localScale.y * 1.5f,
                                                        1.0f),
                                            UITweener.Style.Once,
                                            UITweener.Method.EaseOut,
                                            "_makeComboEffect",
                                            gameObject);
            }
        }
    }

    /// <summary>
    /// Adds coins from a dead monster and redraws the label.
    /// </summary>
    private void _addBattleCoin(int coins)
    {
        _battleCoinAmount += coins;
        coinLabel.text = string.Empty + _battleCoinAmount;
    }

    private void _addBattleCoinBox(UISprite coinBoxSprite)
    {
        _battleCoinBox.Add(coinBoxSprite);
    }

    /// <summary>
    /// The Coin setter also calls this with 0, just to redraw the label.
    /// </summary>
    private void _updateBattleCoinBox(int coins)
    {
        lock (_lock)
        {
            _battleCoinAmount += coins;
            coinLabel.text = string.Empty + _battleCoinAmount;
        }
    }

    private void _addBattleGourd(UISprite gourdSprite)
    {
        _battleGourds.Add(gourdSprite);
    }

    /// <summary>
    /// Counts only collected gourds (IsShow false), plus the starting number.
    /// </summary>
    private void _updateBattleGourdLabel()
    {
        int gourds = 0;
        for (int i = 0; i < _battleGourds.Count; i++)
        {
            UISprite gourdSprite = (UISprite)_battleGourds[i];
            HWBattleGourd hwBattleGourd = gourdSprite.GetComponent<HWBattleGourd>();
            if (!hwBattleGourd.IsShow)
            {
                gourds += 1;
            }
        }
        gourdLabel.text = (gourds + m_battle_gourd_init_num) + string.Empty;
    }

    /// <summary>
    /// Runs powerScrollDuration × 2 after performSkillForHero; obj carries the hero in
    /// HWParameter.userData. All skill results play, and the last is tagged SKILL so that
    /// _doAfterAttack continues with _invokeAfterSkill. Touch is turned back on for balls and
    /// heroes, so the player's move goes on.
    /// </summary>
    public void _doPerformSkillForHero(Object obj)
    {
        HWParameter parameter = ((Component)obj).gameObject.GetComponent<HWParameter>();
        HWHero hero = (HWHero)parameter.userData;
        IList<AttackResult> ars = _battleDirector.GetAttackResult(hero.monster.MonsterId);
        hero.userData = null;
        for (int i = 0; i < ars.Count; i++)
        {
            if (i == ars.Count - 1)
            {
                hero.userData = "SKILL";
                // A damage skill blocks further play until _invokeAfterSkill or the removal chain
                // sets _canPlay again.
                if (ars[i].Skill.SkillClass.Effect == SkillEffect.Damage)
                {
                    _canPlay = false;
                }
            }
            _effectShow.showSkillEffect(hero, ars[i]);
        }

        hero.skillReadyCheck();
        if (!_battleGuide.isGuideFinish() && _battleGuide.currentBattleStep() == GuideStep.LearnSkill_MoveBall_UseSkill)
        {
            _battleGuide.hideShelter();
            _battleGuide.hideArrow();
            _battleGuide.nextBattleStep();
        }

        HWHero.canTouchHero = true;
        HWColorBall.canTouch = true;
    }

    /// <summary>
    /// Uses the hero's active skill. For a damage skill, the hero's power label scrolls to the
    /// first result's SenderDp, and the hero's clearPowerLabel runs afterwards. The results
    /// themselves play after two scroll durations. The first result must have a Skill.
    /// </summary>
    public void performSkillForHero(HWHero hero)
    {
        IList<AttackResult> ars = _battleDirector.GetAttackResult(hero.monster.MonsterId);
        float waitTime = HWConstant.powerScrollDuration * 2;
        if (ars[0].Skill.SkillClass.Effect == SkillEffect.Damage)
        {
            hero.scrollByBallAmount(-999999, ars[0].SenderDp, hero.gameObject, "clearPowerLabel");
        }
        HWUtil.performMethodAfterDelay(gameObject, "_doPerformSkillForHero", hero, waitTime);
    }

    /// <summary>
    /// Searches only the live panels. It returns null for a monster already moved to
    /// _removedMonsters or never shown, and the attack code checks for that null.
    /// </summary>
    public HWMonster getHWMonsterByBattleMonster(BattleMonster bm)
    {
        for (int j = 0; j < _monsterAmount; j++)
        {
            HWMonster hwMonster = ((UIPanel)_monsters[j]).GetComponent<HWMonster>();
            if (hwMonster.monster == bm)
            {
                return hwMonster;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null when no slot holds bm.
    /// </summary>
    public HWHero getHWHeroByBattleMonster(BattleMonster bm)
    {
        for (int i = 0; i < _totalHeroAmount; i++)
        {
            if (_heros[i] == null)
            {
                continue;
            }
            HWHero hero = _heros[i].GetComponent<HWHero>();
            if (hero.battleMonster == bm)
            {
                return hero;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true as soon as any ball on the grid has type ep.
    /// </summary>
    public bool hasBallForEp(ElementProperty ep)
    {
        for (int i = 0; i < HWConstant.row; i++)
        {
            for (int j = 0; j < HWConstant.col; j++)
            {
                HWColorBall hwColorBall = _balls[i][j].GetComponent<HWColorBall>();
                if (hwColorBall.getBallType() == ep)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// During guide lessons, a positive guide ball overrides the random choice, except for a
    /// refill (-1, -1), which has no place in the guide's layout. Types are bit flags: 1 &lt;&lt; n.
    /// </summary>
    private int _getRandomBall(StageBallType sbType, int i, int j)
    {
        // Only the five listed lesson steps consult getGuideBall. A result of 0 or less falls back
        // to a random type.
        if (!_battleGuide.isGuideFinish() && !(i == -1 && j == -1))
        {
            if (_battleGuide.currentBattleStep() == GuideStep.LearnFight_MoveBall_Welcome || _battleGuide.currentBattleStep() == GuideStep.LearnKill_MoveBall_GetGourd
                || _battleGuide.currentBattleStep() == GuideStep.LearnTeam_MoveBall_AllAttack || _battleGuide.currentBattleStep() == GuideStep.LearnComposit_MoveBall_ProBlood_1
                || _battleGuide.currentBattleStep() == GuideStep.LearnSkill_MoveBall_UseSkill)
            {
                int guideBall = _battleGuide.getGuideBall(i, j, _battleGuide.currentBattleStep());
                if (guideBall > 0)
                {
                    return guideBall;
                }
            }
        }

        // The random draw depends on the stage type. ThreeLimit takes one of ballAmountOfType − 2
        // values, mapping 0–2 to 1, 2 and 4 and anything higher to 32. NoPeach takes 1 << n over
        // ballAmountOfType − 1 values, and any other stage type uses all values. For example, a
        // ThreeLimit roll of 1 gives 2, and a roll of 3 gives 32.
        int newType = 0;
        while (true)
        {
            if (sbType == StageBallType.ThreeLimit)
            {
                newType = Random.Range(0, HWConstant.ballAmountOfType - 2);
                if (newType < 3)
                {
                    newType = 1 << newType;
                }
                else
                {
                    newType = 32;
                }
            }
            else if (sbType == StageBallType.NoPeach)
            {
                newType = 1 << Random.Range(0, HWConstant.ballAmountOfType - 1);
            }
            else
            {
                newType = 1 << Random.Range(0, HWConstant.ballAmountOfType);
            }
            
            int row = i;
            int col = j;

            // Refills return the first draw without any line check.
            if (row == -1 && col == -1)
            {
                return newType;
            }

            HWColorBall prevBall = null;
            HWColorBall prevPrevBall = null;

            //up
            if (row < HWConstant.row - 2)
            {
                prevBall = null;
                prevPrevBall = null;
                if (_balls[row + 1] != null && _balls[row + 1][col] != null)
                {
                    prevBall = _balls[row + 1][col].GetComponent<HWColorBall>();
                }
                if (_balls[row + 2] != null && _balls[row + 2][col] != null)
                {
                    prevPrevBall = _balls[row + 2][col].GetComponent<HWColorBall>();
                }

                // A draw is rejected and redrawn when the two balls in this direction are both
                // valid and already of the new type, since that would make three in a row. The
                // same test follows for down, left and right.
                if (prevBall != null && prevBall.isVaild && prevPrevBall != null && prevPrevBall.isVaild
                    && (int)prevBall.getBallType() == newType && (int)prevPrevBall.getBallType() == newType)
                {
                    continue;
                }
            }

            //down
            if (row > 1)
            {
                prevBall = null;
                prevPrevBall = null;
                if (_balls[row - 1] != null && _balls[row - 1][col] != null)
                {
                    prevBall = _balls[row - 1][col].GetComponent<HWColorBall>();
                }
                if (_balls[row - 2] != null && _balls[row - 2][col] != null)
                {
                    prevPrevBall = _balls[row - 2][col].GetComponent<HWColorBall>();
                }

                if (prevBall != null && prevBall.isVaild && prevPrevBall != null && prevPrevBall.isVaild
                    && (int)prevBall.getBallType() == newType && (int)prevPrevBall.getBallType() == newType)
                {
                    continue;
                }
            }
            
            //left
            if (col > 1)
            {
                prevBall = null;
                prevPrevBall = null;
                if (_balls[row] != null && _balls[row][col - 1] != null)
                {
                    prevBall = _balls[row][col - 1].GetComponent<HWColorBall>();
                }
                if (_balls[row] != null && _balls[row][col - 2] != null)
                {
                    prevPrevBall = _balls[row][col - 2].GetComponent<HWColorBall>();
                }

                if (prevBall != null && prevBall.isVaild && prevPrevBall != null && prevPrevBall.isVaild
                    && (int)prevBall.getBallType() == newType && (int)prevPrevBall.getBallType() == newType)
                {
                    continue;
                }
            }

            //right
            if (col < HWConstant.col - 2)
            {
                prevBall = null;
                prevPrevBall = null;
                if (_balls[row] != null && _balls[row][col + 1] != null)
                {
                    prevBall = _balls[row][col + 1].GetComponent<HWColorBall>();
                }
                if (_balls[row] != null && _balls[row][col + 2] != null)
                {
                    prevPrevBall = _balls[row][col + 2].GetComponent<HWColorBall>();
                }

                if (prevBall != null && prevBall.isVaild && prevPrevBall != null && prevPrevBall.isVaild
                    && (int)prevBall.getBallType() == newType && (int)prevPrevBall.getBallType() == newType)
                {
                    continue;
                }
            }
            break;
        }

        return newType;
    }

    /// <summary>
    /// Only one monster is marked at a time. Every mark is cleared first; then the first panel
    /// holding mon is marked and stored as the director's target.
    /// </summary>
    public void markForAim(BattleMonster mon)
    {
        cancelAim();
        for (int i = 0; i < _monsterAmount; i++)
        {
            HWMonster monster = ((UIPanel)_monsters[i]).GetComponent<HWMonster>();
            if (monster.monster == mon)
            {
                battleDirector.TargetMonster = mon;
                monster.markForAim();
                break;
            }
        }
    }

    /// <summary>
    /// Clears every live monster's mark and the director's target.
    /// </summary>
    public void cancelAim()
    {
        for (int i = 0; i < _monsterAmount; i++)
        {
            HWMonster monster = ((UIPanel)_monsters[i]).GetComponent<HWMonster>();
            monster.cancelAim();
        }
        battleDirector.TargetMonster = null;
    }
    #endregion

    //test-method
    private void OnSliderChange()
    {
    }

    #region -----------Battle Network Stream-------------
    public override void RequestDidStart(SelrirexClient client, Request request)
    {
        base.RequestDidStart(client, request);
    }

    /// <summary>
    /// The view height for the screen's aspect ratio. Above a height/width ratio of 1.5 it is 1440
    /// × width / height, and otherwise 960. A 640×1136 screen gives about 811.
    /// </summary>
    private float GetRealHeight()
    {
        float width = Screen.width;
        float height = Screen.height;
        if (height / width > 1.5)
        {
            return 1440.0f * width / height;
        }
        return 960;
    }

    #region -----------Music Method-------------

    /// <summary>
    /// Applies the music setting at once, unlike the fades in Update. When on, it plays the boss or
    /// battle track at full volume, according to _isBossBattle, and stops the other. When off, both
    /// tracks stop, muted at volume 0.
    /// </summary>
    public static void switchBgMusic(bool isOn)
    {
        if (isOn)
        {
            if (_isBossBattle)
            {
                _battleBM.volume = 0;
                _battleBM.mute = true;
                if (_battleBM.isPlaying)
                {
                    _battleBM.Stop();
                }

                _bossBM.volume = 1.0f;
                _bossBM.mute = false;
                if (!_bossBM.isPlaying)
                {
                    _bossBM.Play();
                }
            }
            else 
            {
                _battleBM.volume = 1.0f;
                _battleBM.mute = false;
                if (!_battleBM.isPlaying)
                {
                    _battleBM.Play();
                }

                _bossBM.volume = 0;
                _bossBM.mute = true;
                if (_bossBM.isPlaying)
                {
                    _bossBM.Stop();
                }
            }
        }
        else 
        {
            _battleBM.volume = 0;
            _battleBM.mute = true;
            if (_battleBM.isPlaying)
            {
                _battleBM.Stop();
            }

            _bossBM.volume = 0;
            _bossBM.mute = true;
            if (_bossBM.isPlaying)
            {
                _bossBM.Stop();
            }
        }
    }
    #endregion

    #region -----------Moving Time Method-----------

    public void ResetBallMovingTime()
    {
        HWColorBall.moveTime = HWColorBall.initMoveTime;
    }

    public void UpdateBallMovingTime(float t)
    {
        HWColorBall.moveTime = t;
    }

    /// <summary>
    /// The starting move time comes from the director, with 4000 as the base value.
    /// ResetBallMovingTime returns to it after UpdateBallMovingTime has changed it.
    /// </summary>
    private void _initBallMovingTime()
    {
        HWColorBall.initMoveTime = _battleDirector.GetBallBoardMovingTimeWithLeader(4000f);
        HWColorBall.moveTime = HWColorBall.initMoveTime;
    }
    #endregion

    /// <summary>
    /// Any request error sends the player back to the main menu.
    /// </summary>
    public override void ErrorCallBack()
    {
        Debug.Log("ErrorCallBack");
        EnterMainMenu();
    }

    /// <summary>
    /// For a finish response, success hands a cleared battle's result to the main menu, saves the
    /// finished battle, and shows the end tips that lead to the menu. For a revive response,
    /// success resumes play and failure offers the store.
    /// </summary>
    public override void RequestDidFinish(SelrirexClient client, Request request, Response response) 
    {
        base.RequestDidFinish(client, request, response);
        
        if (response is BattleFinishResponse)
        {
            if (response.RetCode == RetCode.Success)
            {
                BattleFinishResponse bfr = (BattleFinishResponse)response;
                if (_battleDirector.clearCurrentStage)
                {
                    MainMenuGlobleValues.SharedInstance.BattleResult = bfr.Result;
                    MainMenuGlobleValues.SharedInstance.BattleResponse = (BattleFinishResponse)response;
                }
                BattleDataSave.SaveFinishedBattle(response.BaseText);
                ShowBattleDoneTipsMessage();
            }
        }
        else if (response is ReviveResponse)
        {
            if (response.RetCode == RetCode.Success)
            {
                _continueAfterGameOver();
            }
            else 
            {//钱不够开柜子 或者钱不够复活
                _showStoreQuestion();
            }
        }
    }

    /// <summary>
    /// Leaves the battle. It restores the camera's skybox, asks for the 3D scene to be destroyed,
    /// fades the panel out, deletes both saved battle records and loads MainMenu asynchronously.
    /// </summary>
    public static void EnterMainMenu()
    {
        static_ColorBallBoard.GetComponentInParents<Camera>().clearFlags = CameraClearFlags.Skybox;
        HWNoticeCenter.SharedInstance.PostNotice("销毁3d场景");
        HWAnimationTools.UIPanelAlphaChange(Shared.gameObject, 1.0f, 0.0f, 0.2f);
        BattleDataSave.DelFinishedBattle();
        BattleDataSave.DelLocalBattleData();
        Application.LoadLevelAsync("MainMenu");
    }

    /// <summary>
    /// While the beginner guide is unfinished, the tips window is skipped.
    /// </summary>
    private void ShowBattleDoneTipsMessage()
    {
        MainMenuGlobleValues.SharedInstance.EnterMainMenuType = EnterSceneType.ExitFromBattle;
        { 
            if(!HWBeginnerGuide.IsGuideEnd()){
                EnterMainMenu();
                return;
            }
            HWNoticeWindowTool.BattleDoneShowTips(EnterMainMenu);
        }
    }

    #region -----------Get and Receive Result-------------

    /// <summary>
    /// Offered when reviving is not possible: yes opens the store, and no ends the battle as a
    /// loss.
    /// </summary>
    private void _showStoreQuestion()
    {

        HWNoticeWindowTool.ShowNoticeTwoButton("系统提示",
                                                "对不起，您的仙石不够了，是否去商城购买一些？",
                                                "继续",
                                                "放弃",
                                                _gotoStore,
                                                _reviveQuestionN);
    }

    /// <summary>
    /// After the store closes, the revive question is asked again.
    /// </summary>
    private void _gotoStore()
    {
        ShangCheng.LoadInBattle(_reviveQuestionAgain);
    }

    private void _reviveQuestionAgain()
    {
        HWNoticeWindowTool.ShowNoticeTwoButton("系统提示",
                                                "消耗一个仙石可以继续战斗，是否要继续？",
                                                "继续",
                                                "放弃",
                                                _reviveQuestionY,
                                                _reviveQuestionN);
    }
    #endregion
    #endregion
}
