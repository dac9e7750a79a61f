/*
 * A clickable menu entry that styles itself from an assigned Stage, refreshes a badge count from
 * LoginUser about once a second, and forwards clicks by SendMessage to a receiver object. Awake
 * hides the stamina and round labels, Start falls back to the parent MainMenu as receiver, and
 * setting Stage picks the background, reward and countdown labels. Before forwarding a click on a
 * substage it checks the user's stamina and may show a notice instead.
 */
using System;
using UnityEngine;

public class UIMenuItem : MonoBehaviour
{
	public enum MenuItemAlign
	{
		Center,
		Left,
	}
	
    public enum MenuItemType {
        Normal,
        Bag,
		LotteryNormal,
		LotteryAdvance,
        FriendRequest,
    }
	
    /// <summary>
    /// Object that receives the click message; when left null, Start takes the nearest parent
    /// MainMenu, which must then exist.
    /// </summary>
    public GameObject eventReceiver = null;
    /// <summary>
    /// Method name invoked on eventReceiver with this item as argument; an empty name disables
    /// clicks.
    /// </summary>
    public string onClickCallback;
    private Stage stage;

    public UILabel title;

    public UISprite clearSprite;

    public UISprite newSprite;

    public UILabel rewardTitleLabel;

    public UILabel timeDiffLabel;

    public UISprite backgroundSprite;

    public UIBadge badge;
    
    /// <summary>
    /// Selects which LoginUser count the badge shows in Update; Normal leaves the badge at the 0
    /// set in Start.
    /// </summary>
    public MenuItemType itemType = MenuItemType.Normal;
    
    public UILabel staminaTitleLabel;
    
    public UILabel staminaLabel;
    
    public UILabel roundTitleLabel;
    
    public UILabel roundLabel;
    
    public AudioClip clickClip;
    public AudioClip alertClip;
    
    private MenuItemAlign align;
    
    /// <summary>
    /// Starts above the 1.0 threshold so the first Update refreshes the badge at once.
    /// </summary>
    private float elapsedTime = 1.1f;

    /// <summary>
    /// Assigning a stage restyles the item in order: background by stage type, reward and countdown
    /// labels by catalog reward type, then cost labels for substages.
    /// </summary>
    public Stage Stage {
        get {
            return stage;
        }
        set {
            stage = value;
            switch (stage.Type) {
	            case StageType.Normal:
	            	backgroundSprite.spriteName = "button";
	            	break;
	            case StageType.Activity:
					// The Adance flag switches an activity stage to the purple background; without it
					// activity stages are red.
					if((stage.Flag & StageFlag.Adance) > 0)
					{
	                    backgroundSprite.spriteName = "button_purple";
					}
					else
					{
	                    backgroundSprite.spriteName = "button_red";						
					}
					break;
	            case StageType.Advance:
	                backgroundSprite.spriteName = "button_purple";
					break;
			}
			if (stage is StageCatalog) {
				StageCatalog catalog = stage as StageCatalog;
				switch(catalog.RewardType)
				{
					case StageRewardType.None: {
						// With no reward, the countdown shows only for activity stages with time
						// left; a TimeDiff of 0 or a Normal stage leaves it empty.
						if(catalog.TimeDiff > 0 && stage.Type == StageType.Activity)
						{
							timeDiffLabel.text = HWTools.FormateTime2(catalog.TimeDiff);
						}
						else
						{
							timeDiffLabel.text = string.Empty;
						}
						rewardTitleLabel.text = string.Empty;
						rewardTitleLabel.color = Color.white;
						break;
					}
					case StageRewardType.Coin:
						rewardTitleLabel.text = catalog.RewardTitle;
						rewardTitleLabel.color = new Color(1.0f, 0.8f, 0.6f);
						timeDiffLabel.text = HWTools.FormateTime2(catalog.TimeDiff);
						break;
					case StageRewardType.Monster:
						rewardTitleLabel.text = catalog.RewardTitle;
						rewardTitleLabel.color = new Color(0.45f, 0.9f, 0.0f);
						timeDiffLabel.text = HWTools.FormateTime2(catalog.TimeDiff);
						break;
					case StageRewardType.Stamina:
						rewardTitleLabel.text = catalog.RewardTitle;
						rewardTitleLabel.color = Color.white;
						timeDiffLabel.text = HWTools.FormateTime2(catalog.TimeDiff);
						break;
				}
			}
			else
			{
				rewardTitleLabel.color = Color.white;
				rewardTitleLabel.text = string.Empty;
				timeDiffLabel.text = string.Empty;
			}
			
			
			// Substages reveal the stamina cost and round count labels that Awake made invisible.
			if (stage is Substage) {
				Substage substage = stage as Substage;
				staminaLabel.alpha = 1.0f;
				staminaTitleLabel.alpha = 1.0f;
				roundLabel.alpha = 1.0f;
				roundTitleLabel.alpha = 1.0f;
				staminaLabel.text = string.Empty + substage.StaminaCost;
				roundLabel.text = string.Empty + substage.TotalTurn;
			}
        }
    }
    
    public MenuItemAlign Align
    {
    	set
    	{
    		// Center keeps the title at x 0, Left pivots it at x -230; with no title only the
    		// value is stored.
    		align = value;
			switch(align)
			{
				case MenuItemAlign.Center:
					if(null != title)
					{
						title.pivot = UIWidget.Pivot.Center;
						title.transform.localPosition = new Vector3(0.0f, 5.0f, -1.0f);
					}
					break;
					
				case MenuItemAlign.Left:
					if(null != title)
					{
						title.pivot = UIWidget.Pivot.Left;
						title.transform.localPosition = new Vector3(-230.0f, 5.0f, -1.0f);
					}
					break;
			}
    	}
    	get
    	{
    		return align;
    	}
    }
    
    void Awake ()
	{
		staminaLabel.alpha = 0.0f;
		staminaTitleLabel.alpha = 0.0f;
		roundLabel.alpha = 0.0f;
		roundTitleLabel.alpha = 0.0f;		
	}
    
    private void Start ()
    {
        if (null == eventReceiver) {
            MainMenu mainmenu = NGUITools.FindInParents<MainMenu>(gameObject);
            eventReceiver = mainmenu.gameObject;
       	}
        badge.BadgeNum = 0;        
    }
    
    private void Update ()
    {
    	// This path needs LoginUser.Instance set whenever a Bag, FriendRequest or lottery item
    	// refreshes, since it is used without a check.
    	LoginUser user = LoginUser.Instance;
        elapsedTime += Time.deltaTime;
        if (elapsedTime > 1.0f) {
            elapsedTime = 0.0f;
            switch (itemType) {
                case MenuItemType.Bag:
					badge.BadgeNum = user.Bag.NewNum;
                    break;
                case MenuItemType.FriendRequest:
					badge.BadgeNum = user.MessageNum;
                    break;
				case MenuItemType.LotteryNormal:
					badge.BadgeNum = user.GetLotteryCount(LotteryType.AidPoint);
					break;
				case MenuItemType.LotteryAdvance:
					badge.BadgeNum = user.GetLotteryCount(LotteryType.Gold);
					break;
            }
        }        
    }
    
    private void OnClick ()
    {
        // A click is forwarded only while the component is enabled, a receiver exists and a
        // callback name is set; otherwise it is ignored.
        if (enabled && null != eventReceiver && !string.IsNullOrEmpty(onClickCallback)) {
            if (null != stage && stage is Substage) {
                Substage substage = stage as Substage;
                LoginUser user = LoginUser.Instance;
                // A cost above maximum stamina can never be paid, so only an alert shows; a cost
                // above current stamina offers recovery. E.g. max 50, current 20, cost 30 reaches
                // the second branch.
                if (user.MaxStamina < substage.StaminaCost)
                {
                    HWTools.PlaySound(alertClip);
                    HWNoticeWindowTool.ShowNotice("提示", "体力值上限不够。", "确定", null);
                    return;
                }
                else if (user.CurrentStamina < substage.StaminaCost)
                {
                	HWTools.PlaySound(clickClip);
                	// Confirming runs SelectShangcheng; either way the click is not forwarded.
                	HWNoticeWindowTool.ShowNoticeTwoButton("提示", "体力值不够，是否需要回复体力？", "确定", "取消", SelectShangcheng, null);
                	return;
                }
            }
            HWTools.PlaySound(clickClip);
            // RequireReceiver makes Unity log an error if no component on eventReceiver has a
            // method named onClickCallback.
            eventReceiver.SendMessage(onClickCallback, this, SendMessageOptions.RequireReceiver);
        }
    }
    
    private void SelectShangcheng()
    {
    	MainMenu mainmenu = NGUITools.FindInParents<MainMenu>(gameObject);
    	mainmenu.RecoverStamina();
    }
}
