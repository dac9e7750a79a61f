/*
 * Shows the bag-expansion confirmation when enabled. If the user lacks the gold cost, it offers
 * the shop or going back; otherwise it offers confirm or cancel. Confirming sends a
 * BagExpandRequest. On the reply, success stores the new gold balance and bag size, and either
 * outcome returns through Back.
 */
using UnityEngine;
using System.Collections;
public class UIConfirm : RequestBehaviour
{
    void OnEnable()
    {
        if (mainMenu == null)
        {
            mainMenu = NGUITools.FindInParents<MainMenu>(gameObject);
        }


        string content = null;
        LoginUser user = LoginUser.Instance;

        // The dialog is chosen by comparing the user's gold with ExpandBagGold, the price of one
        // expansion.
        int expandGold = user.ExpandBagGold;
        if (user.Gold < expandGold)
        {

            //弹出提示框，金币不足，前往充值
            content = "     使用[f90202]" + expandGold + "[-][79EA00]仙石[-]使背包扩充[f90202]5[-]个位置，目前背包最大为[f90202]" + LoginUser.Instance.Bag.Size + "[-]。\n\n     [79EA00]仙石[-]不足，无法扩充背包。\n";
            HWNoticeWindowTool.ShowNoticeTwoButton("商城消息", content, "前往商城", "返回", ShowProducts, Back);
        }
        else
        {
            content = "     使用[f90202]" + expandGold + "[-][79EA00]仙石[-]使背包扩充[f90202]5[-]个位置，目前背包最大为[f90202]" + LoginUser.Instance.Bag.Size + "。\n";
            HWNoticeWindowTool.ShowNoticeTwoButton("背包扩充", content, "确定", "取消", StartBagExpand, Back);
        }
    }

    /// <summary>
    /// The component removes itself and its TweenPosition on disable, so it lasts for only one
    /// showing of the dialog.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject.GetComponent<TweenPosition>());
        Destroy(this);
    }

    /// <summary>
    /// Takes the top entry off the menu stack and hides this object before switching to the shop.
    /// </summary>
    public void ShowProducts()
    {
        mainMenu.mStack.RemoveAt(mainMenu.mStack.Count - 1);
        gameObject.SetActiveRecursively(false);
        mainMenu.ShowProducts();
    }

    /// <summary>
    /// If the caller left the "bag_box_full_isFrom" flag, Back returns to one of two screens
    /// depending on it; with no flag it simply pops the menu stack.
    /// </summary>
    void Back()
    {
        if (HWPassValue.HasKey("bag_box_full_isFrom"))
        {
            bool isFrom = HWPassValue.GetBoolWithKey("bag_box_full_isFrom", false);
            if (isFrom)
            {
                MainMenu.Shared.SelectZhanchang();
            }
            else
            {
                MainMenu.Shared.SelectQiuxian();
            }
        }
        else
        {
            MainMenu.Shared.Pop();
        }

    }

    public void StartBagExpand()
    {
        StartCoroutine("StartBagExpandRequest");
    }

    /// <summary>
    /// Registers this component as the receiver, so the reply comes back through RequestDidFinish.
    /// </summary>
    IEnumerator StartBagExpandRequest()
    {
        generalTip = mainMenu.generalTip;
        SelrirexClient hwclient = SelrirexClient.Instance;
        LoginUser user = LoginUser.Instance;
        if (user != null)
        {
            BagExpandRequest bagExpandRequest = BagExpandRequest.Request(user);
            yield return hwclient.SendRequest(bagExpandRequest, this);
        }
    }
    /// <summary>
    /// Only BagExpandResponse is handled here. On success, the server's gold balance and bag size
    /// replace the local values before returning.
    /// </summary>
    public override void RequestDidFinish(SelrirexClient client, Request request, Response response)
    {
        base.RequestDidFinish(client, request, response);

        LoginUser user = LoginUser.Instance;
        if (response is BagExpandResponse)
        {
            if (response.RetCode == RetCode.Success)
            {
                BagExpandResponse bagExpandResponse = (BagExpandResponse)response;
                user.Gold = bagExpandResponse.GoldBalance;
                user.Bag.Size = bagExpandResponse.NewBagSize;


                Debug.Log("BagExpandResponse RetCode = " + response.RetCode);
                if (mainMenu == null)
                {
                    mainMenu = this.GetComponentInParents<MainMenu>();
                }
                // mainMenu is looked up again from the parents in case it is still null, because
                // Back and later navigation go through the menu.
                Back();
            }
            else
            {
                if (mainMenu == null)
                {
                    mainMenu = this.GetComponentInParents<MainMenu>();
                }
                Back();
                Debug.LogError("BagExpandResponse RetCode = " + response.RetCode);
            }

        }
    }
}
