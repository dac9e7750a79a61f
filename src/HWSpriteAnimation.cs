using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays, once, the frames of its sprite's atlas whose names begin with namePrefix, at
/// framesPerSecond, then sends callbackMethod to callbackGameObject with this component as
/// argument. Changing namePrefix switches to the new frames; Reset plays them again from the first.
/// </summary>
public class HWSpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 12;
    public string mPrefix = "";
    public float imgScale = 1.0f;         //图片扩大的倍数

    public GameObject callbackGameObject;
    public string callbackMethod;

    private UISprite m_UISprite;
    private List<string> m_SpriteNames = new List<string>();
    private int m_SpriteIndex;
    private float m_Delta;
    private bool m_Active = true;
    private bool m_Built;

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    void Start()
    {
        if (!m_Built)
        {
            RebuildSpriteList();
        }
    }

    /// <summary>
    /// Starts again from the first frame.
    /// </summary>
    public void Reset()
    {
        m_Active = true;
        m_SpriteIndex = 0;
        m_Delta = 0f;
        if (!m_Built)
        {
            RebuildSpriteList();
        }
        ShowFrame();
    }

    void Update()
    {
        if (!m_Active)
        {
            return;
        }
        // With no frames to show (or no speed) there is nothing to play: the animation ends at once.
        if (m_SpriteNames.Count == 0 || framesPerSecond <= 0)
        {
            Finish();
            return;
        }

        m_Delta += Time.deltaTime;
        float rate = 1.0f / framesPerSecond;
        while (m_Active && m_Delta >= rate)
        {
            m_Delta -= rate;
            if (m_SpriteIndex + 1 >= m_SpriteNames.Count)
            {
                // The last frame has had its time: it stays shown.
                Finish();
            }
            else
            {
                m_SpriteIndex++;
                ShowFrame();
            }
        }
    }

    void Finish()
    {
        m_Active = false;
        if (callbackGameObject != null && !string.IsNullOrEmpty(callbackMethod))
        {
            callbackGameObject.SendMessage(callbackMethod, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    void ShowFrame()
    {
        if (m_UISprite == null || m_SpriteNames.Count == 0)
        {
            return;
        }
        if (m_SpriteIndex >= m_SpriteNames.Count)
        {
            m_SpriteIndex = m_SpriteNames.Count - 1;
        }
        m_UISprite.spriteName = m_SpriteNames[m_SpriteIndex];
        // Pixel size first, then scaled, as HWAnimationFrameAnimation does.
        m_UISprite.MakePixelPerfect();
        m_UISprite.transform.localScale *= imgScale;
    }

    /// <summary>
    /// 加载图集的名字: the frames whose names begin with mPrefix, in name order.
    /// </summary>
    void RebuildSpriteList()
    {
        m_Built = true;
        if (m_UISprite == null)
        {
            m_UISprite = GetComponent<UISprite>();
        }
        m_SpriteNames.Clear();
        if (m_UISprite != null && m_UISprite.atlas != null)
        {
            List<UIAtlas.Sprite> sprites = m_UISprite.atlas.spriteList;
            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UIAtlas.Sprite sp = sprites[i];
                if (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix))
                {
                    m_SpriteNames.Add(sp.name);
                }
            }
            m_SpriteNames.Sort();
        }
        ShowFrame();
    }
}
