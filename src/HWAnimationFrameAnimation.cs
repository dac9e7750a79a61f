/*
 * Plays a frame animation on this object's UISprite. The frames are the atlas sprites whose names
 * start with a prefix, sorted, and Update steps through them in a loop at a fixed frame rate. A
 * negative duration loops forever; otherwise, once the duration has passed, the component removes
 * itself and calls the callback. Each frame the sprite is made pixel perfect and then its scale is
 * multiplied by the image scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HWAnimationFrameAnimation : MonoBehaviour
{
    private UISprite m_UISprite;
    private List<string> m_SpriteNames = new List<string>();
    private int m_SpriteIndex;

    private float m_ImgScale = 1.0f;         //图片扩大的倍数

    private float m_TimeContinued;
    private float m_Duration;                //播放帧动画的总时间
    private float m_ChangeSpriteTime;        //图片播放的切换时间
    private float m_CurrentChangeSpriteTime; //当前切换图片时间
    private bool m_IsForever;

    private VoidFuncPointer m_RecallMethod;

    public void StartAnimation(string prevfix, float imageScale, int frameSpeed, float duration = -1.0f, VoidFuncPointer method = null)
    {
        m_UISprite = GetComponent<UISprite>();
        m_ImgScale = imageScale;
        GetSpriteNames(prevfix);
        // The default of -1 gives 0 here, so the animation loops forever. A duration of 0 or more
        // ends after that time.
        if (duration + 1.0f <= 0.01f)
        {
            m_IsForever = true;
        }
        m_RecallMethod = method;
        m_Duration = duration;
        // Seconds per frame; for example, 10 gives 0.1 s. A frameSpeed of 0 gives infinity in
        // float division, so the frame never changes.
        m_ChangeSpriteTime = 1.0f / frameSpeed;

    }

    void Update()
    {
        // With no matching sprites nothing happens at all, and a finite duration never ends or
        // calls back.
        if (m_SpriteNames.Count == 0)
        {
            return;
        }

        float deltaTime = Time.deltaTime;
        m_TimeContinued += deltaTime;
        if (!m_IsForever && m_TimeContinued >= m_Duration)
        {
            Destroy(this);
            if (m_RecallMethod != null)
            {
                m_RecallMethod();
            }
            return;
        }

        m_CurrentChangeSpriteTime += deltaTime;
        if(m_CurrentChangeSpriteTime >= m_ChangeSpriteTime)
        {
            // The timer is reset rather than reduced, so at most one frame advances per Update,
            // even after a long frame.
            m_CurrentChangeSpriteTime = 0.0f;
            m_SpriteIndex ++;
            if ( m_SpriteIndex >= m_SpriteNames.Count )
            {
                m_SpriteIndex = 0;
            }
        }

        m_UISprite.spriteName = m_SpriteNames[m_SpriteIndex];
        // The scale is multiplied after MakePixelPerfect, so imgScale applies to the pixel-perfect
        // size of the current frame.
        m_UISprite.MakePixelPerfect();
        m_UISprite.transform.localScale *= m_ImgScale;
        
    }

    /// <summary>
    /// 加载图集的名字
    /// </summary>
    private void GetSpriteNames(string prifix)
    {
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
                // An empty or null prefix takes every sprite in the atlas.
                if (string.IsNullOrEmpty(prifix) || sp.name.StartsWith(prifix))
                {
                    m_SpriteNames.Add(sp.name);
                }
            }
            // Uses the default string order, so numbered names need equal-width numbers: "run10"
            // sorts before "run2".
            m_SpriteNames.Sort();
        }
    }
}
