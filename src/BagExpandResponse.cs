/*
 * Reads gold_balance and new_bag_size from a successful bag expansion reply and exposes them
 * read-only; on failure both stay 0. The class does not apply these values to LoginUser itself.
 */
using System;
using System.Collections;

public class BagExpandResponse : Response
{
  	private int goldBalance;
  	private int newBagSize;
  	
    public BagExpandResponse (IDictionary jsonDic, BagExpandRequest request) : base(jsonDic, request)
    {
        if (retCode != RetCode.Success) {
            return;
        }
        goldBalance = (int)(Int64)jsonDic["gold_balance"];
        newBagSize = (int)(Int64)jsonDic["new_bag_size"];
    }
    
    public int NewBagSize {
        get {
            return newBagSize;
        }
    }
    
    public int GoldBalance {
        get {
            return goldBalance;
        }
    }
}
