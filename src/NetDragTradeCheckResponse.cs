/*
 * Handles one polling reply of a trade check. It reads a status flag; when the status is set it
 * also applies the user's message table and the shop product list, and in every successful reply
 * it reads the delay before the next poll. When the request has no delegate, the response passes
 * itself to the release platform's NetDragTradeCheckFinish.
 */
using System.Collections;
using UnityEngine;

public class NetDragTradeCheckResponse : Response
{
    private bool m_status;//request status
    private float m_request_interval = 10;// request_interval

    public float RequestInterval
    {
        get { return m_request_interval; }
        set { m_request_interval = value; }
    }

    public bool Status
    {
        get { return m_status; }
        set { m_status = value; }
    }

    public NetDragTradeCheckResponse(IDictionary jsonDic, NetDragTradeCheckRequest request)
        : base(jsonDic, request)
    {
        // On a failed return code, Status stays false, RequestInterval stays 10 and the platform
        // callback at the end is skipped.
        if (RetCode != RetCode.Success) return;
        Debug.Log("jsonDic:" + jsonDic["data"]);
        var data = (IDictionary)jsonDic["data"];
        if (data.Contains("status"))
        {
            // Only a value of exactly 1 counts as success. A missing status leaves Status false,
            // which also skips the message and product updates below.
            Status = (int)(long)data["status"] == 1;
            Debug.Log("status:" + Status);
        }
        else
        {
            Debug.LogError("No result message");
        }
        if (Status)
        {
            if (data.Contains("message_table"))
            {
                LoginUser user = LoginUser.Instance;
                user.MessageTable.UpdateWithDictionary((IDictionary)data["message_table"]);
                user.MessageNum = user.MessageTable.NewNum;
            }
            else
            {
                Debug.LogError("No message_table message");
            }
            if (data.Contains("product_info"))
            {
                var info = (IDictionary)data["product_info"];
                if (info.Contains("products"))
                {
                    IList products = (IList)info["products"];

                    // An empty product list keeps the shop's products as they are.
                    if (products != null && products.Count > 0)
                    {
                        Product[] ps = new Product[products.Count];
                        for (int i = 0, max = products.Count; i < max; i++)
                        {
                            IDictionary pDic = (IDictionary)products[i];
                            Product p = new Product(pDic);
                            ps[i] = p;
                        }
                        ShangCheng.Products = ps;
                    }
                }
            }
            else
            {
                Debug.LogError("no product_info");
            }
        }
        if (data.Contains("req_interval"))
        {
            RequestInterval = (int)(long)data["req_interval"];
            Debug.Log("interval:" + RequestInterval);
        }
        else
        {
            Debug.Log("no interval");
            // Each reply is a new object that starts at 10, so a reply without req_interval always
            // yields 20.
            RequestInterval *= 2;
        }
        // The platform callback runs only for requests with no delegate attached.
        if (request.RequestDelegate == null)
        {
            GameSystem.ReleasePlatform.Platform.NetDragTradeCheckFinish(this);
        }
    }
}
