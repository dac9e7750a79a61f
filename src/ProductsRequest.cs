/*
 * Builds an /iap/products call with only the login fields. ProductsResponse turns the reply into
 * the shop's product list.
 */
using System;

/// <summary>
/// 支付列表查询.
/// </summary>
public class ProductsRequest : Request
{
    public ProductsRequest()
        : base()
    {
        uri = "/iap/products";
    }

    public static ProductsRequest Request(LoginUser loginUser)
    {
        ProductsRequest request = new ProductsRequest();
        request.AddFieldByLoginUser(loginUser);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(ProductsResponse); }
    }
}
