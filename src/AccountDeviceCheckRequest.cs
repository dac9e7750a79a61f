/*
 * Builds the device check request for /checker/checkdevice, sending Unity's device unique
 * identifier and naming AccountDeviceCheckResponse as the reply type.
 */
using System;

public class AccountDeviceCheckRequest:Request
{
	public AccountDeviceCheckRequest ()
	{
        uri = "/checker/checkdevice";
		this.Form.Add("device_id", UnityEngine.SystemInfo.deviceUniqueIdentifier);
	}
	
    public override Type ResponseType {
        get {
            return typeof(AccountDeviceCheckResponse);
        }
    }
}
