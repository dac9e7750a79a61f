/*
 * Data holder attached to the power ball sprite: HWHero.attack takes it from each ball copy and
 * sets userDatas before the flight. The other properties store the hero, blood bar, main and slave
 * power values, amount and kind of power; nothing here acts on them.
 */
using UnityEngine;
using System.Collections;

public class HWHeroPowerChange : MonoBehaviour
{
    private int _amount;
    private PowerType _powerType;
    private HWHero _hero;
    private HWBloodBar _bloodBar;
    private int _powerValue;
    private int _powerSlaveValue;
    private System.Collections.ArrayList _userDatas;
    /// <summary>
    /// Stays the zero vector until a caller assigns a position.
    /// </summary>
    private Vector3 _attackMonsterPosition = Vector3.zero;

    /// <summary>
    /// Kind of power a ball stands for, held in powerType; this file reads it nowhere.
    /// </summary>
    public enum PowerType
    {
        HEART,
        SAMECOLOR,
        COMBO
    }

    // Methods

    #region userDatas
    public ArrayList userDatas
    {
        get
        {
            // HWHero.attack assigns the list it receives, so this holds that same list rather than
            // a copy.
            return _userDatas;
        }
        set
        {
            _userDatas = value;
        }
    }
    #endregion

    #region attackMonsterPosition
    public Vector3 attackMonsterPosition
    {
        get
        {
            return _attackMonsterPosition;
        }
        set
        {
            _attackMonsterPosition = value;
        }
    }
    #endregion

    #region powerValue
    public int powerValue
    {
        get
        {
            return _powerValue;
        }
        set
        {
            _powerValue = value;
        }
    }
    #endregion

    #region powerSlaveValue
    public int powerSlaveValue
    {
        get
        {
            return _powerSlaveValue;
        }
        set
        {
            _powerSlaveValue = value;
        }
    }
    #endregion

    #region amount
    public int amount
    {
        get
        {
            return _amount;
        }
        set
        {
            _amount = value;
        }
    }
    #endregion

    #region powerType
    public PowerType powerType
    {
        get
        {
            return _powerType;
        }
        set
        {
            _powerType = value;
        }
    }
    #endregion

    #region hero
    public HWHero hero
    {
        get
        {
            return _hero;
        }
        set
        {
            _hero = value;
        }
    }
    #endregion

    #region bloodBar
    public HWBloodBar bloodBar
    {
        get
        {
            return _bloodBar;
        }
        set
        {
            _bloodBar = value;
        }
    }
    #endregion
}
