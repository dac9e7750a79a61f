/*
 * Drives a menu button that cycles the root menu between Normal, Activity and Advance stages,
 * skipping categories that have no stage catalogs. A click disables the collider, SetStageType
 * writes the chosen type to rootMenu.ActivityType, and the button slides out to x 525. When that
 * move ends, ActAnimation restyles the button for the next category from the same ActivityType,
 * slides it back to x 320 and re-enables clicking. The click reads the stateType field, which only
 * the StageType property sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HWMenuActivityAnchor : MonoBehaviour 
{
	public UISprite background;
	public UISprite newSprite;
	
	private bool haveNew = false;
	public bool HaveNew
	{
		get { return haveNew; }
		// Showing sets full alpha and then enables the sprite's TweenColor; hiding stops the tween
		// before zeroing alpha. Both branches need newSprite assigned.
		set
		{
			haveNew = value;
			if (haveNew)
			{
				newSprite.alpha = 1;
				
				TweenColor twc = newSprite.GetComponent<TweenColor>();
				if (null != twc)	twc.enabled = true;
			}
			else
			{
				TweenColor twc = newSprite.GetComponent<TweenColor>();
				if (null != twc)	twc.enabled = false;
				newSprite.alpha = 0;
			}
		}
	}
	
	private StageType stateType = StageType.Normal;
	public StageType StageType {
		get { return stateType; }
		set { stateType = value; }
	}
	
	void ActAnimation()
	{
		LoginUser user = LoginUser.Instance;
		IList<StageCatalog> catalogList = null;
		
		int newNum = -1;
		// Labels the button with the category the next click would reach. Example: ActivityType is
		// Activity, there are no Advance catalogs and Normal catalogs exist, so the sprite becomes
		// "normal" and HaveNew follows the Normal new count.
		switch(MainMenu.Shared.rootMenu.ActivityType)
		{
			case StageType.Normal:
			{
				 catalogList = user.StageTable.GetStageCatalogs(StageType.Activity);
				
				if (catalogList.Count > 0)
				{
					background.spriteName = "activity";
					
					newNum = user.StageTable.GetStageCatalogsNewNum(StageType.Activity);
					HaveNew = newNum > 0;
				}
				else
				{
					// With no Activity catalogs the background keeps its previous sprite and only
					// the new marker is cleared.
					HaveNew = false;
				}
			}
			break;
			
			case StageType.Activity:
			{
				 catalogList = user.StageTable.GetStageCatalogs(StageType.Advance);
				
				if (catalogList.Count > 0)
				{
					background.spriteName = "advance";
					
					newNum = user.StageTable.GetStageCatalogsNewNum(StageType.Advance);
					HaveNew = newNum > 0;
				}
				else
				{
					HaveNew = false;
					
					catalogList = user.StageTable.GetStageCatalogs(StageType.Normal);
				
					if (catalogList.Count > 0)
					{
						background.spriteName = "normal";
						
						newNum = user.StageTable.GetStageCatalogsNewNum(StageType.Normal);
						HaveNew = newNum > 0;
					}
					else
					{
						HaveNew = false;
					}
				}
			}
			break;
			
			case StageType.Advance:
			{
				// Advance always shows "normal" without checking whether Normal catalogs exist.
				background.spriteName = "normal";
						
				newNum = user.StageTable.GetStageCatalogsNewNum(StageType.Normal);
				HaveNew = newNum > 0;
			}
			break;
		}
				
		
		
		Vector3 target = new Vector3(320, 325, 0);
		HWAnimationTools.MoveSpeedDown(gameObject, target, 0.3f, null);
		CanClick (true);
	}
	
	// Use this for initialization
	void Start () 
	{	
	}
	
	void SetStageType(StageType type)
	{
		MainMenu.Shared.rootMenu.ActivityType = type;
		
		Vector3 target = new Vector3(525, 325, 0);
		HWAnimationTools.MoveSpeedUp(gameObject, target, 0.2f, ActAnimation);
	}
	
	/// <summary>
	/// If no category has catalogs, SetStageType is never called and the button is made clickable again.
	/// </summary>
	void OnSafeClick()
	{
		// Blocks repeat clicks until ActAnimation or a no-catalog branch re-enables the collider.
		CanClick(false);
		LoginUser user = LoginUser.Instance;
		MainMenu mainMenu = MainMenu.Shared;
		
		mainMenu.rootMenu.ActivityRecordHeight();
		
		IList<StageCatalog> catalogList = null;
		switch(stateType)
		{
			case StageType.Normal:
			{
				catalogList = user.StageTable.GetStageCatalogs(StageType.Activity);
				if (catalogList.Count > 0) 
				{
					SetStageType(StageType.Activity);
					mainMenu.SelectZhanchang();
				}
				else CanClick(true);
			}
				break;
			case StageType.Activity:
			{
				catalogList = user.StageTable.GetStageCatalogs(StageType.Advance);
				if (catalogList.Count > 0) 
				{
					SetStageType(StageType.Advance);
					mainMenu.SelectZhanchang();
					
					// Returning here keeps the Normal fallback from running after Advance was
					// chosen.
					return;
				}
				
				catalogList = user.StageTable.GetStageCatalogs(StageType.Normal);
				if (catalogList.Count > 0) 
				{
					SetStageType(StageType.Normal);
					mainMenu.SelectZhanchang();
				}
				else CanClick(true);
			}
				break;
			case StageType.Advance:
			{
				catalogList = user.StageTable.GetStageCatalogs(StageType.Normal);
				if (catalogList.Count > 0) 
				{
					SetStageType(StageType.Normal);
					mainMenu.SelectZhanchang();
				}
				else CanClick(true);
			}
				break;
		}
	}
	
	void CanClick(bool can)
	{
		// Expects a BoxCollider on this object.
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.enabled = can;
	}
}
