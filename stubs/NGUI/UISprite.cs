// Part of the stand-in for NGUI: UISprite and its kinds UISlicedSprite and UIFilledSprite.
using UnityEngine;

/// <summary>A sprite from an atlas: keeps the atlas and the sprite's name.</summary>
public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}

/// <summary>A sprite drawn nine-sliced; here the same state as any sprite.</summary>
public class UISlicedSprite : UISprite
{
}

/// <summary>A sprite drawn partly filled; here the same state as any sprite.</summary>
public class UIFilledSprite : UISprite
{
}
