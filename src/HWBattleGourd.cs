/*
 * Holds what a dropped gourd yields (a class id and a rank), whether it is shown, and an optional
 * shadow sprite that RemoveShadow destroys.
 */
using UnityEngine;

public class HWBattleGourd : MonoBehaviour 
{
	private int dropClassId;
	private int dropRank;
	
	private UISprite shadow;
	private bool isShow = true;

	public UISprite Shadow
	{
		get
		{
			return this.shadow;
		}
		set
		{
			this.shadow = value;
		}
	}

	public void RemoveShadow()
	{
		// The null check lets gourds with no shadow skip this. The field still holds the reference
		// after the destroy.
		if (shadow != null)
		{
			GameObject.Destroy(shadow.gameObject);
		}
	}

	public int DropClassId
	{
		get
		{
			return this.dropClassId;
		}
		set
		{
			this.dropClassId = value;
		}
	}
	
	public int DropRank
	{
		get
		{
			return this.dropRank;
		}
		set
		{
			this.dropRank = value;
		}
	}

	public bool IsShow
	{
		get
		{
			return this.isShow;
		}
		set
		{
			this.isShow = value;
		}
	}
}
