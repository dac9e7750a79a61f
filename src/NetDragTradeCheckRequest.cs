/*
 * Builds an /iap/message call for the current logged-in user with the trade number sent as
 * consume_stream_id. The reply is parsed as NetDragTradeCheckResponse.
 */
using System;

public class NetDragTradeCheckRequest : Request
{
    public NetDragTradeCheckRequest()
        : base()
    {
        uri = "/iap/message";
    }

    public static NetDragTradeCheckRequest Request(string tradeNO)
    {
        NetDragTradeCheckRequest request = new NetDragTradeCheckRequest();
        request.AddFieldByLoginUser(LoginUser.Instance);
        request.Form.Add("consume_stream_id", tradeNO);
        return request;
    }

    public override Type ResponseType
    {
        get { return typeof(NetDragTradeCheckResponse); }
    }
}
