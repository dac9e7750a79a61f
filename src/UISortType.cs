/*
 * Shows the current monster sort order as a label. Enable shows or hides the labels through alpha,
 * and SortType maps each MonsterOrder to its display text.
 */
using UnityEngine;
public class UISortType : MonoBehaviour {
	
	public UILabel label;
	public UILabel sortTypeLable;		
	
	
	public bool enable = false;
	/// <summary>
	/// Hiding uses alpha only, so the labels stay active while invisible.
	/// </summary>
	public bool Enable{
		get{return enable;}
		set{
			enable = value;
			if(enable)
			{
				label.alpha = 1f;
				sortTypeLable.alpha = 1f;
			}
			else
			{
				label.alpha = 0f;
				sortTypeLable.alpha = 0f;
			}
		}
	}
	
	public MonsterOrder sortType;
	public MonsterOrder SortType{
		get{return sortType;}
		set{
			sortType = value;
			// Any order not listed leaves the label empty.
			switch(sortType){
			case MonsterOrder.ElementProperty:
				sortTypeLable.text = "属性";
				break;
			case MonsterOrder.DamagePoint:
				sortTypeLable.text = "攻击力";
				break;
			case MonsterOrder.HealthPoint:
				sortTypeLable.text = "HP";
				break;
			case MonsterOrder.RecoverPoint:
				sortTypeLable.text = "回复力";
				break;
			case MonsterOrder.Favorite:
				sortTypeLable.text = "收藏";
				break;
			case MonsterOrder.PlusCount:
				sortTypeLable.text = "+值";
				break;
			case MonsterOrder.Friend:
				sortTypeLable.text = "好友";
				break;
			case MonsterOrder.Login:
				sortTypeLable.text = "登录";
				break;
			case MonsterOrder.Newer:
				sortTypeLable.text = "最新";
				break;
			default:
				sortTypeLable.text = string.Empty;
				break;
			}
		}
			
	}
	
	
	

	// Use this for initialization
	void Start () {
		// Both labels start hidden until a screen sets Enable to true.
		label.alpha = 0f;
		sortTypeLable.alpha = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
