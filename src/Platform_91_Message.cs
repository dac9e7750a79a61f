/*
 * Receives four string callbacks (login finished, payment finished, leaving the platform and
 * session invalid) and only writes each message to the Unity log, prefixed with the method's name.
 */
using UnityEngine;


public class Platform_91_Message : MonoBehaviour {

    void Platform_91_Login_Finished(string message)
    {
        Debug.Log("Platform_91_Login_Finished, message:"+message);
    }

    void Platform_91_Pay_Finished(string message)
    {
        Debug.Log("Platform_91_Pay_Finished, message:" + message);
    }

    void Platform_91_LeavPlatform(string message)
    {
        Debug.Log("Platform_91_LeavPlatform, message:" + message);
    }

    void Platform_91_Session_Invalid(string message)
    {
        Debug.Log("Platform_91_Session_Invalid, message:" + message);
    }
}
