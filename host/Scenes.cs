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
                new SceneObject("UI Root/Camera/MainMenu/rootMenu", typeof(UIRootMenu), typeof(HWTableView)).Prefab("m_Prefab", "Prefabs/MainMenu/UIMenuTableItem"),
                new SceneObject("UI Root/Camera/MainMenu/topPanel", typeof(UITopMenu)),
                new SceneObject("UI Root/Camera/MainMenu/bottomPanel", typeof(UIBottomPanel)).WithArray("items", 6),
                Tab(0, LoadItems.MenuType.Zhanchang),
                Tab(1, LoadItems.MenuType.Shenxian),
                Tab(2, LoadItems.MenuType.Qiuxian),
                Tab(3, LoadItems.MenuType.Shangcheng),
                Tab(4, LoadItems.MenuType.Haoyou),
                Tab(5, LoadItems.MenuType.Qita),
                new SceneObject("UI Root/Camera/ShangCheng", typeof(ShangCheng)),
                Page("subStage", typeof(UISubStage)),
                // The monster pages: the bag tells the main menu when it is pushed and popped; its rows and buttons.
                MonsterPage("背包", typeof(UIBag), typeof(NavCallBack)).Prefab("m_Prefab", "Prefabs/UIBag/UIHeadTableItem")
                    .Set("callWhenPush", "UIBagOnPush").Set("callWhenPop", "UIBagOnPop").Bind("eventReceiver", "UI Root/Camera/MainMenu"),
                new SceneObject("UI Root/Camera/MainMenu/背包/m_TableView", typeof(HWTableView)),
                // Super composite: before and the two outcomes, with normal enhance and evolution.
                MonsterPage("超级强化", typeof(UISuperComposite)),
                PageButton("超级强化/compositeBtn", "超级强化", "StartComposite"),
                PageButton("超级强化/reincarnationBtn", "超级强化", "StartSuperReincarnation"),
                // Formation: pushed as its own object; the main menu marks the team on push and saves it on pop.
                MonsterPage("编队", typeof(UIFormation), typeof(NavCallBack)).Bind("m_parent_gameobject", "UI Root/Camera/MainMenu/编队")
                    .Prefab("m_prefab", "Prefabs/UIFormation/UIFormationItem")
                    .Set("callWhenPush", "TeamPush").Set("callWhenPop", "TeamUpdate").Bind("eventReceiver", "UI Root/Camera/MainMenu"),
                new SceneObject("UI Root/Camera/MainMenu/编队/m_TableView", typeof(HWHorizontalTableView)),
                MonsterPage("详情", typeof(UIPanel), typeof(UIDetail)),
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
                MonsterPage("强化", typeof(UIComposite), typeof(UIPanel), typeof(BoxCollider), typeof(NavCallBack))
                    .Set("callWhenPop", "CallWhenPop").Set("eventReceiver", null),
                new SceneObject("UI Root/Camera/MainMenu/强化/materialPanel", typeof(UICompositeMaterialPanel)).WithArray("m_MaterialSprites", 10),
                MaterialSlot(0), MaterialSlot(1), MaterialSlot(2), MaterialSlot(3), MaterialSlot(4),
                new SceneObject("UI Root/Camera/MainMenu/强化/materialPanel/m_CompositeButton", typeof(HWButtton), typeof(BoxCollider)),
                new SceneObject("UI Root/Camera/MainMenu/强化/materialPanel/m_AddMaterialButton", typeof(HWButtton), typeof(BoxCollider)),
                Page("aidPanel", typeof(UIAidPanel)),
                Page("prefightPanel", typeof(UIPrefight)),
                Page("lotteryPanel", typeof(UILottery)),
                // Reincarnate: before and after, the material classes held, the coin and the start button.
                MonsterPage("转生", typeof(UIReincarnation), typeof(UIPanel), typeof(NavCallBack)).WithArray("monsterClassHeads", 5)
                    .Prefab("monsterHeadPrefab", "Prefabs/UIBag/UIMonsterHead").Set("callWhenPop", "CallWhenPop").Set("eventReceiver", null),
                PageButton("转生/startButton", "转生", "StartReincarnation"),
                Page("searchPanel", typeof(UISearchPanel)),
                Page("messagePanel", typeof(UIMessagePanel)),
                Page("friendsPanel", typeof(UIFriendsPanel)),
                Page("msgPanel", typeof(UIMsgPanel)),
                Page("replyPanel", typeof(UIReplyPanel)),
                Page("friendBriefPanel", typeof(UIFriendBrief)),
                // The monster book: rows of five class heads.
                MonsterPage("神仙图鉴", typeof(CharacterBookMarkTool)).Prefab("m_Prefab", "Prefabs/CharactersBookMark/CharactersTableItem"),
                new SceneObject("UI Root/Camera/MainMenu/神仙图鉴/m_TableView", typeof(HWTableView)));

            SceneBuilder.Register("BattlePlay",
                Camera(),
                new SceneObject("UI Root/Camera/Board", typeof(HWColorBallBoard)));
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

        static SceneObject Page(string name, System.Type script)
        {
            return new SceneObject("UI Root/Camera/MainMenu/" + name, script).Inactive();
        }

        /// <summary>A tab of the bottom bar: items[index] with its menu type.</summary>
        static SceneObject Tab(int index, LoadItems.MenuType type)
        {
            return new SceneObject("UI Root/Camera/MainMenu/bottomPanel/items" + index, typeof(LoadItems), typeof(BoxCollider)).Set("menuType", type);
        }

        /// <summary>A monster page of the main menu, switched off until it is pushed.</summary>
        static SceneObject MonsterPage(string name, params System.Type[] scripts)
        {
            return new SceneObject("UI Root/Camera/MainMenu/" + name, scripts).Inactive();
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
