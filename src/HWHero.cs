/*
 * Drives one hero portrait: it raises and lowers the portrait, flashes it when the skill is ready,
 * shows the frozen state and rolls two power labels up to target values. A roll starts in
 * scrollByBallAmount or slaveScrollByBallAmount, which set a per-frame step used by Update and
 * chain two tweens ending in a finish handler that runs an optional callback through the board.
 * Releasing a press passes several gates and then casts the skill through _performSkill, which
 * asks the board to apply it after a delay. A static flag, guarded by a lock, admits one hero
 * press at a time.
 */
using UnityEngine;
using System;
using System.Collections;

public class HWHero : MonoBehaviour
{
    public UISprite headBg;
    public UISprite headFg;
    public UISprite head;
    public UISprite lightFg;
    public UILabel powerLabel;
    public UILabel powerSlaveLabel;
    /// <summary>
    /// Template copied under the hero on each skill cast; the copy is added to the board's particle
    /// list.
    /// </summary>
    public UnityEngine.GameObject particleSkill;
    /// <summary>
    /// Shows the remaining freeze cooldown while frozen and is emptied otherwise, both in
    /// checkFreesed.
    /// </summary>
    public UILabel roundFreesed;
    /// <summary>
    /// Faded in or out by checkFreesed only when the frozen state changes.
    /// </summary>
    public UISprite imgFreesed;
    
    private HWColorBallBoard _board;
    /// <summary>
    /// Value shown on powerLabel; Update raises it toward _destPower and _didScrollFinish snaps it
    /// there.
    /// </summary>
    private int _currentPower;
    private int _currentSlavePower;
    private bool _attackAOE;
    private bool _scrolling;
    private bool _slaveScrolling;
    private bool _isMasterMember;
    private int _baseAttackPower;
    private bool _beFreesed;
    /// <summary>
    /// Boxed ints appended by addPower; getPowers returns this same list, so callers see and change
    /// the live contents until clearPowers empties it.
    /// </summary>
    private ArrayList _powerList = new ArrayList();
    private ArrayList _powerSlaveList = new ArrayList();
    private int _destPower;
    private int _destSlavePower;
    /// <summary>
    /// Amount added to the main label each frame during a roll; a value of zero or below makes
    /// Update leave the label alone.
    /// </summary>
    private int _pps;
    private int _slavePps;
    /// <summary>
    /// Label scale captured when a roll starts and restored by _scrollReverse after the 1.5x swell.
    /// </summary>
    private Vector3 _ptSize;
    private Vector3 _ptSlaveSize;
    /// <summary>
    /// Tween length shared by _standUp, _setDown and the foreground flash; each public entry point
    /// sets it before tweening, and later tweens reuse whatever was set last.
    /// </summary>
    private float _animDuration = 0.2f;
    /// <summary>
    /// Rest position; the portrait is raised to 10 or 20 units above it, and the pose is told apart
    /// by comparing the current position with these offsets.
    /// </summary>
    private Vector3 _originPos;
    /// <summary>
    /// Shared by the main roll finish and by _refreshBloodForSkill, which clears it after use.
    /// </summary>
    private GameObject _callbackGameObject;
    private string _callbackMethod;
    private GameObject _callbackSlaveGameObject;
    private string _callbackSlaveMethod;
    private string _userData;
    private BattleMonster _monster;
    private bool _canTouch;
    private AudioClip _sfxJumpDigit;
    private AudioClip _sfxSkillPerform;
    private AudioClip _sfxSkillEffect;
    private AudioClip _sfxSkillForbidden;
    /// <summary>
    /// Set to null by _performSkill and put back to empty by CurrentTurnHasPerform, giving a
    /// one-shot signal per cast.
    /// </summary>
    private string m_current_turn_perform_skill = string.Empty;

    /// <summary>
    /// Shared by every hero: false while a press is being handled, so a press on any hero is
    /// ignored until ResetCanTouch, _performNothing or a failed check sets it back.
    /// </summary>
    public static bool canTouchHero = true;

    /// <summary>
    /// Monitor for the lock blocks in OnPress and _performSkill.
    /// </summary>
    private static UnityEngine.Object staticLock = new UnityEngine.Object();
    // Methods
    void OnEnable()
    {
        // Sound clips are loaded from Resources again each time the component is enabled.
        _sfxJumpDigit = Resources.Load("Sounds/跳数字") as AudioClip;
        _sfxSkillPerform = Resources.Load("Sounds/技能发动声") as AudioClip;
        _sfxSkillEffect = Resources.Load("Sounds/技能生效声") as AudioClip;
        _sfxSkillForbidden = Resources.Load("Sounds/禁止提示声") as AudioClip;

        // Both overlay sprites start transparent; the flash tweens fade them in from here.
        headBg.color = Color.clear;
        headFg.color = Color.clear;
    }

    public int CurrentTurnHasPerform
    {
        // Returns 1 once after each skill cast and 0 otherwise: reading it while the marker is
        // null resets the marker, so a second read gives 0.
        get
        {
            int number = 0;
            if (this.m_current_turn_perform_skill == null)
            {
                number = 1;
                this.m_current_turn_perform_skill = string.Empty;
            }
            return number;
        }
    }

    public GameObject callbackGameObject
    {
        get
        {
            return this._callbackGameObject;
        }
        set
        {
            this._callbackGameObject = value;
        }
    }

    public string callbackMethod
    {
        get
        {
            return this._callbackMethod;
        }
        set
        {
            this._callbackMethod = value;
        }
    }

    public Monster monster
    {
        // Dereferences _monster, so battleMonster must be assigned before this is read.
        get
        {
            return _monster.Monster;
        }
    }

    public BattleMonster battleMonster
    {
        get
        {
            return _monster;
        }
        set
        {
            _monster = value;
        }
    }

    public string userData
    {
        get
        {
            return _userData;
        }
        set
        {
            _userData = value;
        }
    }

    public HWColorBallBoard board
    {
        get
        {
            return _board;
        }
        set
        {
            _board = value;
        }
    }

    public bool beFreesed
    {
        get
        {
            return _beFreesed;
        }
    }

    public bool isMasterMember
    {
        get
        {
            return _isMasterMember;
        }
        set
        {
            _isMasterMember = value;
        }
    }

    public bool canTouch
    {
        get
        {
            return _canTouch;
        }
        set
        {
            _canTouch = value;
        }
    }

    public int currentPower
    {
        get
        {
            return _currentPower;
        }
        set
        {
            _currentPower = value;
        }
    }

    public int currentSlavePower
    {
        get
        {
            return _currentSlavePower;
        }
        set
        {
            _currentSlavePower = value;
        }
    }

    public int baseAttackPower
    {
        get
        {
            return _baseAttackPower;
        }
        set
        {
            _baseAttackPower = value;
        }
    }

    public bool attackAOE
    {
        get
        {
            return _attackAOE;
        }
        set
        {
            _attackAOE = value;
        }
    }

    public void addPower(int count)
    {
        _powerList.Add(count);
    }

    public ArrayList getPowers()
    {
        return _powerList;
    }

    public void addSlavePower(int count)
    {
        _powerSlaveList.Add(count);
    }

    public ArrayList getSlavePowers()
    {
        return _powerSlaveList;
    }

    public Vector3 originPos
    {
        get
        {
            return _originPos;
        }
        set
        {
            _originPos = value;
        }
    }

    /// <summary>
    /// Clears both labels, the displayed and base values, both power lists and both roll targets.
    /// </summary>
    public void clearPowers()
    {
        clearPowerLabel();
        _powerList.Clear();
        _powerSlaveList.Clear();
        _destPower = 0;
        _destSlavePower = 0;
    }

    /// <summary>
    /// Only the five listed elements change a label; any other value leaves its current color.
    /// </summary>
    public void setPowerLabelColor(ElementProperty ep, bool isSlave = false)
    {
        switch (ep)
        {
            case ElementProperty.Fire:
                if (isSlave)
                {
                    this.powerSlaveLabel.color = Color.red;
                }
                else
                {
                    this.powerLabel.color = Color.red;
                }
                break;
            case ElementProperty.Wood:
                if (isSlave)
                {
                    this.powerSlaveLabel.color = Color.green;
                }
                else
                {
                    this.powerLabel.color = Color.green;
                }
                break;
            case ElementProperty.Water:
                if (isSlave)
                {
                    this.powerSlaveLabel.color = new Color(0f, 191f, 255f, 255f);
                }
                else
                {
                    this.powerLabel.color = new Color(0f, 191f, 255f, 255f);
                }
                break;
            case ElementProperty.Lighting:
                if (isSlave)
                {
                    this.powerSlaveLabel.color = new Color(255f, 255f, 0f, 255f);
                }
                else
                {
                    this.powerLabel.color = new Color(255f, 255f, 0f, 255f);
                }
                break;
            case ElementProperty.Darkness:
                if (isSlave)
                {
                    this.powerSlaveLabel.color = new Color(255f, 0f, 241f, 255f);
                }
                else
                {
                    this.powerLabel.color = new Color(255f, 0f, 241f, 255f);
                }
                break;
        }
    }

    void Update()
    {
        // Advances each roll by its step and clamps at the target, so the label never overshoots;
        // e.g. step 22 at 440 toward 450 gives 450, not 462. Rolls toward a lower target have a
        // negative step and are skipped here, leaving the final value to the finish handler.
        if (_scrolling && _pps > 0)
        {
            _currentPower += _pps;
            if (_currentPower > _destPower)
            {
                _currentPower = _destPower;
            }
            powerLabel.text = _currentPower + string.Empty;
        }

        if (_slaveScrolling && _slavePps > 0)
        {
            _currentSlavePower += _slavePps;
            if (_currentSlavePower > _destSlavePower)
            {
                _currentSlavePower = _destSlavePower;
            }
            powerSlaveLabel.text = _currentSlavePower + string.Empty;
        }
    }

    /// <summary>
    /// Sets a label to its base height: with a secondary element the main and slave labels sit 20
    /// units above and below center, otherwise both sit at center. The z value is kept.
    /// </summary>
    void _correctLabelPos(bool isSlave)
    {
        if (_monster.MonsterClass.HasSecondaryEp)
        {
            if (!isSlave)
                powerLabel.transform.localPosition = new Vector3(0f, 20f, powerLabel.transform.localPosition.z);
            else
                powerSlaveLabel.transform.localPosition = new Vector3(0f, -20f, powerSlaveLabel.transform.localPosition.z);
        }
        else
        {
            if (!isSlave)
                powerLabel.transform.localPosition = new Vector3(0f, 0f, powerLabel.transform.localPosition.z);
            else
                powerSlaveLabel.transform.localPosition = new Vector3(0f, 0f, powerSlaveLabel.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Both labels go back to base height, so the next roll's relative 45 unit move starts from
    /// there.
    /// </summary>
    public void clearPowerLabel()
    {
        powerLabel.text = string.Empty;
        powerSlaveLabel.text = string.Empty;
        _correctLabelPos(false);
        _correctLabelPos(true);
        _currentPower = 0;
        _currentSlavePower = 0;
        _baseAttackPower = 0;
    }

    /// <summary>
    /// Raises the portrait and, through the _setDown callback, lowers it again; a quick jump uses
    /// 0.1 seconds per leg instead of 0.2.
    /// </summary>
    public void jump(bool isQuick = false)
    {
        _animDuration = isQuick ? 0.1f : 0.2f;
        _standUp(gameObject, "_setDown");
    }

    /// <summary>
    /// Sets _animDuration to 0.5, which also governs any _standUp or _setDown started afterwards
    /// until another entry point resets it; _flashFgEnd fades back out with the same length.
    /// </summary>
    private void _flashFgOnce()
    {
        _animDuration = 0.5f;
        HWTransform.transformColor(headFg.gameObject,
                                   _animDuration,
                                   new Color(1, 1, 1, 0.7f),
                                   UITweener.Style.Once,
                                   UITweener.Method.Linear,
                                   "_flashFgEnd",
                                   gameObject);
    }

    private void _flashFgEnd()
    {
        HWTransform.transformColor(headFg.gameObject,
                                   _animDuration,
                                   Color.clear,
                                   UITweener.Style.Once,
                                   UITweener.Method.Linear);
    }

    /// <summary>
    /// Picks the next height from the current one: from 10 above origin it goes to 20, from
    /// anywhere else to 10. A non-null callback name also fades the foreground in; passing null, as
    /// skillReadyCheck does, raises without that fade and without a callback.
    /// </summary>
    private void _standUp(GameObject go, string callBackMethod)
    {
        if (callBackMethod != null)
        {
            HWTransform.transformColor(headFg.gameObject,
                                   _animDuration,
                                   new Color(1, 1, 1, 0.7f),
                                   UITweener.Style.Once,
                                   UITweener.Method.Linear,
                                   null,
                                   null);
        }
        if (transform.localPosition == _originPos + new Vector3(0f, 10f, 0f))
        {
            HWTransform.transformPosition(transform.gameObject,
                                      _animDuration,
                                      _originPos + new Vector3(0f, 20f, 0f),
                                      UITweener.Style.Once,
                                      UITweener.Method.Linear,
                                      callBackMethod,
                                      go);
        }
        else
        {
            HWTransform.transformPosition(transform.gameObject,
                                      _animDuration,
                                      _originPos + new Vector3(0f, 10f, 0f),
                                      UITweener.Style.Once,
                                      UITweener.Method.Linear,
                                      callBackMethod,
                                      go);
        }
    }

    /// <summary>
    /// Mirror of _standUp: from 20 above origin it drops to 10, otherwise to the origin, so a jump
    /// that started from the raised height returns there instead of to rest. A non-null argument
    /// also fades the foreground out.
    /// </summary>
    private void _setDown(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            HWTransform.transformColor(headFg.gameObject,
                                   _animDuration,
                                   Color.clear,
                                   UITweener.Style.Once,
                                   UITweener.Method.Linear);
        }
        if (transform.localPosition == _originPos + new Vector3(0f, 20f, 0f))
        {
            HWTransform.transformPosition(transform.gameObject,
                                      _animDuration,
                                      _originPos + new Vector3(0f, 10f, 0f),
                                      UITweener.Style.Once,
                                      UITweener.Method.Linear);
        }
        else
        {
            HWTransform.transformPosition(transform.gameObject,
                                      _animDuration,
                                      _originPos,
                                      UITweener.Style.Once,
                                      UITweener.Method.Linear);
        }
    }

    /// <summary>
    /// Passes a fresh object only so the foreground fade-out runs, then stops the background pulse.
    /// </summary>
    public void setDown()
    {
        _animDuration = 0.2f;
        _setDown(new UnityEngine.Object());
        _flashRepeatOff();
    }

    /// <summary>
    /// Starts a repeating ping-pong fade of the background with a 0.7 second leg; frozen heroes
    /// don't pulse.
    /// </summary>
    public void _flashRepeatOn()
    {
        if (_beFreesed)
        {
            return;
        }
        HWTransform.transformColor(headBg.gameObject,
                                   0.7f,
                                   new Color(1, 1, 1, 0.7f),
                                   UITweener.Style.PingPong,
                                   UITweener.Method.Linear);
    }

    public void _flashRepeatOff()
    {
        // Removing the TweenColor component is what stops the ping-pong; the color is then cleared
        // so the sprite does not stay partly visible.
        TweenColor tc = headBg.GetComponent<TweenColor>();
        UnityEngine.Object.Destroy(tc);
        headBg.color = Color.clear;
    }

    /// <summary>
    /// Matches the pose to skill availability: a ready skill raises the portrait to 10 above origin
    /// with a sound and flash, then starts the pulse after one second; an unavailable skill lowers
    /// it and stops the pulse. Each branch acts only when the pose differs, so repeated calls don't
    /// restart the animations.
    /// </summary>
    public void skillReadyCheck()
    {
        _animDuration = 0.2f;
        if (_monster.IsSkillEnable)
        {
            if (transform.localPosition != _originPos + new Vector3(0f, 10f, 0f))
            {
                HWTools.PlaySound(_sfxSkillEffect, false);
                // Must run before _standUp: it sets _animDuration to 0.5, so the raise takes 0.5
                // seconds despite the 0.2 set above.
                _flashFgOnce();
                _standUp(null, null);
                HWUtil.performMethodAfterDelay(gameObject, "_flashRepeatOn",null,1f);
            }
        }
        else
        {
            if (transform.localPosition != this.originPos)
            {
                // Passing null lowers the portrait without fading the foreground.
                _setDown(null);
                _flashRepeatOff();
            }
        }
    }

    /// <summary>
    /// The cooldown text is refreshed on every call, but the blood bar reset and the icon fade run
    /// only when the frozen state changes.
    /// </summary>
    public void checkFreesed()
    {
        if (_monster.IsFreezing)
        {
            roundFreesed.text = _monster.FreezingSkill.CurrentCd + string.Empty;
             if (!_beFreesed)
            {
                Debug.Log("锁定");
                board.ResetBloodBar();
                _beFreesed = true;
                // Alpha is set to the start value first so the 0.3 second fade runs from fully
                // hidden to fully shown.
                imgFreesed.alpha = 0f;
                HWTransform.transformColor(imgFreesed.gameObject, 0.3f, new Color(1f, 1f, 1f, 1f), UITweener.Style.Once, UITweener.Method.Linear, null, null);
            }
        }
        else
        {
            roundFreesed.text = string.Empty;
            if (_beFreesed)
            {
                Debug.Log("解锁");
                board.ResetBloodBar();
                _beFreesed = false;
                imgFreesed.alpha = 1f;
                HWTransform.transformColor(imgFreesed.gameObject, 0.3f, new Color(1f, 1f, 1f, 0f), UITweener.Style.Once, UITweener.Method.Linear, null, null);
            }
        }
    }

    /// <summary>
    /// End of the main roll chain: sets the exact target, covering steps that stopped short or were
    /// negative, then runs the stored callback through the board if both parts were given.
    /// </summary>
    private void _didScrollFinish()
    {
        _scrolling = false;
        _pps = 0;
        _currentPower = _destPower;
        powerLabel.text = _destPower + string.Empty;
        if (_callbackGameObject != null && _callbackMethod != null)
        {
            _board.runMethodAtOnce(_callbackGameObject, _callbackMethod, null);
        }
    }

    /// <summary>
    /// Second half of the roll: moves the label back down 45 units and restores the saved scale,
    /// finishing in _didScrollFinish.
    /// </summary>
    private void _scrollReverse()
    {
        HWTransform.transformPosition(powerLabel.gameObject,
                                      HWConstant.powerScrollDuration,
                                      powerLabel.transform.localPosition + new Vector3(0f, -45f, 0f),
                                      UITweener.Style.Once,
                                      UITweener.Method.EaseIn, "_didScrollFinish", gameObject);
        HWTransform.transformScale(powerLabel.gameObject,
                                   HWConstant.powerScrollDuration,
                                   _ptSize,
                                   UITweener.Style.Once);
    }

    /// <summary>
    /// Starts a roll of the main label to powerValue. The step is the difference divided by the
    /// frame count of both tween halves; e.g. 0 to 450 over 20 frames gives step 22, and Update
    /// clamps the last frame at 450. A difference smaller than the frame count gives 0, raised to
    /// 1. Frozen heroes ignore the call and keep the old callback.
    /// </summary>
    public void scrollByBallAmount(int ballAmount, int powerValue, GameObject cbgo = null, string cbm = null)
    {
        if (_beFreesed)
        {
            Debug.Log("BeFreesed in scrollByBallAmount");
            return;
        }
        _callbackGameObject = cbgo;
        _callbackMethod = cbm;
        _destPower = powerValue;
        _pps = (_destPower - _currentPower) / (int)(HWConstant.powerScrollDuration * 2f * HWConstant.fps);
        if (_pps == 0)
        {
            _pps =1 ;
        }
        // Scale is captured before the swell tween so _scrollReverse can restore it.
        _ptSize = powerLabel.transform.localScale;
        // Resets the label to base height before the relative 45 unit move.
        _correctLabelPos(false);
        HWTransform.transformPosition(powerLabel.gameObject,
                                      HWConstant.powerScrollDuration,
                                      powerLabel.transform.localPosition + new Vector3(0f, 45f, 0f),
                                      UITweener.Style.Once,
                                      UITweener.Method.EaseOut, "_scrollReverse", gameObject);
        HWTransform.transformScale(powerLabel.gameObject,
                                   HWConstant.powerScrollDuration,
                                   new Vector3(powerLabel.transform.localScale.x * 1.5f, powerLabel.transform.localScale.y * 1.5f, 1f),
                                   UITweener.Style.Once);
        _scrolling = true;
        // The value only chooses between the two sounds here.
        if (ballAmount == -88888) // SKill 信号
        {
            HWTools.PlaySound(_sfxSkillPerform);
        }
        else
        {
            HWTools.PlaySound(_sfxJumpDigit);
        }
    }

    /// <summary>
    /// Same as _didScrollFinish for the slave label, using its own target and callback pair.
    /// </summary>
    private void _didSlaveScrollFinish()
    {
        _slaveScrolling = false;
        _slavePps = 0;
        _currentSlavePower = _destSlavePower;
        powerSlaveLabel.text = _destSlavePower + string.Empty;
        if (_callbackSlaveGameObject != null && _callbackSlaveMethod != null)
        {
            _board.runMethodAtOnce(_callbackSlaveGameObject, _callbackSlaveMethod, null);
        }
    }

    private void _slaveScrollReverse()
    {
        HWTransform.transformPosition(powerSlaveLabel.gameObject,
                                      HWConstant.powerScrollDuration,
                                      powerSlaveLabel.transform.localPosition + new Vector3(0f, -45f, 0f),
                                      UITweener.Style.Once,
                                      UITweener.Method.EaseIn, "_didSlaveScrollFinish", gameObject);
        HWTransform.transformScale(powerSlaveLabel.gameObject,
                                   HWConstant.powerScrollDuration,
                                   _ptSlaveSize,
                                   UITweener.Style.Once);
    }

    /// <summary>
    /// Slave-label counterpart of scrollByBallAmount; it uses separate target, step, scale and
    /// callback fields, so both labels can roll at once.
    /// </summary>
    public void slaveScrollByBallAmount(int ballAmount, int powerValue, GameObject cbgo = null, string cbm = null)
    {
        if (_beFreesed)
        {
            Debug.Log("BeFreesed in slaveScrollByBallAmount");
            return;
        }
        _callbackSlaveGameObject = cbgo;
        _callbackSlaveMethod = cbm;
        _destSlavePower = powerValue;
        _slavePps = (_destSlavePower - _currentSlavePower) / (int)(HWConstant.powerScrollDuration * 2f * HWConstant.fps);
        if (_slavePps == 0)
        {
            _slavePps =1 ;
        }
        _ptSlaveSize = powerSlaveLabel.transform.localScale;
        _correctLabelPos(true);
        HWTransform.transformPosition(powerSlaveLabel.gameObject,
                                      HWConstant.powerScrollDuration,
                                      powerSlaveLabel.transform.localPosition + new Vector3(0f, 45f, 0f),
                                      UITweener.Style.Once,
                                      UITweener.Method.EaseOut, "_slaveScrollReverse", gameObject);
        HWTransform.transformScale(powerSlaveLabel.gameObject,
            HWConstant.powerScrollDuration,
                                   new Vector3(powerSlaveLabel.transform.localScale.x * 1.5f, powerSlaveLabel.transform.localScale.y * 1.5f, 1f),
            UITweener.Style.Once);
        _slaveScrolling = true;
        if (ballAmount == -88888) // SKill 信号
        {
            HWTools.PlaySound(_sfxSkillPerform);
        }
        else
        {
            HWTools.PlaySound(_sfxJumpDigit);
        }
    }

    /// <summary>
    /// Launches a copy of the board's power ball from the hero's local position along a bezier path
    /// to dest, offset -99 on z, at depth 999. The copy's HWHeroPowerChange receives userDatas;
    /// with a callback name the tween calls it on boardGO, otherwise the ball just flies. Frozen
    /// heroes don't attack.
    /// </summary>
    public void attack(Vector3 dest, GameObject boardGO, string callBackMethod, ArrayList userDatas)
    {
        if (_beFreesed)
        {
            return;
        }
        HWColorBallBoard board = boardGO.GetComponent<HWColorBallBoard>();
        UISprite ball = (UISprite)Instantiate(board.powerBall);
        ball.depth = 999;
        ball.transform.parent = boardGO.transform;
        ball.transform.localScale = new Vector3(HWConstant.powerBallSize, HWConstant.powerBallSize, -1);
        ball.transform.localPosition = transform.localPosition;
        HWHeroPowerChange hpc = ball.GetComponent<HWHeroPowerChange>();
        hpc.userDatas = userDatas;
        dest = dest + new Vector3(0f, 0f, -99f);
        if (callBackMethod != null)
        {
            HWTransform.transformBezierForPowerBall(ball.gameObject,
                                        dest,
                                        HWConstant.powerAttackDuration,
                                        UITweener.Style.Once,
                                        UITweener.Method.Linear,
                                        callBackMethod,
                                        boardGO);
        }
        else
        {
            HWTransform.transformBezierForPowerBall(ball.gameObject,
                                        dest,
                                        HWConstant.powerAttackDuration,
                                        UITweener.Style.Once,
                                        UITweener.Method.Linear);
        }
    }

    /// <summary>
    /// Called with true on press and false on release. Pressing shows the info panel; releasing
    /// hides it and then tries to cast, stopping at the first failing gate: all enemies dead, board
    /// not playable, another hero press pending, or the skill unavailable for this hero.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _showInfo();
        }
        else
        {
            _hideInfo();

            if (_board.battleDirector.IsAllEnemiesDie())
                return;

            if (!_board.canPlay)
                return;

			// The check and claim of the shared flag happen under one lock; the 1 second timer
			// frees the flag again even if nothing else does.
			lock(staticLock)
			{
	            if(!canTouchHero)
	            {
	                return;
	            }
	            else
	            {
	                canTouchHero = false;
	                HWAnimationTools.DelayTimeToCall(this.gameObject, 1.0f, new VoidFuncPointer(ResetCanTouch));
	            }
			}

            if (!_canTouch || !_monster.IsSkillEnable || !_board.battleDirector.PerformSkillTest(_monster.MonsterId))
            {
                // Rejected presses release the flag at once so the player can retry.
                HWTools.PlaySound(_sfxSkillForbidden);
                canTouchHero = true;
                return;
            }
            // A frozen hero falls through without casting; the flag stays claimed until the timer
            // fires.
            if (!_beFreesed)
            {
                // With the fast cast setting the skill fires at once; otherwise a two-button
                // dialog shows the skill name and description, and the second button runs
                // _performNothing.
                if (GameSettingTool.SharedInstance.IsFastCastRate)
                {
                    _performSkill();
                }
                else
                {
                    HWNoticeWindowTool.ShowNoticeTwoButton(_monster.SkillClass.ClassName,
                                                           _monster.SkillClass.Description,
                                                           "发动", "取消",
                                                           new VoidFuncPointer(_performSkill),
                                                           new VoidFuncPointer(_performNothing));
                }
            }
        }
    }

    public static void ResetCanTouch()
    {
        canTouchHero = true;
    }


    private void _performNothing()
    {
        canTouchHero = true;
    }

    /// <summary>
    /// Marks the turn, blocks ball input and repeats the skill test, since time can pass in the
    /// dialog after the first test. On failure both input flags are restored; on success the
    /// director records the cast, a particle effect plays under the hero and is registered with the
    /// board, and _doPerformSkill asks the board to apply the skill 0.7 seconds later.
    /// </summary>
    private void _performSkill()
    {
		lock(staticLock)
		{
	        m_current_turn_perform_skill = null;
	        HWColorBall.canTouch = false;
	        HWTools.PlaySound(_sfxSkillPerform);
	        if (!_board.battleDirector.PerformSkillTest(_monster.MonsterId))
	        {
	            canTouchHero = true;
	            HWColorBall.canTouch = true;
	            return;
	        }
	        _board.battleDirector.MemberPerformSkill(_monster.MonsterId);
	        GameObject particleGo = (GameObject)Instantiate(particleSkill);
	        particleGo.transform.parent = this.transform;
	        // Placed slightly below the hero at z -9, on the hero's layer so the same camera
	        // renders it.
	        particleGo.transform.localPosition = new Vector3(0, -10.0f, -9);
	        particleGo.layer = this.transform.gameObject.layer;
	        ParticleSystem particle = particleGo.GetComponent<ParticleSystem>();
	        particle.Play();
	        _board._particleBox.Add(particleGo);
	        HWUtil.performMethodAfterDelay(gameObject, "_doPerformSkill", null, 0.7f);
		}
    }

    void _doPerformSkill()
    {
        _board.performSkillForHero(this);  
    }

    /// <summary>
    /// Refreshes the blood bar, handing it the stored callback, then clears the pair so it serves
    /// one refresh only. The pair is the one scrollByBallAmount sets, so a roll started in between
    /// replaces it.
    /// </summary>
    public void _refreshBloodForSkill()
    {
        HWBloodBar bb = _board.bloodPanel.GetComponent<HWBloodBar>();
        bb.refresh(true, Vector3.zero, _callbackGameObject, _callbackMethod);
        _callbackGameObject = null;
        _callbackMethod = null;
    }

    /// <summary>
    /// Maps the main element to a one-character text for the info panel, with a fallback for any
    /// other value.
    /// </summary>
    private string _getNatureByEp(ElementProperty ep)
    {
        switch (ep)
        {
            case ElementProperty.Fire:
                return "火";
            case ElementProperty.Water:
                return "水";
            case ElementProperty.Wood:
                return "木";
            case ElementProperty.Lighting:
                return "光";
            case ElementProperty.Darkness:
                return "暗";
        }
        return "无";
    }

    /// <summary>
    /// Fills the info panel for this hero, making every part transparent and then fading each to
    /// white over 0.15 seconds. Without a skill the skill line shows fixed text and the round line
    /// is empty; otherwise the round line shows the remaining cooldown.
    /// </summary>
    private void _showInfo()
    {
        HWHeroInfo hinfo = _board.heroInfo.GetComponent<HWHeroInfo>();
        hinfo.name.text = _monster.MonsterClass.ClassName;
        hinfo.name.color = Color.clear;
        hinfo.nature.text = "属性：" + _getNatureByEp(_monster.MonsterClass.MainEp);
        hinfo.nature.color = Color.clear;
        hinfo.attack.text = "攻击力：" + monster.BaseDp;
        hinfo.attack.color = Color.clear;
        if (_monster.Skill == null)
        {
            hinfo.skill.text = "技能：无";
            hinfo.skill.color = Color.clear;
            hinfo.round.text = string.Empty;
            hinfo.round.color = Color.clear;
        }
        else
        {
            hinfo.skill.text = "技能：" + _monster.Skill.SkillClass.ClassName;
            hinfo.skill.color = Color.clear;
            hinfo.round.text = "剩余" + _monster.CurrentSkillCd + "回合";
            hinfo.round.color = Color.clear;
        }
        hinfo.bg.color = Color.clear;
        HWTransform.transformColor(hinfo.name.gameObject,0.15f, Color.white,
                                   UITweener.Style.Once,UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.nature.gameObject, 0.15f, Color.white,
                           UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.attack.gameObject, 0.15f, Color.white,
                   UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.skill.gameObject, 0.15f, Color.white,
                   UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.round.gameObject, 0.15f, Color.white,
                   UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.bg.gameObject, 0.15f, Color.white,
                           UITweener.Style.Once, UITweener.Method.Linear);
    }

    /// <summary>
    /// Fades all six panel parts to transparent over 0.4 seconds; the texts stay as they are until
    /// the next _showInfo.
    /// </summary>
    private void _hideInfo()
    {
        HWHeroInfo hinfo = _board.heroInfo.GetComponent<HWHeroInfo>();
        HWTransform.transformColor(hinfo.name.gameObject, 0.4f, Color.clear,
                           UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.nature.gameObject, 0.4f, Color.clear,
                           UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.attack.gameObject, 0.4f, Color.clear,
                           UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.skill.gameObject, 0.4f, Color.clear,
                           UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.round.gameObject, 0.4f, Color.clear,
                           UITweener.Style.Once, UITweener.Method.Linear);
        HWTransform.transformColor(hinfo.bg.gameObject, 0.4f, Color.clear,
                           UITweener.Style.Once, UITweener.Method.Linear);
    }
}
