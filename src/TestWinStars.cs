using UnityEngine;

/// <summary>
/// Starts the fireworks once on load so the effect can be checked on its own.
/// </summary>
public class TestWinStars : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		WinStars.Play();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	private void AddChild(GameObject prefab)
	{
	
	}
}
