/*
 * Builds the root list for one of six menu categories in the HWTableView on the same object.
 * OnEnable fills the table with either stage catalogs or MenuTableItem rows and restores the last
 * scroll height; OnDisable saves that height and resets the table. The saved heights are static,
 * so all instances share them and they outlast the object being disabled. The Zhanchang category
 * keeps one height per StageType. Both row delegates reuse rows by identifier and instantiate
 * m_Prefab only when the table has none to return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRootMenu : MonoBehaviour
{
	/// <summary>
	/// OnEnable reads this value, so a change made through MenuType takes effect the next time the
	/// object is enabled.
	/// </summary>
	public enum UIMenuTpye
	{
		Zhanchang,
		ShenXian,
		QiuXian,
		ShangCheng,
		HaoYou,
		QiTa

	}
	/// <summary>
	/// Instantiated for a row only when the table has no reusable one; it must carry a
	/// UIMenuTableItem component.
	/// </summary>
	public GameObject m_Prefab;
	
	private HWTableView m_TableView;
	private UIMenuTpye m_MenuType = UIMenuTpye.Zhanchang;
	/// <summary>
	/// Cleared and refilled on each enable for every category except Zhanchang; entry i becomes row
	/// i.
	/// </summary>
	private IList<MenuTableItem> m_MenuItems = new List<MenuTableItem>();
	/// <summary>
	/// Filled only for Zhanchang and read by LoadTableView_ZhanchangItemAtIndex.
	/// </summary>
	private IList<StageCatalog> m_Stages;
	/// <summary>
	/// RecordTableHeight writes this value back to the navigation's StageType after it saves the
	/// height.
	/// </summary>
	private StageType m_stageType = StageType.Normal;
	public StageType ActivityType{
		get{return m_stageType;}
		set{m_stageType = value;}
	}
	public MainMenu mainMenu;

	/// <summary>
	/// Static, so each UIRootMenu reads and writes the same saved offsets; every slot starts at
	/// 238, the same value used for KickBackTopH.
	/// </summary>
	private static float m_StageNormalHeight = 238; 
	private static float m_StageActivityHeight = 238; 
	private static float m_StageAdvanceHeight = 238;
	private static float m_ShenXianHeight = 238;
	private static float m_QiuXianHeight = 238;
	private static float m_ShangChengHeight = 238;
	private static float m_HaoYouHeight = 238;
	private static float m_QiTaHeight = 238;

	/// <summary>
	/// Moves this transform to the saved y for the navigation's current StageType and keeps x and
	/// z; any StageType not listed leaves the position as it is.
	/// </summary>
	public void  ActivitySetHeight ()
	{
		Vector3 temp = transform.localPosition;
		switch (mainMenu.menuNav.menuActiveity.StageType) {
				case  StageType.Normal:
						transform.localPosition = new Vector3 (temp.x, m_StageNormalHeight, temp.z);
						break;
				case  StageType.Activity:
						transform.localPosition = new Vector3 (temp.x, m_StageActivityHeight, temp.z);
						break;
				case StageType.Advance:
						transform.localPosition = new Vector3 (temp.x, m_StageAdvanceHeight, temp.z);
						break;
				}
	}
	/// <summary>
	/// Stores the current local y under the navigation's current StageType, the reverse of
	/// ActivitySetHeight.
	/// </summary>
	public void  ActivityRecordHeight ()
	{
		switch (mainMenu.menuNav.menuActiveity.StageType) {
				case  StageType.Normal:
						m_StageNormalHeight = transform.localPosition.y;
						break;
				case  StageType.Activity:
						m_StageActivityHeight = transform.localPosition.y;
						break;
				case  StageType.Advance:
						m_StageAdvanceHeight = transform.localPosition.y;
						break;
				}
	}
	/// <summary>
	/// Copies the saved offset for the current category into TableHeight. For Zhanchang the
	/// navigation's StageType picks the slot; for example, Advance reads m_StageAdvanceHeight.
	/// </summary>
	private void ResetTableHeight ()
	{
		if (m_MenuType == UIMenuTpye.Zhanchang) {
						Debug.Log ("重设高度");
						switch (mainMenu.menuNav.menuActiveity.StageType) {
				case  StageType.Normal:
						m_TableView.TableHeight = m_StageNormalHeight;
						break;
				case  StageType.Activity:
						m_TableView.TableHeight = m_StageActivityHeight;
						break;
				case  StageType.Advance:
						m_TableView.TableHeight = m_StageAdvanceHeight;
						break;
				}
				} else if (m_MenuType == UIMenuTpye.ShenXian) {
						m_TableView.TableHeight = m_ShenXianHeight;
				} else if (m_MenuType == UIMenuTpye.QiuXian) {
						m_TableView.TableHeight = m_QiuXianHeight;
				} else if (m_MenuType == UIMenuTpye.ShangCheng) {
						m_TableView.TableHeight = m_ShangChengHeight;
				} else if (m_MenuType == UIMenuTpye.HaoYou) {
						m_TableView.TableHeight = m_HaoYouHeight;
				} else if (m_MenuType == UIMenuTpye.QiTa) {
						m_TableView.TableHeight = m_QiTaHeight;
				}
	}
	/// <summary>
	/// Saves this transform's local y into the slot for the current category, so ResetTableHeight
	/// can restore it later.
	/// </summary>
	public void RecordTableHeight ()
	{
		if (m_MenuType == UIMenuTpye.Zhanchang) {
						switch (mainMenu.menuNav.menuActiveity.StageType) {
				case  StageType.Normal:
						m_StageNormalHeight = transform.localPosition.y;
						break;
				case  StageType.Activity:
						m_StageActivityHeight = transform.localPosition.y;
						break;
				case  StageType.Advance:
						m_StageAdvanceHeight = transform.localPosition.y;
						break;
				}
				// Runs after the height is saved under the StageType that was on screen, so that
				// value is filed under the old type before m_stageType replaces it.
				mainMenu.menuNav.menuActiveity.StageType = m_stageType;
				} else if (m_MenuType == UIMenuTpye.ShenXian) {
						m_ShenXianHeight = transform.localPosition.y;
				} else if (m_MenuType == UIMenuTpye.QiuXian) {
						m_QiuXianHeight = transform.localPosition.y;
				} else if (m_MenuType == UIMenuTpye.ShangCheng) {
						m_ShangChengHeight = transform.localPosition.y;
				} else if (m_MenuType == UIMenuTpye.HaoYou) {
						m_HaoYouHeight = transform.localPosition.y;
				} else if (m_MenuType == UIMenuTpye.QiTa) {
						m_QiTaHeight = transform.localPosition.y;
				}
	
		
	}
	
	/// <summary>
	/// Rebuilds the list for the current category on every enable; mainMenu must already be
	/// assigned.
	/// </summary>
	private void OnEnable ()
	{
	
		if (m_MenuType == UIMenuTpye.Zhanchang) {
						mainMenu.menuNav.ShowAct (true);
						ShowZhanChaneMenuRootList ();
				} else if (m_MenuType == UIMenuTpye.ShenXian) {
						ShowShenXianMenuRootList ();
				} else if (m_MenuType == UIMenuTpye.QiuXian) {
						ShowQiuXianMenuRootList ();
				} else if (m_MenuType == UIMenuTpye.ShangCheng) {
						ShowShangChengRootMenuList ();
				} else if (m_MenuType == UIMenuTpye.HaoYou) {
						ShowHaoyouRootList ();
				} else if (m_MenuType == UIMenuTpye.QiTa) {
						ShowQiTaRootList ();
				}
		
		
	}
	
	private void OnDisable ()
	{
		if (m_MenuType == UIMenuTpye.Zhanchang) {
			// Matches the ShowAct(true) call in OnEnable for this category.
			mainMenu.menuNav.ShowAct(false);
		}
		//收起时记录滚动条高
		RecordTableHeight ();
		// RecordTableHeight runs first, so it reads the position before the table is reset.
		m_TableView.Reset ();
	}
	
	
	
	void Awake ()
	{
		// Looked up once; the Show methods check for null before they configure the table.
		m_TableView = GetComponent<HWTableView> ();
	}
	
	public UIMenuTpye MenuType {
		get {
			return m_MenuType;
		}
		set {
			m_MenuType = value;
		}
	}
	
	private void ShowZhanChaneMenuRootList ()
	{
		LoginUser user = LoginUser.Instance;
		//根据是够开放活动，战斗，高级战斗
		m_Stages = user.StageTable.GetStageCatalogs(mainMenu.menuNav.menuActiveity.StageType);
		Debug.Log("stage count:"+m_Stages.Count);
		//设置表格表内容
		if (m_TableView != null) {
			m_TableView.Delegate = LoadTableView_ZhanchangItemAtIndex;
			m_TableView.ItemCount = m_Stages.Count;
			// The row height and kick-back and visible limits are the same values that
			// ShowOtherRootListSetTable and UISubStage use.
			m_TableView.ItemHeight = 115;
			m_TableView.KickBackTopH = 238;
			m_TableView.KickBackBottomH = -320;
			m_TableView.VisibleTopH = 320;
			m_TableView.VisibleBottomH = -320;
			//重设高度
			ResetTableHeight ();
		}
		
		//创新手引导
		if (!HWBeginnerGuide.IsGuideEnd ()) {
			UIShelterTools.hideShelter ();
			// Step 0 and the two listed steps advance the guide before its shelter is shown; the
			// listed Begin steps only show the shelter for the current step without advancing.
			if (HWBeginnerGuide.GetCurrentStep () == 0 || 
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnTeam_ConfirmMonster ||
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnComposit_Zhanchang)
				{
				HWBeginnerGuide.Next ();
				UIShelterTools.ShowShelterWithStep (HWBeginnerGuide.GetCurrentStep ());
			} else if (HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnTeam_Begin ||
						HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnKill_Begin ||
						HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnComposite_Begin ||
						HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnSkill_Begin ||
						HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnLottery_Begin
						) {
				UIShelterTools.ShowShelterWithStep (HWBeginnerGuide.GetCurrentStep ());
			}
		}
		
	}
	
	private void ShowShenXianMenuRootList ()
	{
		Debug.Log("ShowRootShenXian");
		//根据用户信息创建菜单
		m_MenuItems.Clear ();
		// Each entry pairs a label, a badge count and the MainMenu action that the row triggers.
		m_MenuItems.Add (new MenuTableItem ("编队", 0, mainMenu.Formation));
		m_MenuItems.Add (new MenuTableItem ("强化", 0, mainMenu.Composite));
		m_MenuItems.Add (new MenuTableItem ("转生", 0, mainMenu.Reincarnation));
		m_MenuItems.Add (new MenuTableItem ("出售", 0, mainMenu.Sell));
		//背包红点提示新神仙
		m_MenuItems.Add (new MenuTableItem ("背包", LoginUser.Instance.Bag.NewNum, mainMenu.ShowBag));
		
		// Must come after the list is filled, because ItemCount is taken from m_MenuItems.Count.
		ShowOtherRootListSetTable ();
		
		//创新手引导
		if (!HWBeginnerGuide.IsGuideEnd ()) {
			UIShelterTools.hideShelter ();
			
			
			// Either of these steps moves the guide forward once and shows the shelter for the new
			// step.
			if (HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnTeam_Begin ||
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnComposite_Begin
				) {
				HWBeginnerGuide.Next ();
				UIShelterTools.ShowShelterWithStep (HWBeginnerGuide.GetCurrentStep ());
			}
		}
		Debug.Log("ShowRootShenXian End");
	}
	
	private void ShowQiuXianMenuRootList ()
	{
		m_MenuItems.Clear ();
		// Each lottery row's badge shows the lottery count for its LotteryType.
		m_MenuItems.Add (new MenuTableItem ("友情点求仙", LoginUser.Instance.GetLotteryCount (LotteryType.AidPoint), mainMenu.LotteryNormal));
		m_MenuItems.Add (new MenuTableItem ("仙石求仙", LoginUser.Instance.GetLotteryCount (LotteryType.Gold), mainMenu.LotteryAdvance));
		
		ShowOtherRootListSetTable ();
		//记录上次抽闲时间
		mainMenu.LotteryTextGameObject.transform.parent = this.transform;
		mainMenu.LotteryTextGameObject.transform.localPosition = new Vector3 (5, -390, 0);
		// SetActiveRecursively activates the object together with its children.
		mainMenu.LotteryTextGameObject.SetActiveRecursively (true);
		//创新手引导
		if (!HWBeginnerGuide.IsGuideEnd ()) {
			UIShelterTools.hideShelter ();
			
			
			if (HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnLottery_Begin ||
				HWBeginnerGuide.GetCurrentStep () == GuideStep.LearnLottery_XianShi
				) {
				HWBeginnerGuide.Next ();
				UIShelterTools.ShowShelterWithStep (HWBeginnerGuide.GetCurrentStep ());
			}
		}
	}
	
	private void ShowShangChengRootMenuList ()
	{
		m_MenuItems.Clear ();
		// The store row appears only when AppleAppStoreOpen is set, so the number of rows depends
		// on configuration.
		if (Config.GlobalConfig.AppleAppStoreOpen) {
			m_MenuItems.Add (new MenuTableItem ("仙石商城", 0, mainMenu.ShowProducts));
		}
		m_MenuItems.Add (new MenuTableItem ("体力回复", 0, mainMenu.RecoverStamina));
		m_MenuItems.Add (new MenuTableItem ("背包扩充", 0, mainMenu.ShowBagExpandConfirm));
		m_MenuItems.Add (new MenuTableItem ("好友扩充", 0, mainMenu.FriendsExpand));
		m_MenuItems.Add (new MenuTableItem ("队伍扩充", 0, mainMenu.TeamExpand));
		
		ShowOtherRootListSetTable ();
	}
	private void ShowHaoyouRootList ()
	{
		m_MenuItems.Clear ();
		m_MenuItems.Add (new MenuTableItem ("我的好友", 0, mainMenu.ListMyFriend));
		m_MenuItems.Add (new MenuTableItem ("搜索好友", 0, mainMenu.SearchFriend));
		m_MenuItems.Add (new MenuTableItem ("邮件/好友请求", LoginUser.Instance.MessageNum, mainMenu.ListFriendRequest));
		m_MenuItems.Add (new MenuTableItem ("发送邮件", 0, mainMenu.SendMail));
		// The share row is left out on the NetDrag channel, and the gift row is added only when
		// the user can send gifts.
		if (GameSystem.ReleasePlatform.Channel != GameSystem.ReleasePlatform.PlatformChannel.NetDrag) {
			m_MenuItems.Add (new MenuTableItem ("分享送好礼", 0, mainMenu.ShareGift));
		}
		if (LoginUser.Instance.CanSendGift) {
			m_MenuItems.Add (new MenuTableItem ("赠送礼物", 0, mainMenu.SendGift));
		}
		
		ShowOtherRootListSetTable ();
	}
	//游戏其他菜单
	private void ShowQiTaRootList ()
	{
		m_MenuItems.Clear ();
		Config globalConfig = Config.GlobalConfig;
		int SubAppId = globalConfig.SubAppId;
		m_MenuItems.Add (new MenuTableItem ("公告", 0, mainMenu.LoadAffiche));
		// When SubAppId equals 10041040, the forum and community rows, the account rows and the
		// credit rows are all left out.
		if (SubAppId != 10041040) {
			if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.Normal) {
				m_MenuItems.Add (new MenuTableItem ("论坛", 0, mainMenu.OpenForum));
			} else if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.NetDrag) {
				m_MenuItems.Add (new MenuTableItem ("社区", 0, GameSystem.ReleasePlatform.Platform.EnterPlatform));
				m_MenuItems.Add (new MenuTableItem ("论坛", 0, GameSystem.ReleasePlatform.Platform.EnterBBS));
			}
		}
		// The feedback row is added only on the Normal and NetDrag channels, each with its own
		// handler; other channels get no feedback row.
		if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.Normal) {
			m_MenuItems.Add (new MenuTableItem ("投诉建议", 0, mainMenu.ShowAdvicePanel));
		} else if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.NetDrag) {
			m_MenuItems.Add (new MenuTableItem ("投诉建议", 0, GameSystem.ReleasePlatform.Platform.EnterUserFeedback));
		}
		m_MenuItems.Add (new MenuTableItem ("神仙图鉴", 0, mainMenu.CharactersBookMark));
		m_MenuItems.Add (new MenuTableItem ("游戏指南", 0, mainMenu.LoadGameGuide));
		m_MenuItems.Add (new MenuTableItem ("系统设置", 0, mainMenu.GameSetting));
		m_MenuItems.Add (new MenuTableItem ("修改昵称", 0, mainMenu.ChangeUserName));
		if (SubAppId != 10041040) {
			// An unbound user gets two bind rows, a user bound to anything other than NetDragon
			// gets a switch-account row, and a NetDragon-bound user gets neither.
			if (LoginUser.Instance.BindType == UserBindType.None) {
				m_MenuItems.Add (new MenuTableItem ("绑定新浪微博", 0, mainMenu.BindSinaweibo));
				m_MenuItems.Add (new MenuTableItem ("绑定腾讯微博", 0, mainMenu.BindTCWeibo));
			} else if (LoginUser.Instance.BindType != UserBindType.NetDragon) {
				m_MenuItems.Add (new MenuTableItem ("切换账号", 0, mainMenu.ChangeUserWithWeibo));
			}
		}
		
		// The relogin row is added in every configuration.
		m_MenuItems.Add (new MenuTableItem ("重新登录", 0, mainMenu.ReturnTOLogo));
		if (SubAppId != 10041040) {
			m_MenuItems.Add (new MenuTableItem ("制作人员", 0, mainMenu.ZhiZuoRenYuan));
			m_MenuItems.Add (new MenuTableItem ("版权/致谢", 0, mainMenu.BanQuan_ZhiXie));
		}
		
		ShowOtherRootListSetTable ();
	}
	
	
	//设置表格表项目列表
	private void ShowOtherRootListSetTable ()
	{
		// Used by every category except Zhanchang; it swaps in LoadTableView_OtherItemAtIndex as
		// the row delegate and restores the saved scroll offset.
		if (m_TableView != null) {
			m_TableView.Delegate = LoadTableView_OtherItemAtIndex;
			m_TableView.ItemCount = m_MenuItems.Count;
			m_TableView.ItemHeight = 115;
			m_TableView.KickBackTopH = 238;
			m_TableView.KickBackBottomH = -320;
			m_TableView.VisibleTopH = 320;
			m_TableView.VisibleBottomH = -320;
			ResetTableHeight ();
		}
	}
	//返回表格表项目
	private HWTableItem LoadTableView_OtherItemAtIndex (HWTableView tableView, int index)
	{
		// Asks the table for a reusable row tagged "OtherMenu"; only when none comes back is a new
		// row instantiated, tagged and linked to the table.
		UIMenuTableItem item = (UIMenuTableItem)tableView.FindItemWithIdentifier ("OtherMenu");
		if (item == null) {
			GameObject go = Instantiate (m_Prefab) as GameObject;
			item = go.GetComponent<UIMenuTableItem> ();
			item.Identifier = "OtherMenu";
			item.m_TableView = m_TableView;
		}
		// A reused row or a new one is bound to the entry at index, which must be below
		// m_MenuItems.Count.
		item.MenuItem = m_MenuItems [index];
		return item;
	}
	//返回地图信息
	private HWTableItem LoadTableView_ZhanchangItemAtIndex (HWTableView tableView, int index)
	{
		// Uses its own identifier, so stage rows and menu rows are never reused in place of each
		// other.
		UIMenuTableItem item = (UIMenuTableItem)tableView.FindItemWithIdentifier ("ZhanchangItem");
		if (item == null) {
			GameObject go = Instantiate (m_Prefab) as GameObject;
			item = go.GetComponent<UIMenuTableItem> ();
			item.Identifier = "ZhanchangItem";
			item.m_TableView = m_TableView;
			// The selection event is set only when a row is created; a reused row keeps the event
			// it was given then.
			item.Event = mainMenu.SelectStage;
		}
		item.Stage = m_Stages [index];
		return item;
	}
}
