/*
 * Runs a callback once after a delay. DelayTimeToCall sets the wait and the callback, Update adds
 * up frame time until the wait is reached, then invokes the callback and removes the component.
 * Disabling it also removes it, without calling the callback.
 */
using UnityEngine;

public class HWAniamtionDelayTimeToCall : MonoBehaviour
{
    void OnDisable()
    {
        Destroy(this);
    }

    public HWAniamtionDelayTimeToCall DelayTimeToCall(float recallTime, VoidFuncPointer method)
    {
        m_RecallTime = recallTime;
        m_Method = method;

        return this;
    }

    private VoidFuncPointer m_Method;
    private float m_ContinuedTime;
    private float m_RecallTime = 100000.0f;

    // Update is called once per frame
    void Update()
    {
        m_ContinuedTime += Time.deltaTime;
        if (m_ContinuedTime >= m_RecallTime)
        {
            m_Method.Invoke();

            Destroy(this);
        }
    }
}
