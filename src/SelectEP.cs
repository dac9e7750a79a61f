using UnityEngine;

public class SelectEP : MonoBehaviour
{
	public ElementProperty mEP;        
	private UIRegister mRegister;
	// Use this for initialization
	void Start ()
	{
		// Searched from the parent upward; OnSafeClick depends on it being found.
		mRegister = NGUITools.FindInParents<UIRegister>(transform.parent.gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// Moves registration to step three with this button's element.
	/// </summary>
	void OnSafeClick()
	{
		mRegister.ForwordStep3(mEP);
	}
}
