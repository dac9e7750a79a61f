/*
 * Slides the bottom bar 155 units down or up over 0.5 s, toggles all its items together, and about
 * once a second copies LoginUser badge counts onto fixed item slots.
 */
using UnityEngine;

public class UIBottomPanel : MonoBehaviour
{
	public LoadItems[] items;
	
	private float elapsedTime = 1.1f;
	
    public void HideBottomPanel ()
	{
  		// Moves are relative to the current position, so Hide and Show must alternate to keep the
  		// bar in place.
  		Vector3 newPos = gameObject.transform.localPosition + new Vector3(0,-155.0f,0);
        HWTransform.transformPosition(gameObject, 0.5f, newPos, UITweener.Style.Once, UITweener.Method.Linear, null, null);
	}
	
	public void ShowBottomPanel ()
	{
  		Vector3 newPos = gameObject.transform.localPosition + new Vector3(0,155.0f,0);
        HWTransform.transformPosition(gameObject, 0.5f, newPos, UITweener.Style.Once, UITweener.Method.Linear, null, null);
	}
	
	public void disableItems(bool disable)
	{
		for(int i=0;i<items.Length;i++)
		{
			items[i].Enable = !disable;		
		}		
	}
	
	void Update ()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > 1.0f) {
            elapsedTime = 0.0f;
            
            LoginUser user = LoginUser.Instance;
            if (null != user) {
				// Slots 1, 2 and 4 take the bag, lottery and message counts, so items needs at
				// least five entries.
				items[1].badge.BadgeNum = user.Bag.NewNum;
				items[2].badge.BadgeNum = user.GetLotteryCount();
				items[4].badge.BadgeNum = user.MessageNum;
            }
        }        
    }
	
}
