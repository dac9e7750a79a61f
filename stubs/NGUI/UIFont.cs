// Part of the stand-in for NGUI: UIFont, a bitmap font that may be replaced by another (HD/SD switch).
using UnityEngine;

/// <summary>A font; only its replacement is kept, as nothing is drawn.</summary>
public class UIFont : MonoBehaviour
{
    [SerializeField] UIFont mReplacement;

    /// <summary>The font this one hands on to; one that would lead back to itself is refused.</summary>
    public UIFont replacement
    {
        get { return mReplacement; }
        set
        {
            UIFont rep = value;
            for (UIFont f = rep; f != null; f = f.mReplacement)
            {
                if (f == this)
                {
                    rep = null;
                    break;
                }
            }
            mReplacement = rep;
        }
    }
}
