// Part of the stand-in for NGUI: UIRoot, the top of the interface (how it is scaled to the screen).
using UnityEngine;

/// <summary>Keeps its sizing settings: automatic, or fitted to manualHeight pixels.</summary>
public class UIRoot : MonoBehaviour
{
    public bool automatic = true;
    public int manualHeight = 720;
}
