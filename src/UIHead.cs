/*
 * Holds the list of head display modes.
 */
using UnityEngine;

public class UIHead : MonoBehaviour  {
	public enum HeadType{
		RemoveButton,Normal, Composite,Food,FoodInBag,MultipleFoodInBag ,Reincarnation,Sell, Bag
	}
}
