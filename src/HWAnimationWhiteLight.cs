/*
 * Puts a WhiteLight sprite from a prefab under the object and brightens it with accelerating alpha
 * over a duration, then destroys the sprite, removes itself and runs the optional callback.
 */
using UnityEngine;

public class HWAnimationWhiteLight : MonoBehaviour {
    private VoidFuncPointer m_RecallMethod;
    private bool m_Start;
    private float m_Alpha;
    private float m_DeltaAlpha;
    private float m_A;
    private float m_Duration;
    private float m_ContinuedTime;
    private GameObject m_WhiteLight;
    private UISprite m_Sprite;

    public void StartAnimation(Vector3 localSize, float duration, VoidFuncPointer method) {
        m_WhiteLight = Instantiate(Resources.Load("Prefabs/BattleResult/WhiteLight") as GameObject) as GameObject;
        m_WhiteLight.transform.parent = transform;
        m_WhiteLight.layer = gameObject.layer;
        // Offset to local z -100 and put on the object's layer so the same camera draws it.
        m_WhiteLight.transform.localPosition = new Vector3(0, 0, -100);
        m_WhiteLight.transform.localScale = localSize;
        m_Sprite = m_WhiteLight.GetComponent<UISprite>();
        m_Duration = duration;
        // Alpha acceleration; stepping the rate and then alpha each frame gives about 0.5 * a * t
        // squared, e.g. about 0.8 when t reaches the duration.
        m_A = 1.6f / (m_Duration * m_Duration);
        m_Alpha = 0;
        m_RecallMethod = method;
        m_ContinuedTime = 0;
        m_Start = true;
    }

    void Update() {
        if (!m_Start) {
            return;
        }
        float deltaTime = Time.deltaTime;
        m_ContinuedTime += deltaTime;
        if (m_ContinuedTime >= m_Duration) {
            Destroy(m_WhiteLight);
            m_WhiteLight = null;
            Destroy(this);
            if (m_RecallMethod != null) {
                m_RecallMethod();
            }
        } else {
            m_DeltaAlpha += m_A * deltaTime;
            m_Alpha += m_DeltaAlpha * deltaTime;
            m_Sprite.alpha = m_Alpha;
        }
    }
}
