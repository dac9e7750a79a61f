// Part of the stand-in for NGUI: the button scripts UIImageButton and UIButtonScale.
using UnityEngine;

/// <summary>A button that swaps its sprite on hover and press; nothing is drawn, so it holds nothing.</summary>
public class UIImageButton : MonoBehaviour
{
}

/// <summary>A button that scales on hover and press; nothing is drawn, so it holds nothing.</summary>
public class UIButtonScale : MonoBehaviour
{
}
