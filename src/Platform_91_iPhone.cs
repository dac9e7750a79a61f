/*
 * Declares native functions that are resolved from code linked into the iOS app binary through
 * "__Internal", covering SDK setup, login, payments, sharing and platform screens. Every member is
 * static extern with no managed body, so each call only works in a build where that native code is
 * linked.
 */
using System;
using System.Runtime.InteropServices;

public static class Platform_91_iPhone
{
    [DllImport("__Internal")]
    public static extern void InitSDK(int appId, string appKey);

    [DllImport("__Internal")]
    public static extern void SetDebugMode();

    [DllImport("__Internal")]
    public static extern void ShowPause();

    [DllImport("__Internal")]
    public static extern void Login();

    /// <summary>
    /// Passes the trade number, product id, name, float price and description straight to native
    /// code.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void PayForProduct(String tradeNO, String producrId, String productName, float productPrice, String productDescription);

    [DllImport("__Internal")]
    public static extern void PayForCoin(String tradeNO, int coinnum, String productDescription);

    [DllImport("__Internal")]
    public static extern void ShareImage(String image_path, String text);

    [DllImport("__Internal")]
    public static extern void UpdateClient();

    [DllImport("__Internal")]
    public static extern void EnterPlatform();

    [DllImport("__Internal")]
    public static extern void EnterBBS();

    [DllImport("__Internal")]
    public static extern void EnterUserFeedback();

    [DllImport("__Internal")]
    public static extern void GetUserInfo(String uin);
}
