/*
 * Keeps the pay channels received from the server in one static list shared by all callers.
 * UpdateWithList replaces that list from parsed JSON, and the lookups, count and name list read it
 * in order. GetCallbackUrl builds the payment callback path from global config and the current
 * login user.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PayChannel
{
    private PayChannelId channelId;
    private string channelName;

    public PayChannel(IDictionary json)
    {
        // The id must arrive boxed as a long; unboxing straight to int would throw, so it is
        // unboxed to long first and then narrowed to the enum.
        this.channelId = (PayChannelId)(int)(long)json["pay_channel_id"];
        this.channelName = (string)json["pay_channel_name"];
    }
    private static IList<PayChannel> channels = new List<PayChannel>();
    public static IList<PayChannel> GetChannels()
    {
        return channels;
    }
    public static void UpdateWithList(IList json)
    {
        // A null list leaves the current channels unchanged; any other list, even an empty one,
        // replaces them.
        if (json == null)
        {
            return;
        }

        channels.Clear();

        for (int i = 0, l = json.Count; i < l; i++)
        {
            IDictionary channelDics = (IDictionary)json[i];
            PayChannel payChannel = new PayChannel(channelDics);
            channels.Add(payChannel);
        }

    }

    public static PayChannel GetPayChannelById(PayChannelId channelId)
    {
        // This is a linear search in list order: with duplicate ids the first entry wins, and null
        // means no match.
        foreach (PayChannel channel in channels)
        {
            if (channelId == channel.channelId)
            {
                return channel;
            }
        }
        return null;
    }
    public static bool IsSupportChannelId(PayChannelId channelId)
    {
        return GetPayChannelById(channelId) != null;
    }

    public PayChannelId ChannelId
    {
        get
        {
            return channelId;
        }
    }

    public string ChannelName
    {
        get
        {
            return channelName;
        }
    }
	/// <summary>
	/// Gets the default support channel count.
	/// </summary>
    public static int GetSupportChannelCount()
    {
        int channelCount = 0;
        // Each listed channel finds itself through the lookup, so the result equals the number of
        // entries.
        foreach (PayChannel channel in channels)
        {
            if (IsSupportChannelId(channel.ChannelId))
            {
                channelCount++;
            }
        }
        return channelCount;
    }

    public static string[] GetSupportChannelNames()
    {
        // The array is sized by the same filter that fills it, so the names come back in list
        // order with no gaps.
        string[] names = new string[GetSupportChannelCount()];

        int index = 0;
        foreach (PayChannel channel in channels)
        {
            if (IsSupportChannelId(channel.ChannelId))
            {
                names[index] = channel.ChannelName;
                index++;
            }
        }
        return names;
    }

    public static string GetCallbackUrl(string tradeNo, string productId, PayChannelId payChannelId)
    {
        Config config = Config.GlobalConfig;
        LoginUser loginUser = LoginUser.Instance;

        string callBackServUrl = config.GameServUrl;

        // The result reads
        // base/iap/callback/app_client_version/{v}/api_version/{a}/user_id/{u}/product_id/{p}/pay_channel_id/{n},
        // where n is the enum's integer value and no part is escaped.
        callBackServUrl += "/iap/callback";
        callBackServUrl += "/app_client_version/" + config.AppClientVersion;
        callBackServUrl += "/api_version/" + config.DefaultApiVersion;
        callBackServUrl += "/user_id/" + loginUser.UserId;
        callBackServUrl += "/product_id/" + productId;
        callBackServUrl += "/pay_channel_id/" + (int)payChannelId;

        Debug.Log("url=" + callBackServUrl);
        return callBackServUrl;
    }





}
