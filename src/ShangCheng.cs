/*
 * Runs an in-game shop: it loads the product list from the game server, builds the product panel
 * either as a page pushed onto the main menu or as an overlay in battle, starts purchases through
 * a pay channel and shows the server's verdict. Static members reach the live component through
 * s_Shangcheng. The product chosen in BuyProduct is read back later by the trade number, the
 * Android payment call and both server reports. Opening the shop without data shows a wait window
 * and retries after 20 seconds; a second miss shows a failure dialog, and data that arrives
 * meanwhile ends the wait early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ShangCheng : RequestBehaviour
{

	/// <summary>
	/// Filled by splitting one '&amp;'-joined price string in BuyProductGetPriceRecallMethod. Null
	/// means the prices are not known yet, which on iPhone builds with the AppStore channel makes
	/// HaveProductMessage request them.
	/// </summary>
	static string[] static_ProductApplePrices;

    static string static_DiscountText;
    public static string DiscountText
    {
        get
        {
            return static_DiscountText;
        }
        set
        {
            static_DiscountText = value;

            // An empty discount text is stored as null, so both panels treat empty and missing the
            // same way and add no notice banner.
            if (static_DiscountText != null && static_DiscountText.Equals(string.Empty))
            {
                static_DiscountText = null;
            }
        }
    }

	static string static_CurrencyUnit;
	public static string CurrencyUnit
	{
		get
		{
			return static_CurrencyUnit;
		}
		set
		{
			static_CurrencyUnit = value;
		}
	}
	/*......................................商品......................................*/
	static Product[] static_Products = null;		//从服务商获得的商品
	/// <summary>
	/// Null means the product list is not loaded. HaveProductMessage treats null as missing and
	/// starts GetPrice, and ClearProducts sets it back to null so the next opening fetches again.
	/// </summary>
	public static Product[] Products
	{
		get
		{
			return static_Products;
		}
		set
		{
			static_Products = value;
		}
	}
	
	public static string[] ProductsApplePrices
	{
		get
		{
			return static_ProductApplePrices;
		}
		set
		{
			static_ProductApplePrices = value;
		}
    }


	/*......................................购买物品......................................*/
	//购买物品窗口过程，包括窗口弹出后的动作
	static int static_BuyProductIndex;		//当前需要购买的物品序号
   
	//初始化订单号
	public static string AliPayGetTradeNO()
	{
		// Joins the product's PNo, the user id and the current tick count as text; for example,
		// PNo 3, user 1024 and ticks 6371 give "310246371". The number is also stored under
		// alipayTradeNO so AlipaySendResultToServer reports the same number after payment.
		string orderHeader = Products[static_BuyProductIndex].PNo.ToString();
		
		string playerID = LoginUser.Instance.UserId.ToString();
		
		string timeStr = System.DateTime.Now.Ticks.ToString();
		
		string pidString = orderHeader + playerID + timeStr;
		
		HWPassValue.SetKeyAndValue("alipayTradeNO", pidString);
		
		return pidString;
	}
	
	
	//开始购买某物品
	public static void BuyProduct(int productIndex)
	{
		// Stored first because the pay methods and the later server reports read the product
		// through this index instead of receiving it.
		static_BuyProductIndex = productIndex;
		//启动IAP内购
		Debug.Log("start buy:" + Products[productIndex].ProductName);

		// The NetDrag channel pays through the platform object, passing the product name stripped
		// of color tags. Every other channel goes through PayChannel's supported channel names.
		if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.NetDrag)
		{
			Product product = Products[productIndex];
			GameSystem.ReleasePlatform.Platform.PayForProduct(AliPayGetTradeNO(), product.ProductId, GetRealString(product.ProductName), product.ProductPrice, product.ProductName);
		}
		else
		{
			string[] channelNames = PayChannel.GetSupportChannelNames();
			int count = channelNames.Length;
			// With no supported channel the purchase stops here without any message.
			if (0 == count)
			{
				return;
			}


			// A single channel pays at once. Several channels show one button per channel name,
			// each bound to the method GetPayMethod returns for that name.
			if (1 == count)
			{
				GetPayMethod(channelNames[0])();
			}
			else
			{
				VoidFuncPointer[] payChannelMethod = new VoidFuncPointer[count];
				for (int i = 0; i < count; i++)
				{
					payChannelMethod[i] = GetPayMethod(channelNames[i]);
				}
				HWNoticeWindowTool.SomeImageButtons("支付方式", "返回", channelNames, payChannelMethod, null);
			}
		}
    }

    static VoidFuncPointer GetPayMethod(string channelName)
    {
        // Maps a channel name to its static pay method; any name other than AppStore or Taobao
        // gives null.
        switch (channelName)
        {
            case "AppStore":
                return AppleBuyProduct;
            case "Taobao":
                return AliBuyProduct;
            default:
                return null;
        }
    }

    public static void AppleBuyProduct()
    {
        
    }

	//去除字符串中的颜色前缀以及后缀
	public static string GetRealString(string str)
	{
		// Strips NGUI color markup by skipping three bracket shapes and copying every other
		// character. The shapes are "[-]", an 8-character tag with ']' at offset 7 such as
		// "[ff0000]", and a 10-character tag with ']' at offset 9. Null and empty input are
		// returned as they are.
		if (str == null)
			return null;

		if (str == string.Empty)
			return string.Empty;

		int length = str.Length;
		char[] realString = new char[length];
		int i = 0;
		int j = 0;
		while (j < length)
		{
			char ch = str[j];
			// Trace for "[ff0000]9[-]": at j 0 the ']' at j + 7 skips to j 8, then '9' is copied,
			// then "[-]" at j 9 skips to 12, which ends the loop with "9". The length checks keep
			// each lookahead inside the string.
			if ('[' == ch &&
			    j + 2 < length &&
			    '-' == str[j + 1] &&
			    ']' == str[j + 2])
			{
				j = j + 3;
			}
			else if ('[' == ch &&
			         j + 7 < length &&
			         ']' == str[j + 7])
			{
				j = j + 8;
			}
			else if ('[' == ch &&
			         j + 9 < length &&
			         ']' == str[j + 9])
			{
				j = j + 10;
			}
			else
			{
				realString[i] = ch;
				j++;
				i++;
			}
		}

		// Copies only the i characters that were kept, because realString was sized for the whole
		// input.
		char[] ret = new char[i];
		for (int k = 0; k < i; k++)
		{
			ret[k] = realString[k];
		}

		return new string(ret);
	}
    

    
	public static void AliBuyProduct()
	{

	    //产品数据
		Product product = Products[static_BuyProductIndex];
		
		//初始化订单信息
		//string 交易号
		string TradeNo = AliPayGetTradeNO();
		//服务商为此订单写的回掉网址
		string callbackUrl = product.CallbackUrl;
		
		//产品的名称
		string productName = GetRealString(product.ProductName);

	    // Hands the purchase to the current Unity activity's androidAlipay method with the trade
	    // number, the cleaned name twice, the price with two decimals (6 becomes "6.00") and the
	    // product's callback URL.
	    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
	    jo.Call("androidAlipay", TradeNo, productName, productName, product.ProductPrice.ToString("f2"),callbackUrl); 	//金额有两位小数

	}

    /// <summary>
    /// The callback given to LoadInBattle. DismissInBattle runs it once and then clears it.
    /// </summary>
    VoidFuncPointer m_RecallMethod;

	/*......................................物品信息获得......................................*/
    void Awake()
	{
		// Makes this the instance that every static member reaches through s_Shangcheng; a later
		// Awake replaces an earlier one.
		s_Shangcheng = this;
	}

    void OnDestroy()
    {
		s_Shangcheng = null;
    }

	/// <summary>
	/// Closer returned by ShowWaitMessage for the wait shown while products load. It is called with
	/// null after data arrives, or with CanNotEnterShangChengMoment when the retry still finds
	/// nothing.
	/// </summary>
	Void__VoidFuncPointer enterShangchengWaitFunc;
    public void Load()
    {
        // Picks the layout by the loaded scene name; any other scene opens nothing.
        if (Application.loadedLevelName.Equals("MainMenu"))
        {
            LoadInMainMenu();
        }
        else if (Application.loadedLevelName.Equals("BattlePlay"))
        {
            LoadInBattle();
        }
    }
    /// <summary>
    /// The pending 20-second timer. Non-null means a load is already waiting, so the next
    /// LoadInMainMenu or LoadInBattle call treats the wait as timed out.
    /// </summary>
    HWAniamtionDelayTimeToCall delayToShowProductScript;
    public static void LoadInMainMenu()
    {
        if (s_Shangcheng == null)
            return;

        // The first call without data shows the wait window and schedules itself again in 20
        // seconds. If the data is still missing on that call, the timer is destroyed and the wait
        // closes into the failure dialog. ShowProductsDoAhead can end the wait earlier.
        if (HaveProductMessage() == false)
        {
            if (s_Shangcheng.delayToShowProductScript == null)
            {
                //加载购买中的通知窗
                s_Shangcheng.enterShangchengWaitFunc = HWNoticeWindowTool.ShowWaitMessage("商城消息", "正在获取商城信息...", "请耐心等待...");

                s_Shangcheng.delayToShowProductScript = HWAnimationTools.DelayTimeToCall(SelriRexCamera.GetUIMainCamera().gameObject, 20f, LoadInMainMenu);
            }
            else
            {
                Destroy(s_Shangcheng.delayToShowProductScript);
                s_Shangcheng.delayToShowProductScript = null;

                s_Shangcheng.enterShangchengWaitFunc(CanNotEnterShangChengMoment);
            }
        }
        else
        {
            MainMenuLoadProducts();
        }
    }

    static void MainMenuLoadProducts()
    {
        GameObject mainObj = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_MainPanel");

        GameObject prefab = Resources.Load("Prefabs/GameGuide/GameGuideDragPanelPrefab") as GameObject;
        GameObject guidePanel = Instantiate(prefab) as GameObject;

        GameObject itemPrefab = (GameObject)Resources.Load("Prefabs/BuyProductPrefabs/GoldItem Prefab");

        GameObject gobj = guidePanel.GetComponent<GameGuideDragPanel>().m_Panel;
        Transform trans = guidePanel.transform;
        trans.parent = mainObj.transform;
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;

        Product[] products = Products;
        int count = products.Length;
        GameObject item;
        Transform itemTrans;

        Transform panelTrans = gobj.transform;

        // Items are stacked 120 units apart downward from offsetY. Without the notice, item 2 sits
        // at 180 - 240 = -60. With the notice placed at y 180, the first item starts lower, at 60.
        float offsetY = 180f;
        if (DiscountText != null)
        {
            GameObject affichePrefab = (GameObject)Resources.Load("Prefabs/BuyProductPrefabs/ShangChengAffiche");
            GameObject affiche = Instantiate(affichePrefab) as GameObject;
            affiche.GetComponentInChildren<UILabel>().text = DiscountText;

            Transform affTrans = affiche.transform;
            affTrans.parent = panelTrans;
            affTrans.localPosition = new Vector3(0, 180, 0);
            affTrans.localScale = Vector3.one;

            offsetY = 60f;
        }
        for (int i = 0; i < count; i++)
        {
            item = Instantiate(itemPrefab) as GameObject;
            itemTrans = item.transform;
            itemTrans.parent = panelTrans;
            itemTrans.localPosition = new Vector3(-6f, offsetY - 120f * i, 0);
            itemTrans.localScale = Vector3.one;

            BuyProductScript uTool = item.GetComponentInChildren<BuyProductScript>();
            HWAnimationTools.AlphaLoop(uTool.m_Activity.gameObject, 0, 1f, 0.5f);
            // Each item keeps its position in Products as its product index.
            uTool.productIndex = i;

        }

        HWNoticeCenter.SharedInstance.PostNotice("GoldItemSetValues", string.Empty);

        GameObject mainMenudObj 
            = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
        MainMenu mainMenu = mainMenudObj.GetComponent<MainMenu>();
        // The finished page is pushed onto MainMenu's navigation under its title.
        mainMenu.Push(guidePanel, "仙石商城");
    }

    

    public static void DismissInBattle()
    {
		// The callback runs at most once because it is cleared after the call, so a second dismiss
		// does nothing.
		if (s_Shangcheng.m_RecallMethod != null)
		{
			s_Shangcheng.m_RecallMethod();
			s_Shangcheng.m_RecallMethod = null;
		}
    }

    /// <summary>
    /// A parameterless wrapper, because DelayTimeToCall takes a callback with no arguments while
    /// LoadInBattle has an optional one.
    /// </summary>
    public static void LoadInBattle_()
    {
        LoadInBattle(null);
    }
    
    public static void LoadInBattle(VoidFuncPointer method = null)
    {
        // Without a live instance the callback runs at once, so the caller carries on as if the
        // shop had closed.
        if (s_Shangcheng == null)
        {
            if (method != null)
                method();
            return;
        }

        // Stored before the data check so a failed load can still hand control back through
        // DismissInBattle.
        s_Shangcheng.m_RecallMethod = method;
        
        if (HaveProductMessage() == false)
        {
            if (s_Shangcheng.delayToShowProductScript == null)
            {
                //加载购买中的通知窗
                s_Shangcheng.enterShangchengWaitFunc = HWNoticeWindowTool.ShowWaitMessage("商城消息", "正在获取商城信息...", "请耐心等待...");

                s_Shangcheng.delayToShowProductScript = 
                    HWAnimationTools.DelayTimeToCall(SelriRexCamera.GetUIMainCamera().gameObject, 
                    20f, 
                    LoadInBattle_);
            }
            else
            {
                Destroy(s_Shangcheng.delayToShowProductScript);
                s_Shangcheng.delayToShowProductScript = null;
				s_Shangcheng.enterShangchengWaitFunc(CanNotEnterShangChengMoment);
            }
            return;
        }
        GameObject prefab = Resources.Load("Prefabs/BuyProductPrefabs/ShangChengInBattle") as GameObject;
        GameObject shangcheng = Instantiate(prefab) as GameObject;

        Transform trans = shangcheng.transform;
        // The overlay sits at z -400. Its navigation bar slides from x -800 to -320 in 0.2
        // seconds, and the add panel slides from x 700 to the centre in 0.3 seconds.
        trans.localPosition = new Vector3(0, 0, -400);
        trans.localScale = Vector3.one;

        GameObject navObj = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("shangChengNavObj");
        GameObject addPanelObj = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("shangChengAddPanelObj");
        Transform addPanelTrans = addPanelObj.transform;

        navObj.transform.localPosition = new Vector3(-800, 400, 0);
        HWAnimationTools.MoveSpeedDown(navObj, new Vector3(-320, 400, 0), 0.2f, null);
        
        addPanelObj.transform.localPosition = new Vector3(700, 0, 0);
        HWAnimationTools.MoveSpeedDown(addPanelObj, Vector3.zero, 0.3f, null);

        GameObject itemPrefab = (GameObject)Resources.Load("Prefabs/BuyProductPrefabs/GoldItem Prefab");

        float offsetY = 290f;
        if (DiscountText != null)
        {
            GameObject affichePrefab = (GameObject)Resources.Load("Prefabs/BuyProductPrefabs/ShangChengAffiche");
            GameObject affiche = Instantiate(affichePrefab) as GameObject;
            // The notice and its direct children are moved to layer 8 to match the rest of the
            // battle panel.
            affiche.layer = 8;
            affiche.GetComponentInChildren<UILabel>().text = DiscountText;

            Transform affTrans = affiche.transform;
            foreach (Transform t in affTrans)
            {
                t.gameObject.layer = 8;
            }
            
            affTrans.parent = addPanelTrans;
            affTrans.localPosition = new Vector3(0, 290, 0);
            affTrans.localScale = Vector3.one;

            offsetY = 170f;
        }

        Product[] products = Products;
        int count = products.Length;
        GameObject item;
        Transform itemTrans;
        for (int i = 0; i < count; i++)
        {
            item = Instantiate(itemPrefab) as GameObject;
            
            itemTrans = item.transform;
            itemTrans.parent = addPanelTrans;
            // Uses the same 120-unit spacing as the main menu, starting at 290, or at 170 below
            // the notice. The third item without the notice sits at 290 - 240 = 50.
            itemTrans.localPosition = new Vector3(-4, offsetY - 120f * i, 0);
            itemTrans.localScale = Vector3.one;

            // foreach over a Transform visits only its direct children, so deeper descendants keep
            // their own layer.
            foreach (Transform t in itemTrans)
            {
                t.gameObject.layer = 8;
            }

            BuyProductScript uTool = item.GetComponentInChildren<BuyProductScript>();
            HWAnimationTools.AlphaLoop(uTool.m_Activity.gameObject, 0, 1f, 0.5f);
            uTool.productIndex = i;
        }

        HWNoticeCenter.SharedInstance.PostNotice("GoldItemSetValues", string.Empty);
        // Sets the layer of the item roots, which the earlier loops skipped because they only
        // changed each item's children.
        foreach (Transform t in addPanelObj.transform)
        {
            t.gameObject.layer = 8;
        }
    }
    
    /*......................................商城开启的判断......................................*/
    static bool HaveProductMessage()
    {
        // Returns true only when the data needed on this platform exists: the price list on iPhone
        // with the AppStore channel, and Products everywhere else. A false result also starts
        // GetPrice, so each check doubles as a fetch request.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PayChannel.IsSupportChannelId(PayChannelId.AppStore))
            {
                if (ProductsApplePrices == null)
                {
                    GetPrice();
                    return false;
                }
                return true;
            }
            else
            {
                if (Products == null)
                {
                    GetPrice();
                    return false;
                }

                return true;
            }
        }
        else
        {
            if (Products == null)
            {
                GetPrice();
                return false;
            }

            return true;
        }
    }

	/// <summary>
	/// Offers a two-button choice: retry calls LoadShangChengAgain, and giving up calls
	/// DismissInBattle, which returns control to the battle caller.
	/// </summary>
	static void CanNotEnterShangChengMoment()
	{
		HWNoticeWindowTool.ShowNoticeTwoButton("商城消息", 
		                       "无法获得商城信息，您可以将设备置于优质的网络环境中后再次尝试。如果您始终都无法打开商城，请确定您是否越狱了或是关闭了IAP功能。深感抱歉！", 
		                       "再次尝试", 
		                       "放弃", 
		                       LoadShangChengAgain, 
		                       DismissInBattle);
	}

	static void LoadShangChengAgain()
	{
		// The battle shop is reopened only when no MainMenu_GameObject is registered, which is how
		// this code tells battle from the main menu.
		GameObject mainMenuObj = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
		if (mainMenuObj == null)				//战斗
		{
			LoadInBattle();
		}
	}
    
	/// <summary>
	/// Forgets all fetched shop data so the next opening fetches it again.
	/// </summary>
	public static void ClearProducts()
	{
		Products = null;
		ProductsApplePrices = null;

        DiscountText = null;
		CurrencyUnit = null;
	}
	
	public static void GetPrice()
	{
		// On iPhone, server products are fetched first, and the separate price list is fetched
		// only once products exist and the AppStore channel is supported. Other platforms need
		// only the server products.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (Products == null)
			{
				s_Shangcheng.GetPriceFromServer();
			}
			else if (PayChannel.IsSupportChannelId(PayChannelId.AppStore) 
				&& ProductsApplePrices == null)
			{
				s_Shangcheng.GetPriceFromApple();
			}
		}
		else
		{
			if (Products == null)
			{
				s_Shangcheng.GetPriceFromServer();
			}
		}
    }
    void GetPriceFromServer()
    {
        // The string form of StartCoroutine looks up GetProductsFromSelriRexSever by name, so that
        // method's name must not change.
        this.StartCoroutine("GetProductsFromSelriRexSever");
    }
    void GetPriceFromApple()
    {
    }

    

	/*......................................商品获得......................................*/

    IEnumerator GetProductsFromSelriRexSever()
    {
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        // Without a logged-in user only a log line is written and no request is sent.
        if (loginUser != null)
        {
            ProductsRequest request = ProductsRequest.Request(loginUser);
            return client.SendRequest(request, null);
        }
        else
        {
            Debug.Log("Please Login");
        }

        return null;
    }

    void BuyProductGetPriceRecallMethod(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            Debug.Log("苹果传回价格数据为空，产品可能无效, NO IAP ");
            return;
        }

        Debug.Log("Main Panel>>已收到来自苹果的价格");
        // The prices come as one string joined by '&', so "a&b&c" gives three entries. A null or
        // empty string leaves ProductsApplePrices null, so the shop still counts as not loaded.
        ProductsApplePrices = str.Split('&');

        Doahead();
    }

    //回调方法
    public static void Doahead()
    {
        s_Shangcheng.ShowProductsDoAhead();
    }

    public void ShowProductsDoAhead()
    {
        // Proceeds only while a load is waiting: both the wait closer and the retry timer must be
        // set, otherwise data that arrives later opens nothing.
        if (enterShangchengWaitFunc == null)
            return;

        if (delayToShowProductScript == null)
        {
            return;
        }

        Destroy(delayToShowProductScript);
        delayToShowProductScript = null;

        // Closes the wait window with no follow-up, then reopens the shop for the current scene,
        // which now finds the data and builds the panel.
        enterShangchengWaitFunc(null);
        
        GameObject mainMenu = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
        if (mainMenu == null)				//在战斗中
        {
            LoadInBattle();
        }
        else							//在主城中
        {
            LoadInMainMenu();
        }
    }

    /*......................................购买产品工具......................................*/

	static void BuyProductFailed()
	{

	}
	
    public static void BuyProductSucceed()
    {
        // The message text comes from Iap_RetUiMsg, which RequestDidFinish stores after a
        // successful receipt check.
        HWNoticeWindowTool.ShowNotice("商城消息", (string)HWPassValue.GetValueWithKey("Iap_RetUiMsg", false), "确定", null);
    }

    /*......................................付款......................................*/

    void AppleInstallAlipayMessage(string str)
    {
        HWNoticeWindowTool.ShowNoticeTwoButton("支付宝", "您还没有安装支付宝安全支付客户端！", "前往安装", "返回", AppleInstallAlipay, null);
    }
    void AppleInstallAlipay()
    {
        Application.OpenURL("http://itunes.apple.com/cn/app/id535715926?mt=8");
    }

	//..............以下是安卓系统的方法.........................

    void AlipayBuyResultSucceed(string oderString)
	{
        //获得当前的数据
        int firstIdx = 0;
        int lastIdx = 0;
        // Finds the key total_fee=" and takes the text up to the next quote. For example,
        // total_fee="6.00" yields "6.00", which becomes 6; the int cast drops any fraction, so
        // 6.99 also becomes 6.
        for (int i = 0, maxLength = oderString.Length; i + 10 < maxLength; ++i)
        {
            if (oderString[i] == 't' && 
                oderString[i + 1] == 'o' && 
                oderString[i + 2] == 't' && 
                oderString[i + 3] == 'a' && 
                oderString[i + 4] == 'l' && 
                oderString[i + 5] == '_' && 
                oderString[i + 6] == 'f' && 
                oderString[i + 7] == 'e' && 
                oderString[i + 8] == 'e' &&
                oderString[i + 9] == '=' &&
                oderString[i + 10] == '"')
            {
                i += 11;
                firstIdx = i;
                for (; i < maxLength; ++i)
                {
                    if (oderString[i] == '"')
                    {
                        lastIdx = i;
                        break;
                    }
                }
                break;
            }
        }
        
        string temp = oderString.Substring(firstIdx, lastIdx - firstIdx);
        int rmb = (int)System.Convert.ToDouble(temp);
        
		StartCoroutine(AlipaySendResultToServer(rmb));
	} 
	
	void AlipayBuyResultFail(string msg)
	{
		HWNoticeWindowTool.ShowNotice("支付宝支付失败", msg, "确定", null);
	}
	
	/// <summary>
	/// Reports the paid amount with the trade number saved by AliPayGetTradeNO and the product
	/// chosen in BuyProduct, so both must still refer to this purchase.
	/// </summary>
	private IEnumerator AlipaySendResultToServer(int price)
	{
		LoginUser loginUser = LoginUser.Instance;
		if (loginUser == null)
		{
			return null;
		}
		
		Product product = static_Products[static_BuyProductIndex];
		BuyProductRequest request 
			= BuyProductRequest.Request(loginUser, 
			                            (string)HWPassValue.GetValueWithKey("alipayTradeNO", false),
			                            product.ProductId,
			                            price,
			                            product.PNo,
			                            PayChannelId.Alipay);
		
		return SelrirexClient.Instance.SendRequest(request, this);
	}


	/*......................................购买进行的等待......................................*/

	public static void ShowBuyWaitting(string content)
	{
		// Keeps the wait closer so that RequestDidFinish, IOSSendMessage or PCTest can end the
		// wait.
		s_Shangcheng.endBuyProductWaitFunc = HWNoticeWindowTool.ShowWaitMessage("商城消息", content, "正在购买中...请耐心等待...");
		
		// Outside iPhone builds the wait ends after 5 seconds through PCTest, followed by the
		// success notice.
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			HWAnimationTools.DelayTimeToCall(SelriRexCamera.GetUIMainCamera().gameObject, 
			                                 5f, 
            PCTest);
		}
    }

    static void PCTest()
    {
        // Closes the wait only once, because the closer is cleared after use.
        if (s_Shangcheng.endBuyProductWaitFunc != null)
        {
            s_Shangcheng.endBuyProductWaitFunc(BuyProductSucceed);
            s_Shangcheng.endBuyProductWaitFunc = null;
        }
    }
    
    Void__VoidFuncPointer endBuyProductWaitFunc;
    public Void__VoidFuncPointer EndBuyProductWaitFunc
    {
        get
        {
            return endBuyProductWaitFunc;
        }
        set
        {
            endBuyProductWaitFunc = value;
        }
    }

    //IOS内部IAP
    void BuyProductSendReceiptRecalledMethod(string str)
    {
        // The receipt is kept in a field because the coroutine is started by name and takes no
        // argument.
        receiptToSend = str;
        StartCoroutine("BuyProductSendReceipt");
    }
    void IOSSendMessage(string str)
    {
        // Any message from the native side ends the wait with BuyProductFailed; the text itself is
        // not used.
        if (EndBuyProductWaitFunc != null)
        {
            EndBuyProductWaitFunc(BuyProductFailed);
            EndBuyProductWaitFunc = null;
        }
    }

    string receiptToSend;
    IEnumerator BuyProductSendReceipt()
    {
        SelrirexClient client = SelrirexClient.Instance;
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser != null)
        {
            Debug.Log(">>>>send receipt to server:");
            Debug.Log("Unity>>>>>Receipt received");

            Product product = Products[static_BuyProductIndex];
            AppleIAPRequest request = AppleIAPRequest.Request(loginUser,
                                                                receiptToSend,
                                                                true,
                                                                product.ProductId,
                                                                product.PNo);
            return client.SendRequest(request, this);
        }
        return null;



    }

    static Dictionary<string, int> dic;


    //命令被完成，发回响应的回调
    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

		// For receipt checks, success saves the server's message for BuyProductSucceed and closes
		// the wait with it, and failure closes the wait with no follow-up. receiptToSend is
		// cleared in both cases.
		if (request is AppleIAPRequest)
        {
            receiptToSend = null;

            if (response.RetCode == RetCode.Success)
            {
                HWPassValue.SetKeyAndValue("Iap_RetUiMsg", response.RetUiMsg);

                if (EndBuyProductWaitFunc != null)
                {
                    EndBuyProductWaitFunc(BuyProductSucceed);
                    EndBuyProductWaitFunc = null;
                }
            }
            else
            {
                if (EndBuyProductWaitFunc != null)
                {
                    EndBuyProductWaitFunc(null);
                    EndBuyProductWaitFunc = null;
                }
            }
        }
        else if(request is BuyProductRequest)
        {
            if (response.RetCode == RetCode.Success)
            {
				// gold_balance is unboxed as long before narrowing, since a direct int cast of a
				// boxed long throws InvalidCastException.
				LoginUser.Instance.Gold = (int)((long)response.JsonDic["gold_balance"]);
                HWNoticeWindowTool.ShowNotice("商城消息", response.RetUiMsg, "确定", null);
            }
        }

		//调整消息
		HWNoticeCenter.SharedInstance.PostNotice("GoldItemSetValues", string.Empty);
    }

	/// <summary>
	/// The live instance behind all static members, set in Awake and cleared in OnDestroy.
	/// </summary>
	static ShangCheng s_Shangcheng;
}
