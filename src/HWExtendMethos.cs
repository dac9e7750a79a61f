/*
 * Extension helpers that walk up a transform hierarchy, and that point a UISprite at head images
 * in the game atlases.
 */
using UnityEngine;

public static class HWExtendMethos {

	//向上查找，取得指定类型的组件
	public static T GetComponentInParents<T>(this GameObject gameobject) where T:Component
	{
		// The search starts at the parent, so a T on the object itself is ignored. It returns the
		// nearest ancestor's T, or null once it passes the root.
		if (gameobject == null) {
			
			return null;
			
		} else {
			
			Transform parent = gameobject.transform;
			
			T rlt = null;
			
			while(true)
			{
				parent = parent.parent;
				
				if (parent == null) {
					
					return null;
					
				}
				
				rlt = parent.GetComponent<T>();
				
				if (rlt!=null) {
					
					return rlt;
				}
			}

		}
	}

	//向上查找，取得指定类型的组件
	public static T GetComponentInParents<T>(this Component gameobject) where T:Component
	{
		// Same upward walk as the GameObject overload, starting from the component's transform.
		if (gameobject == null) {
			
			return null;
			
		} else {
			
			Transform parent = gameobject.transform;
			
			T rlt = null;
			
			while(true)
			{
				parent = parent.parent;
				
				if (parent == null) {
					
					return null;
					
				}
				
				rlt = parent.GetComponent<T>();
				
				if (rlt!=null) {
					
					return rlt;
				}
			}
			
		}
	}

	//头像
	public static void SetHead_MonsterClassId(this UISprite sprite,int classId)
	{
		// Ids below 400 use Headers and all others use Headers3: 399 gives "head_399" in Headers,
		// and 401 gives "head_401" in Headers3.
		if (classId < 400) {

			sprite.atlas = Game.Atlas.Headers;

		} else {

			sprite.atlas = Game.Atlas.Headers3;

		}

		sprite.spriteName = "head_"+classId;
		// Resizes the widget to the new sprite's native pixel size after the swap.
		sprite.MakePixelPerfect();
	}
	//头像
	public static void SetHead_MonsterClass(this UISprite sprite,MonsterClass monsterClass)
	{
		// A null monsterClass throws here.
		SetHead_MonsterClassId(sprite, monsterClass.ClassId);
	}

	//头像
	public static void SetHead_Monster(this UISprite sprite,Monster monster)
	{
		// Throws if the monster or its MonsterClass is null.
		SetHead_MonsterClassId(sprite, monster.MonsterClass.ClassId);
	}

	//头像
	public static void SetHead_Logo(this UISprite sprite)
	{
		// The fixed-name heads always use Headers, whatever the monster class id.
		sprite.atlas = Game.Atlas.Headers;
		sprite.spriteName = "logo";
		sprite.MakePixelPerfect();
	}

	//头像
	public static void SetHead_Unknown(this UISprite sprite)
	{
		sprite.atlas = Game.Atlas.Headers;
		sprite.spriteName = "head_unknow";
		sprite.MakePixelPerfect();
	}

	//头像
	public static void SetHead_Remove(this UISprite sprite)
	{
		sprite.atlas = Game.Atlas.Headers;
		sprite.spriteName = "head_remove";
		sprite.MakePixelPerfect();
	}

	//头像
	public static void SetHeadEmpty(this UISprite sprite)
	{
		sprite.atlas = Game.Atlas.Headers;
		sprite.spriteName = "frame_0";
		sprite.MakePixelPerfect();
	}
}
