// Part of the stand-in for NGUI: UIAtlas, a sprite sheet (its sprites, pixel size and replacement atlas).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sprite sheet: the list of its sprites' names, its pixel size, and a replacement atlas that
/// stands in for it (the HD/SD switch). Loaded atlases are placeholders, so the list is empty
/// unless something fills it.
/// </summary>
public class UIAtlas : MonoBehaviour
{
    /// <summary>One sprite of the sheet.</summary>
    [System.Serializable]
    public class Sprite
    {
        public string name = "";
    }

    [SerializeField] List<Sprite> mSprites = new List<Sprite>();
    [SerializeField] float mPixelSize = 1f;
    [SerializeField] UIAtlas mReplacement;

    public List<Sprite> spriteList
    {
        get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
    }

    public float pixelSize
    {
        get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
    }

    /// <summary>The atlas this one hands on to; one that would lead back to itself is refused.</summary>
    public UIAtlas replacement
    {
        get { return mReplacement; }
        set
        {
            UIAtlas rep = value;
            for (UIAtlas a = rep; a != null; a = a.mReplacement)
            {
                if (a == this)
                {
                    rep = null;
                    break;
                }
            }
            mReplacement = rep;
        }
    }
}
