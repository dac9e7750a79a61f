/*
 * Draws the player's header: name, rank, gold, coin, stamina and experience bars, VIP and gender
 * icons, and a press-and-hold info board. Start places the icons and seeds the displayed values
 * from LoginUser; each frame Refresh moves every displayed counter toward its live LoginUser value
 * and UpdateBoard grows or shrinks the board. Displayed values live in the ui fields, whose
 * property setters rewrite labels only on change.
 */
using UnityEngine;

public class UITopMenu : MonoBehaviour
{
    public UILabel userNameLabel;
    public UILabel rankLabel;
    public UILabel goldLabel;
    public UILabel staminaLabel;
    public UILabel coinLabel;
    public UISlider expBarSlider;
    public UISlider staminaBarSlider;
    public UILabel staminaUpdateLabel;
	public UISprite epSprite;
	public UISprite vipLevelSprite;
	public UISprite playerGenderSprite;
	/// <summary>
	/// Values currently drawn, which can lag LoginUser while Refresh counts them toward it.
	/// </summary>
	int uiRank;
    int uiGold;
    int uiCurrentStamina;
    int uiMaxStamina;
    int uiCoin;
    int uiCurrentRankExp;
    int uiCurrentRankUpExp;
    int uiStaminaUpdateCd;
	
	public int UIRank {
		get {
			return uiRank;
		}
		set{
			// Each UI setter returns early on an unchanged value, so labels are rewritten only
			// when a number moves.
			if (uiRank == value)
				return;
			uiRank = value;
			rankLabel.text = string.Empty + uiRank;			
		}
	}
	
	public int UIGold {
		get {
			return uiGold;
		}
		set{
			if (uiGold == value)
				return;
			uiGold = value;
			// Only the last five digits show: 123456 gold displays as 23456.
			goldLabel.text = string.Empty + uiGold%100000;			
		}
	}
	
	public int UICurrentStamina {
		get {
			return uiCurrentStamina;
		}
		set{
			if (uiCurrentStamina == value)
				return;
			uiCurrentStamina = value;
			staminaLabel.text = uiCurrentStamina+ "/" + uiMaxStamina;	
			staminaBarSlider.sliderValue = (float)uiCurrentStamina/(float)(uiMaxStamina);
		}
	}
	
	public int UIMaxStamina {
		get {
			return uiMaxStamina;
		}
		set{
			if (uiMaxStamina == value)
				return;
			uiMaxStamina = value;			
			staminaLabel.text = uiCurrentStamina + "/" + uiMaxStamina;
			staminaBarSlider.sliderValue = (float)uiCurrentStamina/(float)uiMaxStamina;
		}
	}
	
	public int UIStaminaUpdateCd {
		get {
			return uiStaminaUpdateCd;
		}
		set{
			if (uiStaminaUpdateCd == value)
				return;
			uiStaminaUpdateCd = value;
			// Seconds shown as minutes and two-digit seconds, e.g. 125 becomes 2:05.
			staminaUpdateLabel.text = string.Format("剩余时间：{0}:{1:#00}", uiStaminaUpdateCd/60, uiStaminaUpdateCd%60);			
		}
	}
	
	public int UICoin {
		get {
			return uiCoin;
		}
		set{
			if (uiCoin == value)
				return;
			uiCoin = value;
			coinLabel.text = HWTools.FormatNumber(string.Empty + uiCoin%100000000);		
		}
	}
	
	public int UICurrentRankExp {
		get {
			return uiCurrentRankExp;
		}
		set{
			if (uiCurrentRankExp == value)
				return;
			uiCurrentRankExp = value;
			expBarSlider.sliderValue = (float)uiCurrentRankExp/(float)uiCurrentRankUpExp;
		}
	}
	
	public int UICurrentRankUpExp {
		get {
			return uiCurrentRankUpExp;
		}
		set{
			if (uiCurrentRankUpExp == value)
				return;
			uiCurrentRankUpExp = value;
			expBarSlider.sliderValue = (float)uiCurrentRankExp/(float)uiCurrentRankUpExp;
		}
	}
	
    private void Start ()
    {
    	LoginUser user = LoginUser.Instance;
		UISprite vip = vipLevelSprite;
		UISprite gender = playerGenderSprite;
		epSprite.spriteName = "little_ball_"+(int)user.Ep;
		Debug.Log("********user.VipLevel = "+user.VipLevel);
		Debug.Log("********user.PlayerGender = "+user.PlayerGender);
		vip.transform.localPosition = new Vector3(-35f, 457f, -2.0f);
		// Without VIP the badge shrinks to 0.01 scale instead of hiding; the gender alpha set here
		// is set again below.
		if(user.VipLevel == VIPLevel.None) {
			gender.alpha = 0;
			vip.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		}
		else
		{
			gender.alpha = 1;
			vip.spriteName = "vip_"+(int)user.VipLevel;
			vip.MakePixelPerfect();
			vip.transform.localScale *=0.75f;
			vip.transform.localPosition = new Vector3(-35f, 457f, -2.0f);
		}
		// Gender.Unknow and Gender.Both show no gender icon; other values map to player_gender_ with
		// one subtracted.
		if(user.PlayerGender == Gender.Unknow || user.PlayerGender ==  Gender.Both) {
			gender.alpha = 0;
		}
		else
		{
			gender.alpha = 1;
			gender.spriteName = "player_gender_"+((int)(user.PlayerGender)-1);
			gender.MakePixelPerfect();
			gender.transform.localScale*=0.75f;		
			// The gender icon sits left of the VIP badge by the badge's x scale plus 3 units, at
			// the same height.
			gender.transform.localPosition = new Vector3(vip.transform.localPosition.x - vip.transform.localScale.x-3, vip.transform.localPosition.y, -2.0f);
		}
		
        userNameLabel.text = user.UserName;
		InitData();
    }
	
    /// <summary>
    /// Assigns values directly so the header starts at live numbers; current stamina and exp are
    /// set before their maximums, and the second setter of each pair recomputes the slider.
    /// </summary>
    private void InitData ()
	{
		LoginUser user = LoginUser.Instance;
		if (user.IsFullStamina) {
            staminaUpdateLabel.text = string.Empty;
        }
        else {
			UIStaminaUpdateCd = user.StaminaUpdateCd;
        }
			
		UIRank = user.Rank;
		UIGold = user.Gold;
		UICurrentStamina = user.CurrentStamina;
		UIMaxStamina = user.MaxStamina;
		UICoin = user.Coin;
		UICurrentRankExp = user.CurrentRankExp;
		UICurrentRankUpExp = user.CurrentRankUpExp;
	}
	
	/// <summary>
	/// Runs every frame: rank, gold, stamina and exp step by 1 per frame toward LoginUser, while
	/// both maximums are copied at once.
	/// </summary>
	private void Refresh()
	{
		LoginUser user = LoginUser.Instance;
		if (user.IsFullStamina) {
            staminaUpdateLabel.text = string.Empty;
        }
        else {
			UIStaminaUpdateCd = user.StaminaUpdateCd;
        }
			
		if(UIRank < user.Rank)
		{
			UIRank++;			
		}
		else if(UIRank > user.Rank)
		{
			UIRank--;			
		}
		
		if(UIGold < user.Gold)
		{
			UIGold++;
		}
		else if(UIGold > user.Gold)
		{
			UIGold--;
		}
		
		if(UICurrentStamina < user.CurrentStamina)
		{
			UICurrentStamina++;			
		}
		else if(UICurrentStamina > user.CurrentStamina)
		{
			UICurrentStamina--;
		}
		UIMaxStamina = user.MaxStamina;
		
		// Coin closes half the gap each frame and snaps once within 1: from 0 to 100 it shows 50,
		// 75, 87, 93, 96, 98, 99, 100.
		if(UICoin < user.Coin)
		{
			int distance = user.Coin - UICoin;
			if(distance > 1)
			{
				UICoin += distance/2;
			}
			else
			{
				UICoin = user.Coin;		
			}			
		}
		else if(UICoin > user.Coin)
		{
			int distance = UICoin-user.Coin;
			if(distance > 1)
			{
				UICoin -= distance/2;
			}
			else
			{
				UICoin = user.Coin;		
			}
		}
		
		if(UICurrentRankExp < user.CurrentRankExp)
		{
			UICurrentRankExp++;
		}
		else if(UICurrentRankExp > user.CurrentRankExp)
		{
			UICurrentRankExp--;
		}
		UICurrentRankUpExp = user.CurrentRankUpExp;
	}
	
	private bool isPress = false;
	public GameObject board;
	public UISprite boardBg;
	public UILabel boardLabel;
	private float time;
	/// <summary>
	/// Pressing fills the board text from the displayed rank and exp and restarts the grow timer; a
	/// release counts only after a press.
	/// </summary>
	void OnPress(bool press)
	{
		if(press)
		{
			isPress = true;			
			boardLabel.text = "当前等级:"+uiRank+"\n当前总经验:"+LoginUser.Instance.TotalExp+"\n升级还需经验:"+(uiCurrentRankUpExp-uiCurrentRankExp);
			time = 0f;
		}
		else
		{
			if(!isPress)
			{
				return;
			}
			
			isPress = false;
			time = 0f;
		}
	}
	
	/// <summary>
	/// While pressed, the board scales up from zero and follows the touch x, and a touch below y
	/// 330 ends the press; once released it shrinks five times faster than real time until time
	/// reaches 1.
	/// </summary>
	public void UpdateBoard()
	{
		if(isPress)
		{
			Transform trans = board.transform;
			
			Vector3 pos = SelriRexCamera.GetUITouchPosition();
				
			trans.localScale = Vector3.Lerp(Vector3.zero,Vector3.one,time+=Time.deltaTime+0.1f);
			trans.localPosition = new Vector3(GetBoardRightPosition(pos,boardBg.transform.localScale.x,Game.GetPixelCount(new Vector2(1.5f,1.5f)).x),trans.localPosition.y,-400f);
			if(pos.y < 330f)
			{
				isPress = false;
				time = 0f;
			}
		}
		else
		{
			if(time >= 1)
			return;
			
			board.transform.localScale = Vector3.Lerp(Vector3.one,Vector3.zero,time+=Time.deltaTime*5f);
		}
	}
	
	/// <summary>
	/// Touches right of centre put the board left of the touch, no further left than -320 plus half
	/// the width; otherwise right of it, no further right than 320 minus half. E.g. x 300, width
	/// 200, offset 10 gives 190.
	/// </summary>
	public float GetBoardRightPosition(Vector3 position,float wide,float offset)
	{
		float halfWide = wide/2f;
		if(position.x > 0)
		{
			return position.x - offset - halfWide < halfWide - 320 ? halfWide - 320 : position.x - offset - halfWide;			
		}
		else
		{
			return position.x + offset + halfWide > 320 - halfWide ? 320 - halfWide : position.x +offset + halfWide;
		}		
	}
	
	public void Update()
	{
		Refresh();
		UpdateBoard();
	}
}
