/*
 * Shows one aid candidate in the aid list: assigning an AidItem sets the aid point badge and a
 * friend or non-friend label, Update blinks the badge with the panel's shared alphas, and a click
 * records the chosen aid for the prefight screen and shows the leader's brief.
 */
using UnityEngine;

public class UIAidItem : UIUserItem
{	
	public UISprite aidPointSprite;
	
	private UIAidPanel m_AidPanel;
	private int	m_AidPoint = 0;

	public override UserItem CurUserItem
	{
		get
		{
			return base.CurUserItem;
		}
		set
		{
			base.CurUserItem = value;
			if (curUserItem is AidItem)
			{
				AidItem aidItem = curUserItem as AidItem;


				// Badge by points: 0 hides it, above 5 uses the 10 sprite, anything else the 5
				// sprite; e.g. 3 gives aidpoint_5.
				if (aidItem.AidPoint == 0)
				{
					aidPointSprite.alpha = 0;
					m_AidPoint = 0;
				} else if (aidItem.AidPoint > 5) {
					aidPointSprite.spriteName = "aidpoint_10";
					m_AidPoint = 10;
				} else {
					aidPointSprite.spriteName = "aidpoint_5";
					m_AidPoint = 5;
				}

				if (aidItem.Friend) {
					infoLabel.text = "好友";
					infoLabel.color = new Color(249.0f/255, 254.0f/255, 2.0f/255, 1);
				} else {
					infoLabel.text = "修仙者";
					infoLabel.color = new Color(255.0f/255, 80.0f/255, 0.0f/255, 1);
				}
			}
		}
	}

	void Update () {
        if (m_AidPanel == null)
		{
            m_AidPanel = HWExtendMethos.GetComponentInParents<UIAidPanel>(this);
        }
        if (m_AidPoint == 0)
		{
			aidPointSprite.alpha = 0.0f;
		} else if (m_AidPoint == 5) {
            aidPointSprite.alpha = m_AidPanel.FiveAidPointAlpha;
		} else if (m_AidPoint == 10) {
            aidPointSprite.alpha = m_AidPanel.TenAidPointAlpha;
		}
	}

	void OnSafeClick()
	{
        HWTools.PlaySound(audioClip);
		
		LoginUser user = LoginUser.Instance;

       
        // These statics are read by UIPrefight.RequestPreFight when the battle request is built.
        MainMenu.aidUserId = this.curUserItem.User.UserId;
		MainMenu.aidMonsterId = this.curUserItem.User.LeaderMonster.MonsterId;
		AidItem aidItem = curUserItem as AidItem;
		MainMenu.aidItem = aidItem;

		MainMenu menu = NGUITools.FindInParents<MainMenu>(gameObject);
		// TeamPrefightParameter reads this to choose between the aid leader skill and the
		// adventurer label.
		menu.prefightPanel.aidIsFriend = aidItem.Friend;

		Team team = user.Team;
        team.SetAidMonster(curUserItem.User.LeaderMonster, aidItem.Friend, aidItem);

        menu.ShowBrief(curUserItem.User.LeaderMonster,this.itemIndex, UIBrief.BriefType.Aid);
    }
}
