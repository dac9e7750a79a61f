/*
 * Keeps one process-wide map from string names to GameObjects so any code can fetch a registered
 * object by name instead of searching the scene. All callers go through the static SharedInstance,
 * so they share the same map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectRegisterManagerCenter {

	//所有通过标记名注册的游戏结点
	IDictionary<string,GameObject> allRegisterGameObjectName = new Dictionary<string,GameObject> ();
	
	public GameObjectRegisterManagerCenter()
	{
	}

	/// <summary>
	/// This is a public static field, so reassigning it changes what SharedInstance returns for
	/// every caller.
	/// </summary>
	public static GameObjectRegisterManagerCenter gameObjectManagerCenter = new GameObjectRegisterManagerCenter();
	//副本管理器
	public static GameObjectRegisterManagerCenter SharedInstance
	{
		get
		{
			return gameObjectManagerCenter;
		}
	}

	//以一个字串名字把一个游戏结点注册到中心，这样可以通过letter标记快速把游戏结点的引用保存到任何地方
	public void Register(string objectName,GameObject obj)
	{
		// The first object registered under a name keeps it: a duplicate is logged and dropped. A
		// null name throws from the dictionary.
		if (allRegisterGameObjectName.ContainsKey (objectName)) {
			Debug.Log(">>>!!GameObjectRegisterManagerCenter Has The Same Name GameObject:"+objectName+"Can not Register");
			return;
		}

		allRegisterGameObjectName.Add (objectName, obj);
	}

	//清除什么样名字的游戏结点
	public void Logout(string objectName)
	{
		// Logging out an unknown name only logs; nothing throws.
		if (!allRegisterGameObjectName.ContainsKey (objectName)) {
			Debug.Log(">>>!!GameObjectRegisterManagerCenter Not Has The GameObject:"+objectName+"To Logout");
			return;
		}

		if (!allRegisterGameObjectName.Remove (objectName)) {
			Debug.Log(">>>!!GameObjectRegisterManagerCenter Logout GameObject:"+objectName+"Failed");
		}
	}

	//通过结点字符标识来获得游戏结点,这样可以跨 GAMEOBJECT 组件取得相关游戏结点的引用，避免复杂的查找
	public GameObject GetGameObjectWithRegisterName(string objectName)
	{
		// An unknown name yields null after a log line, so callers must null-check the result.
		if (!allRegisterGameObjectName.ContainsKey (objectName)) {
			Debug.Log(">>>!!GameObjectRegisterManagerCenter Not Has GameObject:"+objectName);
			return null;
		}

		return allRegisterGameObjectName [objectName];
	}
}
