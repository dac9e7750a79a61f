/*
 * Parses the product list reply into Product objects and publishes them to the static ShangCheng
 * state, together with the optional pay channels, discount text and currency unit. It then starts
 * a platform-specific follow-up step: GetPrice on iPhone, Doahead elsewhere.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 支付列表查询 服务器返回.
/// </summary>
public class ProductsResponse : Response
{
    private Product[] products;

    public ProductsResponse(IDictionary jsonDic, ProductsRequest request) : base(jsonDic, request)
    {
        if (RetCode != RetCode.Success)
        {
            return;
        }

        if (jsonDic.Contains("pay_channels"))
        {
            PayChannel.UpdateWithList((IList)jsonDic["pay_channels"]);
        }

        IList pList = (IList)jsonDic["products"];

        // An absent or empty products list returns here, after pay channels are updated but before
        // ShangCheng is touched. The previous products, discount text and currency unit therefore
        // remain, and neither GetPrice nor Doahead runs.
        if (pList == null || pList.Count == 0)
        {
            return;
        }

        products = new Product[pList.Count];
        for (int i = 0, max = pList.Count; i < max; i++)
        {
            IDictionary pDic = (IDictionary)pList[i];
            Product p = new Product(pDic);
            products[i] = p;
        }

        ShangCheng.Products = products;
        if (jsonDic.Contains("discount_text"))
        {
            ShangCheng.DiscountText = (string) jsonDic["discount_text"];
        }
        if (jsonDic.Contains("currency_unit"))
        {
            ShangCheng.CurrencyUnit = (string)jsonDic["currency_unit"];
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ShangCheng.GetPrice();
        }
        else
        {
            ShangCheng.Doahead();
        }
    }
}
