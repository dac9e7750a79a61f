using System;
using System.Collections;

/// <summary>
/// 商品: one entry of the "products" list of the /iap/products reply.
/// </summary>
public class Product
{
    private string productId;
    private int pNo;
    private string productName;
    private float productPrice;
    private string callbackUrl;

    /// <summary>
    /// Reads product_id, p_no, product_name and price (a whole or decimal number); callback_url is
    /// optional.
    /// </summary>
    public Product(IDictionary productDic)
    {
        productId = Convert.ToString(productDic["product_id"]);
        pNo = Convert.ToInt32(productDic["p_no"]);
        productName = (string)productDic["product_name"];
        productPrice = Convert.ToSingle(productDic["price"]);
        if (productDic.Contains("callback_url"))
        {
            callbackUrl = (string)productDic["callback_url"];
        }
    }

    public string ProductId
    {
        get { return productId; }
    }

    public int PNo
    {
        get { return pNo; }
    }

    public string ProductName
    {
        get { return productName; }
    }

    public float ProductPrice
    {
        get { return productPrice; }
    }

    /// <summary>
    /// Where the pay service reports an Alipay order of this product.
    /// </summary>
    public string CallbackUrl
    {
        get { return callbackUrl; }
    }
}
