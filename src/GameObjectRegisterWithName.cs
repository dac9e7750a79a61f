using UnityEngine;

public class GameObjectRegisterWithName : MonoBehaviour {

	//结点名字的标示
	public string GameObjectName;
	
	/// <summary>
	/// The name set in the inspector is registered as soon as the object wakes.
	/// </summary>
	void Awake()
	{
		if (GameObjectName != null) 
		{
			GameObjectRegisterManagerCenter.SharedInstance.Register(GameObjectName,gameObject);
		}
	}

	/// <summary>
	/// The old name is released before the new one is taken, so renaming to the same name passes
	/// the duplicate check. A name held by another object is left to it.
	/// </summary>
	public void SetName(string name)
	{
		if (GameObjectName != null && GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName(GameObjectName) == gameObject) 
		{
			GameObjectRegisterManagerCenter.SharedInstance.Logout(GameObjectName);
		}
		
		GameObjectName = name;
		
		if (GameObjectName != null) 
		{
			GameObjectRegisterManagerCenter.SharedInstance.Register(GameObjectName,gameObject);
		}
	}

	/// <summary>
	/// Frees the name so a later object can register under it.
	/// </summary>
	void OnDestroy()
	{
		if (GameObjectName != null && GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName(GameObjectName) == gameObject) {

			GameObjectRegisterManagerCenter.SharedInstance.Logout(GameObjectName);
		}
	}
}
