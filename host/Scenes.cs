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
                new SceneObject("UI Root/Camera/BackgroundMusic", typeof(AudioSource), typeof(BackgroundMusicController)),
                Page("subStage", typeof(UISubStage)),
                new SceneObject("UI Root/Camera/MainMenu/subStage", typeof(HWTableView)).Prefab("m_Prefab", "Prefabs/MainMenu/UIMenuTableItem"),
                Page("uiBag", typeof(UIBag)),
                Page("superComposite", typeof(UISuperComposite)),
                Page("formationPanel", typeof(UIFormation)),
                Page("detailPanel", typeof(UIPanel)),
                Page("briefPanel", typeof(UIBrief)),
                Button("briefPanel/selectButton", "SelectMonster", "briefPanel"),
                Button("briefPanel/detailButton", "ShowDetail", "briefPanel"),
                Button("briefPanel/cancelButton", "Cancel", "briefPanel"),
                Page("compositePanel", typeof(UIComposite)),
                Page("aidPanel", typeof(UIAidPanel)),
                new SceneObject("UI Root/Camera/MainMenu/aidPanel", typeof(HWTableView)).Ref("m_TableView", "UI Root/Camera/MainMenu/aidPanel").Prefab("aidItemPrefab", "Prefabs/MainMenu/UIAidItem").Prefab("sortBtnPrefab", "Prefabs/MainMenu/SortButton"),
                Page("prefightPanel", typeof(UIPrefight)),
                // The prefight is its own page (m_parent_gameobject); pushing it tells the main menu which team was shown.
                new SceneObject("UI Root/Camera/MainMenu/prefightPanel", typeof(NavCallBack)).Ref("m_parent_gameobject", "UI Root/Camera/MainMenu/prefightPanel")
                    .Ref("eventReceiver", "UI Root/Camera/MainMenu").Set("callWhenPush", "UIPrefightTeamOnPush").Prefab("m_prefab", "Prefabs/MainMenu/TeamPrefightParameter"),
                new SceneObject("UI Root/Camera/MainMenu/prefightPanel/m_TableView", typeof(HWHorizontalTableView)),
                Button("prefightPanel/startBtn", "StartFight", "prefightPanel"),
                Page("lotteryPanel", typeof(UILottery)),
                Page("reincarnationPanel", typeof(UIReincarnation)),
                Page("searchPanel", typeof(UISearchPanel)),
                Page("messagePanel", typeof(UIMessagePanel)),
                Page("friendsPanel", typeof(UIFriendsPanel)),
                Page("msgPanel", typeof(UIMsgPanel)),
                Page("replyPanel", typeof(UIReplyPanel)),
                Page("friendBriefPanel", typeof(UIFriendBrief)),
                Page("characterBookMark", typeof(CharacterBookMarkTool)));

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

        static SceneObject Page(string name, System.Type script)
        {
            return new SceneObject("UI Root/Camera/MainMenu/" + name, script).Inactive();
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

        /// <summary>A button of a main menu page: a tap sends its message to the page.</summary>
        static SceneObject Button(string path, string message, string receiver)
        {
            return new SceneObject("UI Root/Camera/MainMenu/" + path, typeof(UISelectButton), typeof(BoxCollider))
                .Set("callWhenClick", message).Ref("eventReceiver", "UI Root/Camera/MainMenu/" + receiver);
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
