// Part of the stand-in for NGUI: UISlider, a progress bar (value 0..1 scaling its foreground).
using UnityEngine;

/// <summary>
/// Keeps a value from 0 to 1. The foreground's local scale at the start is the bar's full size
/// (unless fullSize is given), and the foreground is scaled along x to the value's share of it.
/// </summary>
public class UISlider : MonoBehaviour
{
    /// <summary>The part that grows with the value.</summary>
    public Transform foreground;

    /// <summary>Size of the foreground at value 1.</summary>
    public Vector2 fullSize = Vector2.zero;

    [SerializeField] float rawValue = 1f;
    bool mInitDone;

    public float sliderValue
    {
        get { return rawValue; }
        set
        {
            Init();
            rawValue = Mathf.Clamp01(value);
            if (foreground != null)
            {
                Vector3 scale = foreground.localScale;
                scale.x = fullSize.x * rawValue;
                foreground.localScale = scale;
            }
        }
    }

    void Awake()
    {
        Init();
    }

    void Init()
    {
        if (mInitDone)
        {
            return;
        }
        mInitDone = true;
        if (fullSize == Vector2.zero && foreground != null)
        {
            fullSize = new Vector2(foreground.localScale.x, foreground.localScale.y);
        }
    }
}
