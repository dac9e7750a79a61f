using UnityEngine;

/// <summary>
/// The beginner guide's pointing arrow (prefab "Prefabs/Shelter/UIArrow Prefab"). UIShelterTools
/// turns and places the arrow and stretches sprite's x scale to the arrow's length.
/// </summary>
public class UIArrow : MonoBehaviour
{
    public UISprite sprite;

    void Awake()
    {
        if (null == sprite)
        {
            sprite = GetComponentInChildren<UISprite>();
        }
    }
}
