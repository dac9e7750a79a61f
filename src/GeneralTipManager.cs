/*
 * Shows a single shared popup made of a message label, a spinning circle and a background panel,
 * built in code and held in a static slot. Appear and Appear_Message build it only when the slot
 * is empty, and it grows from 0.001 to full scale over 0.3 s. Disappear empties the slot, shrinks
 * the popup, then destroys it through EndAnimation. Update turns the circle while the popup lives.
 */
using UnityEngine;

public class GeneralTipManager : MonoBehaviour {

	static GeneralTipManager static_tip_manager = null;
	
	static GeneralTipManager NewInstance_Message(string message)
	{
		GameObject loading = new GameObject();
		UIPanel p = loading.AddComponent<UIPanel>();
		
		loading.transform.localPosition = new Vector3(0,-200,-501);
		// The near-zero starting scale lets ScaleSpeedDown grow the popup from invisible to
		// Vector3.one.
		loading.transform.localScale = new Vector3(0.001f,0.001f,1);
		
		loading.name = "GeneralTipManager";
		
		GeneralTipManager load = loading.AddComponent<GeneralTipManager>();
		
		// The variable is reused for each child; every child is parented under the root that holds
		// the component.
		loading = new GameObject();
		loading.transform.parent = load.transform;
		loading.transform.localPosition = new Vector3(0, 0, -10);
		loading.transform.localScale = new Vector3(32, 32, 1);
		loading.name = "label";
		UILabel l = loading.AddComponent<UILabel>();
		l.font = Game.Font.FZHKFont;
		l.text = message;
		l.effectStyle = UILabel.Effect.Outline;
		// The outline is drawn with alpha 120/255, so it is partly transparent.
		l.effectColor = new Color(3.0f/255.0f,33.0f/255.0f,122.0f/255.0f,120.0f/255.0f);
		
		load.m_message_label = l;

		
		loading = new GameObject();
		loading.transform.parent = load.transform;
		loading.transform.localPosition = new Vector3(0, 61, -3);
		loading.transform.localScale = new Vector3(60, 60, 1);
		loading.name = "circle";
		UISprite s = loading.AddComponent<UISprite>();
		s.atlas = Game.Atlas.General;
		s.spriteName = "circle";
		s.depth = 1;
		load.m_circle_transform = s.transform;
		
		loading = new GameObject();
		loading.transform.parent = load.transform;
		loading.transform.localPosition = new Vector3(0, 0, -3);
		loading.transform.localScale = new Vector3(300, 210, 1);
		loading.name = "system_panel";
		UISlicedSprite sbg = loading.AddComponent<UISlicedSprite>();
		sbg.atlas = Game.Atlas.General;
		sbg.spriteName = "system_panel";
		
		return load;
	}
	
	
	static GeneralTipManager NewInstance_NetConnect()
	{
		return NewInstance_Message("网络通讯中...");
	}

	public static void Appear_Message(string message)
	{
		if (static_tip_manager == null) {

			static_tip_manager = NewInstance_Message(message);
			HWAnimationTools.ScaleSpeedDown(static_tip_manager.gameObject,Vector3.one,0.3f);

		} else {
			
			// An existing popup only has its text swapped; it is not rebuilt or animated again.
			static_tip_manager.Message = message;
		}
	}

	public static void Appear()
	{
		// If a popup already exists, Appear leaves its current message as it is.
		if (static_tip_manager == null) {
			
			static_tip_manager = NewInstance_NetConnect();
			HWAnimationTools.ScaleSpeedDown(static_tip_manager.gameObject,Vector3.one,0.3f);

		}
	}

	/// <summary>
	/// Shrinks back to 0.001 over 0.3 s, then destroys it. The static reference clears at once, so
	/// an Appear during the shrink builds a fresh popup.
	/// </summary>
	public static void Disappear()
	{

		if (static_tip_manager != null) {
			GeneralTipManager dying = static_tip_manager;
			static_tip_manager = null;
			HWAnimationTools.ScaleSpeedDown(dying.gameObject,new Vector3(0.001f,0.001f,1),0.3f,new VoidFuncPointer(dying.EndAnimation));
		}

	}

	string Message
	{
		get
		{
			if (m_message_label == null) {
				
				return null;
				
			} else {
				
				return m_message_label.text;
				
			}
		}
		
		set
		{
			if (m_message_label != null) {
				
				m_message_label.text = value;
				
			}
		}
	}

	void EndAnimation()
	{
		// Runs as the shrink callback. Disappear has already cleared the slot, so the identity
		// check in OnDestroy leaves any popup built during the shrink in place.
		Destroy (gameObject);
	}

	float m_time = 0;
	
	Transform m_circle_transform;
	
	UILabel m_message_label = null;
	
	/// <summary>
	/// m_time adds up frame times, and at 0.1 s the circle turns -45° and the timer resets to 0,
	/// dropping any overshoot. At 60 fps (about 0.0167 s per frame) that is one step every 6
	/// frames, and 8 steps make a full turn.
	/// </summary>
	void Update()
	{
		if (this.m_circle_transform != null) {
			
			this.m_time += Time.deltaTime;
			
			if (this.m_time >= 0.1f) {
				
				this.m_circle_transform.Rotate(new Vector3(0,0,-45));
				this.m_time = 0;
			}
		}
	}


	void OnDestroy()
	{
		// Empties the slot, if this popup still holds it, so the next Appear builds a fresh popup.
		if (static_tip_manager == this) static_tip_manager = null;
	}

}
