using UnityEngine;

/// <summary>
/// Simple clickable button that sends out a message when the object this script is attached to is clicked.
/// </summary>

public class UISelectButton : MonoBehaviour
{
	
	public Monster monster;
	public UILabel titleLabel;
	
	public GameObject eventReceiver;
	public string callWhenClick = string.Empty;
	
	/// <summary>
	/// Enable dims to 0.7 and Alpha sets any value; both write the same widget alphas, so whichever
	/// is set last wins.
	/// </summary>
	bool enable = true;
	float alpha = 1f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public bool Enable{
		get{ return enable;}
		set{
			enable = value;
			
			// Passing true includes inactive children, so they match once shown.
			UIWidget[] widget = GetComponentsInChildren<UIWidget>(true);
			for( int i=0,imax=widget.Length; i<imax; i++ )
			{
				UIWidget w = widget[i];
				
				if( enable )
				{
					w.alpha = 1f;
				}
				else
				{
					w.alpha = .7f;
				}
			}
			
			BoxCollider box = GetComponent<BoxCollider>();
			// With the collider off, NGUI gets no hits, so clicks are blocked as well as shown
			// dimmed. Needs a BoxCollider on this object.
			box.enabled = enable;
		}
	}
	
	public float Alpha{
		get{ return alpha;}
		set{
			alpha = value;
			
			UIWidget[] widget = GetComponentsInChildren<UIWidget>(true);
			for( int i=0,imax=widget.Length; i<imax; i++ )
			{
				UIWidget w = widget[i];
				w.alpha = alpha;
			}
		}
	}
	
	void OnSafeClick()
	{
		if( enable && null!= eventReceiver && !string.IsNullOrEmpty(callWhenClick) )
		{
			// Sends the assigned monster, which may be null. Having no method of that name on the
			// receiver is not an error.
			eventReceiver.SendMessage(callWhenClick,monster, SendMessageOptions.DontRequireReceiver);
		}
	}
	
}
