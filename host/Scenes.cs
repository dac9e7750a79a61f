// The scene table: each scene the code loads, its objects and the game scripts they carry. The scene
// builder of the stand-in engine makes them and fills the scripts' serialized fields.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            // Every scene's references to the waiting tip point at its prefab; a RequestBehaviour's own tip
            // and main menu are only ever the ones that stand in the scene.
            SceneBuilder.FieldPrefab("generalTip", "Prefabs/GeneralTip");
            SceneBuilder.FieldPrefab("m_GeneralTip", "Prefabs/GeneralTip");
            SceneBuilder.ReuseOnly(typeof(MainMenu), typeof(GeneralTip));
            SceneBuilder.Companion(typeof(UISelectButton), typeof(BoxCollider));
            SceneBuilder.Companion(typeof(UIMenuItem), typeof(BoxCollider));
            SceneBuilder.Companion(typeof(WinStar), typeof(UISprite));
            SceneBuilder.OwnedOnly(typeof(UISelectButton), typeof(HWButtton));

            SceneBuilder.Register("Start",
                Camera(),
                new SceneObject("UI Root/Camera/Start", typeof(UIStart)),
                new SceneObject("UI Root/Camera/Start/startBtn", typeof(UIImageButton), typeof(UISprite), typeof(BoxCollider)));

            SceneBuilder.Register("ConnectServer",
                Camera(),
                new SceneObject("UI Root/Camera/ConnectServer", typeof(UIConnectServer)));

            SceneBuilder.Register("Register",
                Camera(typeof(WeiboRegister)),
                new SceneObject("UI Root/Camera/Tips", typeof(UILabel), typeof(MainMenuTips)),
                new SceneObject("UI Root/Camera/Register", typeof(UIRegister)),
                new SceneObject("UI Root/Camera/Register/swichPanel"),
                new SceneObject("UI Root/Camera/Register/panel1", typeof(UIRegisterStepOne)),
                new SceneObject("UI Root/Camera/Register/panel1/userNameInput", typeof(UIInput), typeof(UILabel)),
                new SceneObject("UI Root/Camera/Register/panel2", typeof(UIRegisterStepTwo)),
                new SceneObject("UI Root/Camera/Register/panel3", typeof(UIRegisterStepThree), typeof(NavCallBack))
                    .Set("callWhenPop", "CallWhenPop").Set("eventReceiver", null),
                new SceneObject("UI Root/Camera/Register/panel4", typeof(UIRegisterStepFour)),
                EpButton("fireEP", ElementProperty.Fire),
                EpButton("waterEP", ElementProperty.Water),
                EpButton("woodEP", ElementProperty.Wood),
                WayIn("register_01_continue", "continueGame"),
                WayIn("register_02_quickStart", "quickStart"),
                WayIn("register_03_sinaweibo", "sina"),
                WayIn("register_04_tcweibo", "tencent"),
                new SceneObject("UI Root/Camera/Register/register_05_PCSinaWeibo", typeof(PCSinaWeiboLogin)),
                new SceneObject("UI Root/Camera/Register/register_05_PCSinaWeibo/m_Input", typeof(UIInput), typeof(UILabel)));

            // The main menu: the top and bottom bars and the root menu show; each page waits, switched
            // off, until it is pushed.
            SceneBuilder.Register("MainMenu",
                Camera(),
                new SceneObject("UI Root/Camera/Tips", typeof(UILabel), typeof(MainMenuTips)),
                new SceneObject("UI Root/Camera/MainMenu", typeof(MainMenu), typeof(UIPanel), typeof(GameObjectRegisterWithName)).Set("GameObjectName", "MainMenu_GameObject"),
                new SceneObject("UI Root/Camera/MainMenu/MainPanel", typeof(UIPanel), typeof(GameObjectRegisterWithName)).Set("GameObjectName", "MainMenu_MainPanel"),
                new SceneObject("UI Root/Camera/MainMenu/menuNav", typeof(UIMenuNav), typeof(GameObjectRegisterWithName)).Set("GameObjectName", "Nav Panel"),
                new SceneObject("UI Root/Camera/MainMenu/menuNav/backBtn", typeof(UISelectButton), typeof(BoxCollider)).At(-270, 440)
                    .Bind("eventReceiver", "UI Root/Camera/MainMenu").Set("callWhenClick", "Pop"),
                new SceneObject("UI Root/Camera/MainMenu/menuNav/menuActiveity", typeof(HWMenuActivityAnchor), typeof(BoxCollider)),
                new SceneObject("UI Root/Camera/MainMenu/Timer", typeof(TimerBehaviour)),
                new SceneObject("UI Root/Camera/MainMenu/rootMenu", typeof(UIRootMenu), typeof(HWTableView)).Prefab("m_Prefab", "Prefabs/MainMenu/UIMenuTableItem").Inactive(),
                new SceneObject("UI Root/Camera/MainMenu/topPanel", typeof(UITopMenu)),
                // The top bar's name, which the rename page sets by its registered name.
                new SceneObject("UI Root/Camera/MainMenu/topPanel/userNameLabel", typeof(UILabel), typeof(GameObjectRegisterWithName)).Set("GameObjectName", "LoginUserName"),
                // The menu's music, which the settings page switches.
                new SceneObject("UI Root/Camera/BackgroundMusic", typeof(AudioSource), typeof(BackgroundMusicController)),
                new SceneObject("UI Root/Camera/MainMenu/bottomPanel", typeof(UIBottomPanel)).WithArray("items", 6),
                Tab(0, LoadItems.MenuType.Zhanchang),
                Tab(1, LoadItems.MenuType.Shenxian),
                Tab(2, LoadItems.MenuType.Qiuxian),
                Tab(3, LoadItems.MenuType.Shangcheng),
                Tab(4, LoadItems.MenuType.Haoyou),
                Tab(5, LoadItems.MenuType.Qita),
                new SceneObject("UI Root/Camera/ShangCheng", typeof(ShangCheng)),
                new SceneObject("UI Root/Camera/BackgroundMusic", typeof(AudioSource), typeof(BackgroundMusicController)),
                Page("subStage", typeof(UISubStage), typeof(HWTableView)).Prefab("m_Prefab", "Prefabs/MainMenu/UIMenuTableItem"),
                // The monster pages: the bag tells the main menu when it is pushed and popped; its rows and buttons.
                Page("背包", typeof(UIBag), typeof(NavCallBack)).Prefab("m_Prefab", "Prefabs/UIBag/UIHeadTableItem")
                    .Set("callWhenPush", "UIBagOnPush").Set("callWhenPop", "UIBagOnPop").Bind("eventReceiver", "UI Root/Camera/MainMenu"),
                new SceneObject("UI Root/Camera/MainMenu/背包/m_TableView", typeof(HWTableView)),
                // Super composite: before and the two outcomes, with normal enhance and evolution.
                Page("超级强化", typeof(UISuperComposite)),
                PageButton("超级强化/compositeBtn", "超级强化", "StartComposite"),
                PageButton("超级强化/reincarnationBtn", "超级强化", "StartSuperReincarnation"),
                // Formation: pushed as its own object; the main menu marks the team on push and saves it on pop.
                Page("编队", typeof(UIFormation), typeof(NavCallBack)).Bind("m_parent_gameobject", "UI Root/Camera/MainMenu/编队")
                    .Prefab("m_prefab", "Prefabs/UIFormation/UIFormationItem")
                    .Set("callWhenPush", "TeamPush").Set("callWhenPop", "TeamUpdate").Bind("eventReceiver", "UI Root/Camera/MainMenu"),
                new SceneObject("UI Root/Camera/MainMenu/编队/m_TableView", typeof(HWHorizontalTableView)),
                Page("详情", typeof(UIPanel), typeof(UIDetail)),
                new SceneObject("UI Root/Camera/MainMenu").Bind("detailPanel", "UI Root/Camera/MainMenu/详情"),
                // The navigation bar's back button pops the top page.
                new SceneObject("UI Root/Camera/MainMenu/menuNav/backBtn", typeof(UISelectButton), typeof(BoxCollider))
                    .Set("callWhenClick", "Pop").Bind("eventReceiver", "UI Root/Camera/MainMenu"),
                // The black fade of PushOnBlackShadow blocks taps through its collider while it runs.
                new SceneObject("UI Root/Camera/MainMenu/m_BlackSprite", typeof(UISprite), typeof(BoxCollider)),
                Page("briefPanel", typeof(UIBrief)),
                PageButton("briefPanel/selectButton", "briefPanel", "SelectMonster"),
                PageButton("briefPanel/detailButton", "briefPanel", "ShowDetail"),
                PageButton("briefPanel/cancelButton", "briefPanel", "Cancel"),
                // Enhance: the target's panel and the five material slots (a tap picks, a long press shows
                // details), the add and start buttons; a tap on the page steps its result animation.
                Page("强化", typeof(UIComposite), typeof(UIPanel), typeof(BoxCollider), typeof(NavCallBack))
                    .Set("callWhenPop", "CallWhenPop").Set("eventReceiver", null),
                new SceneObject("UI Root/Camera/MainMenu/强化/materialPanel", typeof(UICompositeMaterialPanel)).WithArray("m_MaterialSprites", 10),
                MaterialSlot(0), MaterialSlot(1), MaterialSlot(2), MaterialSlot(3), MaterialSlot(4),
                new SceneObject("UI Root/Camera/MainMenu/强化/materialPanel/m_CompositeButton", typeof(HWButtton), typeof(BoxCollider)),
                new SceneObject("UI Root/Camera/MainMenu/强化/materialPanel/m_AddMaterialButton", typeof(HWButtton), typeof(BoxCollider)),
                Page("aidPanel", typeof(UIAidPanel), typeof(HWTableView)).Bind("m_TableView", "UI Root/Camera/MainMenu/aidPanel").Prefab("aidItemPrefab", "Prefabs/MainMenu/UIAidItem").Prefab("sortBtnPrefab", "Prefabs/MainMenu/SortButton"),
                // The prefight is its own page (m_parent_gameobject); pushing it tells the main menu which team was shown.
                Page("prefightPanel", typeof(UIPrefight), typeof(NavCallBack)).Bind("m_parent_gameobject", "UI Root/Camera/MainMenu/prefightPanel")
                    .Bind("eventReceiver", "UI Root/Camera/MainMenu").Set("callWhenPush", "UIPrefightTeamOnPush").Prefab("m_prefab", "Prefabs/MainMenu/TeamPrefightParameter"),
                new SceneObject("UI Root/Camera/MainMenu/prefightPanel/m_TableView", typeof(HWHorizontalTableView)),
                PageButton("prefightPanel/startBtn", "prefightPanel", "StartFight"),
                // The gourd lottery (and the gift reveal): tapped once the gourds are out; the stove's lid is dragged up.
                Page("lotteryPanel", typeof(UILottery), typeof(UIPanel), typeof(BoxCollider), typeof(NavCallBack)).Set("callWhenPop", "CallWhenPop"),
                new SceneObject("UI Root/Camera/MainMenu/lotteryPanel/stoveTop", typeof(UISprite), typeof(UIStoveTop), typeof(BoxCollider)).Own()
                    .Bind("panel", "UI Root/Camera/MainMenu/lotteryPanel"),
                // Reincarnate: before and after, the material classes held, the coin and the start button.
                Page("转生", typeof(UIReincarnation), typeof(UIPanel), typeof(NavCallBack)).WithArray("monsterClassHeads", 5)
                    .Prefab("monsterHeadPrefab", "Prefabs/UIBag/UIMonsterHead").Set("callWhenPop", "CallWhenPop").Set("eventReceiver", null),
                PageButton("转生/startButton", "转生", "StartReincarnation"),
                // Friends, mail and gifts: the rows, the sort button and the panels' pop callbacks.
                Page("searchPanel", typeof(UISearchPanel), typeof(NavCallBack)).Set("callWhenPop", "CallWhenPop"),
                Page("messagePanel", typeof(UIMessagePanel)).Prefab("userItemPrefab", "Prefabs/Friends/UserItem"),
                Page("friendsPanel", typeof(UIFriendsPanel), typeof(NavCallBack)).Set("callWhenPop", "CallWhenPop")
                    .Prefab("userItemPrefab", "Prefabs/Friends/UserItem").Prefab("sortBtnPrefab", "Prefabs/Friends/SortButton"),
                Page("msgPanel", typeof(UIMsgPanel)).Prefab("confirmPanelPrefab", "Prefabs/Message/ConfirmPanel"),
                Page("replyPanel", typeof(UIReplyPanel)),
                Page("friendBriefPanel", typeof(UIFriendBrief)),
                new SceneObject("UI Root/Camera/MainMenu/friendsPanel/m_TableView", typeof(HWTableView)).Own(),
                new SceneObject("UI Root/Camera/MainMenu/messagePanel/m_TableView", typeof(HWTableView)).Own(),
                PageButton("msgPanel/deleteBtn", "msgPanel", "OnDelete"),
                PageButton("msgPanel/replyBtn", "msgPanel", "OnReply"),
                PageButton("msgPanel/okBtn", "msgPanel", "OnOK"),
                new SceneObject("UI Root/Camera/MainMenu/replyPanel/msgInput", typeof(UIInput), typeof(UILabel)),
                PageButton("replyPanel/submitBtn", "replyPanel", "OnSubmit"),
                PageButton("replyPanel/cancelBtn", "replyPanel", "OnCancel"),
                PageButton("friendBriefPanel/addFavoriteBtn", "friendBriefPanel", "OnAddFavorite"),
                PageButton("friendBriefPanel/showDetailBtn", "friendBriefPanel", "OnShowDetail"),
                PageButton("friendBriefPanel/deleteBtn", "friendBriefPanel", "OnDeleteFriend"),
                PageButton("friendBriefPanel/cancelButton", "friendBriefPanel", "OnCancel"),
                new SceneObject("UI Root/Camera/MainMenu/searchPanel/searchUserIdInput", typeof(UIInput), typeof(UILabel))
                    .Bind("eventReceiver", "UI Root/Camera/MainMenu/searchPanel"),
                new SceneObject("UI Root/Camera/MainMenu/searchPanel/resultPanel/userItem", typeof(UIUserItem)).Own(),
                PageButton("searchPanel/searchBtn", "searchPanel", "OnSubmit"),
                PageButton("searchPanel/resultPanel/okBtn", "searchPanel", "OnOK"),
                PageButton("searchPanel/resultPanel/cancelBtn", "searchPanel", "OnCancel"),
                // The monster book: rows of five class heads.
                Page("神仙图鉴", typeof(CharacterBookMarkTool)).Prefab("m_Prefab", "Prefabs/CharactersBookMark/CharactersTableItem"),
                new SceneObject("UI Root/Camera/MainMenu/神仙图鉴/m_TableView", typeof(HWTableView)));

            // The battle: the board with its templates (each field an object carrying what its copies need),
            // the battle music and the boss music (priorities 128 and 129), and the 3D corridor behind.
            SceneBuilder.Register("BattlePlay",
                Camera(),
                new SceneObject("UI Root/Camera/Board", typeof(HWColorBallBoard), typeof(AudioSource), typeof(AudioSource), typeof(GameObjectRegisterWithName))
                    .SetEach("priority", 128, 129).Set("GameObjectName", "Battle_Panel"),
                Board("colorBall", typeof(UISprite), typeof(HWColorBall), typeof(BoxCollider)),
                Board("pureColorBall", typeof(UISprite)),
                Board("comboText", typeof(UILabel)),
                Board("bloodPanel", typeof(UIPanel), typeof(HWBloodBar)),
                Board("colorHero", typeof(UIPanel), typeof(HWHero), typeof(BoxCollider)),
                Board("colorMonster", typeof(UIPanel), typeof(HWMonster), typeof(BoxCollider)),
                Board("bloodPanel/particleBlood", typeof(ParticleSystem)),
                Board("colorHero/particleSkill", typeof(ParticleSystem)),
                // The aim marks stand hidden until a tap marks the monster.
                Board("colorMonster/aim1", typeof(UISprite)).SetEach("alpha", 0f),
                Board("colorMonster/aim2", typeof(UISprite)).SetEach("alpha", 0f),
                Board("colorMonster/gourdSprite", typeof(UISprite), typeof(HWBattleGourd)),
                Board("colorMonster/coinBoxSprite", typeof(UISprite), typeof(HWCoinBox)),
                Board("colorMonster/particleRecover", typeof(ParticleSystem)),
                Board("colorMonster/particleExp_r", typeof(ParticleSystem)),
                Board("colorMonster/particleExp_g", typeof(ParticleSystem)),
                Board("colorMonster/particleExp_b", typeof(ParticleSystem)),
                Board("colorMonster/particleExp_l", typeof(ParticleSystem)),
                Board("colorMonster/particleExp_d", typeof(ParticleSystem)),
                Board("powerBall", typeof(UISprite), typeof(HWHeroPowerChange), typeof(HWParameter)),
                Board("menuLabel", typeof(UILabel), typeof(HWBattleMenu), typeof(BoxCollider)),
                Board("bigBen", typeof(UIPanel), typeof(HWBigBen)),
                Board("particleDropCoin", typeof(UIPanel), typeof(ParticleSystem)),
                Board("heroInfo", typeof(UIPanel), typeof(HWHeroInfo)),
                Board("attackEffect", typeof(UISprite), typeof(HWSpriteAnimation)),
                Board("timePanel", typeof(UIPanel)).Inactive(),
                Board("timePanel/slider", typeof(UISlider)),
                Board("topBox", typeof(UISprite), typeof(HWSpriteAnimation)),
                new SceneObject("3D Camera", typeof(UnityEngine.Camera), typeof(ThreeD_Controller)),
                Corridor("PanleBottom_3D", typeof(Renderer)),
                Corridor("PanleLeft_3D", typeof(Renderer)),
                Corridor("PanleRight_3D", typeof(Renderer)),
                Corridor("PanleUp_3D", typeof(Renderer)),
                Corridor("PanelSky_3D", typeof(Renderer)),
                Corridor("PanelExit_3D", typeof(UISprite)),
                Corridor("3D_Shadow", typeof(UISprite)),
                Corridor("Fog_3D"),
                // The shop that a defeat without gems opens.
                new SceneObject("UI Root/Camera/ShangCheng", typeof(ShangCheng)));
        }

        /// <summary>The UI camera every scene has (notices take its layer).</summary>
        static SceneObject Camera(params System.Type[] more)
        {
            System.Type[] scripts = new System.Type[3 + more.Length];
            scripts[0] = typeof(UnityEngine.Camera);
            scripts[1] = typeof(UICamera);
            scripts[2] = typeof(SelriRexCamera);
            more.CopyTo(scripts, 3);
            return new SceneObject("UI Root/Camera", scripts);
        }

        static SceneObject Page(string name, params System.Type[] scripts)
        {
            return new SceneObject("UI Root/Camera/MainMenu/" + name, scripts).Inactive();
        }

        /// <summary>A tab of the bottom bar: items[index] with its menu type.</summary>
        static SceneObject Tab(int index, LoadItems.MenuType type)
        {
            return new SceneObject("UI Root/Camera/MainMenu/bottomPanel/items" + index, typeof(LoadItems), typeof(BoxCollider)).Set("menuType", type);
        }

        /// <summary>A template of the battle board (one of its fields) and what it carries.</summary>
        static SceneObject Board(string path, params System.Type[] scripts)
        {
            return new SceneObject("UI Root/Camera/Board/" + path, scripts);
        }

        /// <summary>A part of the 3D corridor, found by its registered name.</summary>
        static SceneObject Corridor(string name, params System.Type[] scripts)
        {
            System.Type[] all = new System.Type[scripts.Length + 1];
            all[0] = typeof(GameObjectRegisterWithName);
            scripts.CopyTo(all, 1);
            return new SceneObject("3D Camera/" + name, all).Set("GameObjectName", name);
        }

        /// <summary>A UISelectButton of a main-menu page that sends callWhenClick to the page at receiver.</summary>
        static SceneObject PageButton(string path, string receiver, string callWhenClick)
        {
            return new SceneObject("UI Root/Camera/MainMenu/" + path, typeof(UISelectButton), typeof(BoxCollider))
                .Set("callWhenClick", callWhenClick).Bind("eventReceiver", "UI Root/Camera/MainMenu/" + receiver);
        }

        /// <summary>A material slot of the enhance page: its head, tapped to pick, long-pressed for details.</summary>
        static SceneObject MaterialSlot(int index)
        {
            return new SceneObject("UI Root/Camera/MainMenu/强化/materialPanel/m_MaterialSprites" + index, typeof(UISprite), typeof(HWButtton), typeof(BoxCollider));
        }

        static SceneObject EpButton(string name, ElementProperty ep)
        {
            return new SceneObject("UI Root/Camera/Register/" + name, typeof(UISprite), typeof(SelectEP), typeof(BoxCollider)).Set("mEP", ep);
        }

        static SceneObject WayIn(string name, string buttonType)
        {
            return new SceneObject("UI Root/Camera/Register/" + name, typeof(SwichRegisterTpye), typeof(BoxCollider)).Set("m_ButtonTpye", buttonType);
        }
    }
}
