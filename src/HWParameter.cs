using UnityEngine;

/// <summary>
/// Carries the user data of a delayed call (HWUtil.performMethodAfterDelay). The receiver gets a
/// Component of the carrier object and reads userData from its HWParameter.
/// </summary>
public class HWParameter : MonoBehaviour
{
    public object userData;
}
