using System.Collections;
using UnityEngine;

public static class HWUtil
{
    /// <summary>
    /// After delay seconds, sends method to target (SendMessage) with the HWParameter of a carrier
    /// object whose userData is userData. The carrier is made for this one call and destroyed after
    /// it; if target is gone by then, nothing is sent.
    /// </summary>
    public static void performMethodAfterDelay(GameObject target, string method, object userData, float delay)
    {
        if (target == null || string.IsNullOrEmpty(method))
        {
            return;
        }
        GameObject carrier = new GameObject("HWParameter_" + method);
        HWParameter parameter = carrier.AddComponent<HWParameter>();
        parameter.userData = userData;
        DelayedCall call = carrier.AddComponent<DelayedCall>();
        call.StartCoroutine(call.Perform(target, method, parameter, delay));
    }

    /// <summary>
    /// Runs the wait of one delayed call on its carrier object.
    /// </summary>
    class DelayedCall : MonoBehaviour
    {
        public IEnumerator Perform(GameObject target, string method, HWParameter parameter, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (target != null)
            {
                target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
            }
            Destroy(gameObject);
        }
    }
}
