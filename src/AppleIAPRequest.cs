/*
 * Builds the /iap/receipt request from the login user's fields, the purchase receipt, a sandbox
 * flag, the product id and p_no; the reply type it names is BuyProductResponse.
 */
using System;

public class AppleIAPRequest : Request
{
    public AppleIAPRequest ()
    {
        uri = "/iap/receipt";
    }
    
	public static AppleIAPRequest Request (LoginUser loginUser, string receipt, bool isSandbox, string productId,int pNo)
	{
	    AppleIAPRequest request = new AppleIAPRequest();
        request.AddFieldByLoginUser(loginUser);
        request.form.Add("receipt", receipt);
        // The sandbox flag is sent as "1" for true and "0" for false.
        request.form.Add("is_sandbox", isSandbox ? "1" : "0");
        request.form.Add("product_id", productId);
        request.Form.Add("p_no", pNo);
        return request;
	}

    public override Type ResponseType {
        get {
            return typeof(BuyProductResponse);
        }
    }
}
