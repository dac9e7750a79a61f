/**
 *  此文件为回复体力的响应
 *  
 *  @filename       StaminaRecoverResponse.cs
 *  
 */

using System.Collections;
using System;
public class StaminaRecoverResponse : Response {

    public StaminaRecoverResponse(IDictionary json, StaminaRecoverRequest request)
        : base(json,request) {
            // On any non-success code the constructor stops after the base parse and leaves
            // LoginUser untouched.
            if (this.RetCode != RetCode.Success) {
                return;
            }
        LoginUser loginUser = LoginUser.Instance;
        // Both values must be boxed longs; they overwrite stamina and gold, and the update time is
        // taken from the local clock.
        loginUser.CurrentStamina = (int)(long)json["current_stamina"];
        loginUser.Gold = (int)(long)json["gold_balance"];
        loginUser.StaminaUpdateDateTime =DateTime.Now;
        
    }
};
