/*
 * Drives one row of a menu table that shows either a plain MenuTableItem (title, badge, click
 * callback) or a Stage. Assigning Stage styles the background, title, new and clear marks, reward
 * text and timer, plus the stamina and turn labels for substages. Assigning MenuItem clears the
 * stage and recenters the title. On click, a substage row checks the user's stamina first, then
 * stores the stage under "selectStage" and invokes the stored callback.
 */
using UnityEngine;

/// <summary>
/// Plain data holder for a non-stage row, handed to UIMenuTableItem.MenuItem.
/// </summary>
public class MenuTableItem
{
	private string m_title;
	public string Title {
		get {
			return m_title;
		}
		set {
			m_title = value;
		}
	}

	private int m_BadgeNum;
	public int BadgeNum {
		get {
			return m_BadgeNum;
		}
		set {
			m_BadgeNum = value;
		}
	}

	private VoidFuncPointer m_Event;
	public VoidFuncPointer ClickEvent {
		get {
			return m_Event;
		}
		set {
			m_Event = value;
		}
	}

	public MenuTableItem (string title, int badgeNum, VoidFuncPointer clickFunc)
	{
		m_title = title;
		m_BadgeNum = badgeNum;
		m_Event = clickFunc;
	}
}

public class UIMenuTableItem : HWTableItem
{
	public UILabel m_Stamina;
	public UILabel m_Round;
	public UILabel m_StaminaValue;
	public UILabel m_RoundValue;

    public UIBadge m_UIBadge;

	public UILabel m_RewardTitle;
	public UILabel m_Timediff;
	public UISprite m_Clear;
	public UISprite m_New;
	public UILabel m_Title;
	public UISprite m_Bg;

	private VoidFuncPointer m_Event;
	public VoidFuncPointer Event {
		get {
			return m_Event;
		}
		set {
			m_Event = value;
		}
	}

	private Stage m_Stage;
	public Stage Stage {
		get {
			return m_Stage;
		}
		set {
			// The title is moved left and left-pivoted only when no stage was set before. The
			// MenuItem setter undoes this by clearing m_Stage and recentering.
			if (m_Stage == null) {
				m_Title.transform.localPosition = new Vector3 (-230, 5f, -1);
				m_Title.pivot = UIWidget.Pivot.Left;
			}
			m_Stage = value;
			switch (m_Stage.Type) {
			case StageType.Normal:
				m_Bg.spriteName = "button";
				break;
			case StageType.Activity:
				// Activity stages flagged TimeLimitNone or TimeLimitOnce use purple; other
				// activity stages use red.
				if ((m_Stage.Flag & (StageFlag.TimeLimitNone | StageFlag.TimeLimitOnce)) > 0) {
					m_Bg.spriteName = "button_purple";
				} else {
					m_Bg.spriteName = "button_red";
				}
				break;
			case StageType.Advance:
				m_Bg.spriteName = "button_purple";
				break;
			}
			m_Title.text = m_Stage.ClassName;
			//防止会被PVP中的字遮挡住
			m_Title.depth = 5;
			if (m_Stage.Newer) {
				m_New.alpha = 1;
			} else {
				m_New.alpha = 0;
			}
			if (m_Stage.Clear) {
				m_Clear.alpha = 1;
			} else {
				m_Clear.alpha = 0;
			}
			if (m_Stage is StageCatalog) {
				StageCatalog catalog = (StageCatalog)m_Stage;
				switch (catalog.RewardType) {
				case StageRewardType.None:
					// With no reward, a countdown shows only for activity stages with time left.
					// Rewarded catalogs always format TimeDiff.
					if (catalog.TimeDiff > 0 && catalog.Type == StageType.Activity) {
						m_Timediff.text = HWTools.FormateTime2 (catalog.TimeDiff);
					} else {
						m_Timediff.text = string.Empty;
					}
					m_RewardTitle.text = string.Empty;
					m_RewardTitle.color = new Color (1f, 1f, 1f);
					break;
				case StageRewardType.Coin:
					m_RewardTitle.text = catalog.RewardTitle;
					m_RewardTitle.color = new Color (1f, 0.8f, 0.6f);
					m_Timediff.text = HWTools.FormateTime2 (catalog.TimeDiff);
					break;
				case StageRewardType.Monster:
					m_RewardTitle.text = catalog.RewardTitle;
					m_RewardTitle.color = new Color (0.45f, 0.9f, 0f);
					m_Timediff.text = HWTools.FormateTime2 (catalog.TimeDiff);
					break;
				case StageRewardType.Stamina:
					m_RewardTitle.text = catalog.RewardTitle;
					m_RewardTitle.color = new Color (1f, 1f, 1f);
					m_Timediff.text = HWTools.FormateTime2 (catalog.TimeDiff);
					break;					
				}
			} else {
				m_RewardTitle.color = new Color (1f, 1f, 1f);
				m_RewardTitle.text = string.Empty;
				m_Timediff.text = string.Empty;
			}
			//仅列表项中具有体力值，关卡表现则没有体力值
			if (m_Stage is Substage) {
				Substage subStage = (Substage)m_Stage;
				m_Stamina.alpha = 1;
				m_StaminaValue.alpha = 1;
				m_Round.alpha = 1;
				m_RoundValue.alpha = 1;
				m_StaminaValue.text = subStage.StaminaCost.ToString ();
				m_RoundValue.text = subStage.TotalTurn.ToString ();
			}
		}
	}

	/// <summary>
	/// Write-only. It resets m_Stage to null, so a later click skips the stamina check and stores
	/// no selected stage.
	/// </summary>
	public MenuTableItem MenuItem {
		set {
			m_Stage = null;
			m_Title.pivot = UIWidget.Pivot.Center;
			m_Title.transform.localPosition = new Vector3 (0, 5f, -1);
			m_New.alpha = 0;
			m_Clear.alpha = 0;
			m_Title.text = value.Title;
            m_UIBadge.BadgeNum = value.BadgeNum;
			m_Event = value.ClickEvent;
		}
	}

	void OnSafeClick ()
	{
		// Rows with no callback ignore clicks entirely, with no sound.
		if (m_Event != null) {
			if (m_Stage != null && m_Stage is Substage) {
				Substage stage = (Substage)m_Stage;
				LoginUser user = LoginUser.Instance;
				// A cost above the stamina cap only plays an alert; a cost above current stamina
				// offers MainMenu.Shared.RecoverStamina instead. E.g. with cost 60, max 50 is
				// blocked, while max 80 and current 30 offers recovery.
				if (user.MaxStamina < stage.StaminaCost) {
                    HWButtton.PlayClickAlert();
					HWNoticeWindowTool.ShowNotice ("提示", "体力值上限不够。", "确定", null);
					return;
				} else if (user.CurrentStamina < stage.StaminaCost) {
                    HWButtton.PlayClickSound();
					HWNoticeWindowTool.ShowNoticeTwoButton ("提示", "体力值不够，是否需要回复体力？", "确定", "取消"
						, new VoidFuncPointer (MainMenu.Shared.RecoverStamina), null);
					return;
				}
			}  
			
            HWButtton.PlayClickSound();
            if (m_Stage != null)
            {
                // The stage is stored under "selectStage" before the callback runs, so the
                // callback can read it.
                HWPassValue.SetKeyAndValue("selectStage", m_Stage);
            }
			m_Event();			
		}
	}
}
