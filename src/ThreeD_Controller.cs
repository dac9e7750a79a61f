/*
 * Drives the camera for a 3D corridor background: it keeps the viewport in the upper part of a
 * centred 2:3 area and listens for broadcast messages that choose a themed set of textures, start
 * a forward walk or start a shake. Update runs both motions frame by frame. The walk eases in,
 * cruises and eases out over a fixed duration while bobbing the camera. The shake alternates
 * random offsets with moves back to the start position. The three broadcasts are registered in
 * Awake and removed in OnDestroy under the same names.
 */
using System;
using UnityEngine;

public class ThreeD_Controller : MonoBehaviour
{
	/// <summary>
	/// Last screen size seen; Update compares against it to recompute the viewport only when the
	/// resolution changes.
	/// </summary>
	private int m_WindowWidth;
	private int m_WindowHeight;
	
	private bool isGoesForward;
	private float moveSpeed = 1;
	private float moveDistance;
	
	private float m_TimeContinued;
	private float m_CurrentSpeed;
	/// <summary>
	/// Total walk time in seconds; m_BufferingTime at each end is spent speeding up and slowing
	/// down.
	/// </summary>
	private float m_Durarion = 2;
	private float m_Distance = 2;
	private float m_BufferingTime = 0.4f;
	//启动阶段的加速度
	private float m_A_moveForward = 6.25f;
	/// <summary>
	/// Bob counter: it grows by 0.025 every frame, and once it passes 0.25 the bob direction flips.
	/// </summary>
	private float distance;
	/// <summary>
	/// Per-frame vertical bob step in local space; its sign alternates.
	/// </summary>
	private float deltaS = 0.02f;
	
	private float a;
	/// <summary>
	/// Current shake amplitude. It shrinks by 0.01 each frame and is reset to 0.2 after a shake
	/// ends, so later shakes run a little longer than the first.
	/// </summary>
	private float shakingRadius = 0.18f;
	
	private bool isShaking;
	
	/// <summary>
	/// True while the last random offset is still applied and must be subtracted on the next frame.
	/// </summary>
	private bool isNeedRetreated;
	
	/// <summary>
	/// Offset applied on the previous shake frame, kept so it can be undone exactly.
	/// </summary>
	private Vector3 shakingValue = new Vector3(0, 0, 0);
	
	private GameObject panelBottom;
	private GameObject panelUp;
	private GameObject panelLeft;
	private GameObject panelRight;
	private GameObject panleExit;
	private GameObject shadow;
	private GameObject panelSky;
	private GameObject fog;
	
	private enum FBType
	{
		water,
		wood,
		fire,
		earth,
		light,
		dark,
		sky,
	}
	
	/// <summary>
	/// Assumes a Camera on the same object; rect is in normalised viewport units with y measured
	/// from the bottom.
	/// </summary>
	private void ReSetArea()
	{
		transform.GetComponent<Camera>().rect = Get3DRect();
	}
	
	/// <summary>
	/// 根据当前分辨率，返回3D窗口位置信息
	/// </summary>
	/// <returns>The rect.</returns>
	public Rect Get3DRect()
	{
		// A tall screen is letterboxed vertically and a wide one is pillarboxed; either way, the
		// 3D view takes the top 43% of the centred 2:3 design area.
		if(m_WindowHeight / (float)m_WindowWidth >= 1.5f)
		{
			// Example 640x1136: the design height is 960 and scale = 176/1136 ≈ 0.155, giving a y
			// of about 0.559 and a height of about 0.363.
			float dlHeight = m_WindowWidth * 1.5f;
			float scale = (m_WindowHeight - dlHeight) / m_WindowHeight;
			return new Rect(0, (1 - scale) * 0.57f + 0.5f * scale, 1, (1 - scale) * 0.43f);
		}
		else
		{
			// Example 768x1024: the design width is about 682.7 and scale ≈ 0.111, giving a rect
			// of x 0.056, y 0.57, width 0.889 and height 0.43.
			float dlWidth = m_WindowHeight * 2f / 3;
			float scale = (m_WindowWidth - dlWidth) / m_WindowWidth;
			return new Rect(scale * 0.5f, 0.57f, 1 - scale, 0.43f);
		}
	}

	private void Awake()
	{
		m_WindowWidth = Screen.width;
		m_WindowHeight = Screen.height;
		
		ReSetArea();
		
		// Each handler must be removed in OnDestroy under the same name, or the notice centre
		// would keep calling a destroyed object.
		HWNoticeCenter.SharedInstance.RegisterBroadcast("选择副本背景", ReceiveSelectMessage);
		HWNoticeCenter.SharedInstance.RegisterBroadcast("操作副本背景", ReceiveOperateMesage);
		HWNoticeCenter.SharedInstance.RegisterBroadcast("销毁3d场景", ClearSelf);
	}

	private void OnDestroy()
	{
		Debug.Log("3D background destroy");
		HWNoticeCenter.SharedInstance.LogoutFromBroadcast("选择副本背景", ReceiveSelectMessage);
		HWNoticeCenter.SharedInstance.LogoutFromBroadcast("操作副本背景", ReceiveOperateMesage);
		HWNoticeCenter.SharedInstance.LogoutFromBroadcast("销毁3d场景", ClearSelf);
	}

	/// <summary>
	/// Reached through the 销毁3d场景 broadcast; destroying the object triggers OnDestroy, which
	/// unregisters all three handlers.
	/// </summary>
	private void ClearSelf(object obj)
	{
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update ()
	{
		if(m_WindowWidth != Screen.width || m_WindowHeight != Screen.height)
		{
			m_WindowWidth = Screen.width;
			m_WindowHeight = Screen.height;
			ReSetArea();
		}
		if(isGoesForward)
		{
			// The speed ramps up at 6.25 to 2.5 by 0.4 s, holds there until 1.6 s, then ramps down
			// to 0 at 2 s. That covers roughly 0.5 + 3 + 0.5 = 4 units, depending on frame timing.
			m_TimeContinued += Time.deltaTime;
			if(m_TimeContinued <= m_BufferingTime)
			{
				m_CurrentSpeed = m_A_moveForward * m_TimeContinued;
			}
			if(m_TimeContinued >= m_Durarion - m_BufferingTime)
			{
				m_CurrentSpeed = m_A_moveForward * (m_Durarion - m_TimeContinued);
			}
			
			transform.localPosition += new Vector3(0, 0, m_CurrentSpeed * Time.deltaTime);
			
			// Resetting the timer lets the next forward message start a fresh walk.
			if(m_TimeContinued >= m_Durarion)
			{
				isGoesForward = false;
				m_TimeContinued = 0;
			}
			
			// The bob advances per frame rather than per second, so its speed follows the frame
			// rate. The direction flips after about ten frames of 0.02 each.
			distance += 0.025f;
			gameObject.transform.Translate(new Vector3(0, deltaS, 0));
			if(distance > 0.25f)
			{
				distance = 0;
				deltaS = -deltaS;
			}
		}
		
		if(isShaking)
		{
			// Even frames undo the previous offset and odd frames apply a new one, so the camera
			// returns to its base position between jolts.
			if(isNeedRetreated)
			{
				gameObject.transform.position = gameObject.transform.position - shakingValue;
				isNeedRetreated = false;
			}
			else
			{
				shakingValue = new Vector3(UnityEngine.Random.Range(-shakingRadius, shakingRadius), UnityEngine.Random.Range(-shakingRadius, shakingRadius), UnityEngine.Random.Range(-shakingRadius, shakingRadius));
				
				gameObject.transform.position = gameObject.transform.position + shakingValue;
				isNeedRetreated = true;
			}
			
			// From 0.18 the radius reaches about zero after some 18 frames. Stopping only when no
			// offset is pending guarantees the last jolt has been undone.
			shakingRadius -= 0.01f;if(shakingRadius <= 0.0001f && !isNeedRetreated)
			{
				isShaking = false;
				shakingRadius = 0.2f;
			}
		}
	}
	
	void GoesForwardOneStep()
	{
		isGoesForward = true;
	}
	
	void Shaking()
	{
		isShaking = true;
	}
	
	void SelectFBType(FBType fb)
	{
		// Looks up the panels afresh on every call, so they must be registered before a select
		// message arrives.
		GameObjectRegisterManagerCenter registerCenter = GameObjectRegisterManagerCenter.SharedInstance;
		panelBottom = registerCenter.GetGameObjectWithRegisterName("PanleBottom_3D");
		panelLeft = registerCenter.GetGameObjectWithRegisterName("PanleLeft_3D");
		panelRight = registerCenter.GetGameObjectWithRegisterName("PanleRight_3D");
		panelUp = registerCenter.GetGameObjectWithRegisterName("PanleUp_3D");
		panelSky = registerCenter.GetGameObjectWithRegisterName("PanelSky_3D");
		
		panleExit = registerCenter.GetGameObjectWithRegisterName("PanelExit_3D");
		shadow = registerCenter.GetGameObjectWithRegisterName("3D_Shadow");
		fog = registerCenter.GetGameObjectWithRegisterName("Fog_3D");
		
		// The sprites are taken before the switch, so the exit panel and the shadow must exist for
		// every theme, including sky.
		UISprite exitSprite = panleExit.GetComponent<UISprite>();
		UISprite shadowSprite = shadow.GetComponent<UISprite>();
		switch (fb) 
		{
		case FBType.water:
			panelBottom.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/水路面");
			panelUp.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/水墙面");
			panelLeft.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/水墙面");
			panelRight.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/水墙面");
			
			panleExit.transform.localPosition = new Vector3(0, 380, 2);
			panleExit.transform.localRotation = Quaternion.Euler(0, 0, 0);
			panleExit.transform.localScale = new Vector3(158 * 1, 99 * 1, 1);
			
			// Every theme except sky shares the exit panel's placement and the shadow alpha; only
			// the textures and the exit tint alpha (0.5 to 0.9) differ.
			exitSprite.color = new Color(0, 0, 0, 0.7F);
			shadowSprite.alpha = 0.9f;
			panelSky.SetActiveRecursively(false);
			panelUp.SetActiveRecursively(true);
			panleExit.SetActiveRecursively(true);
			shadow.gameObject.SetActiveRecursively(true);
			break;
			
		case FBType.wood:
			panelBottom.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/木路面");
			panelUp.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/木墙面");
			panelLeft.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/木墙面");
			panelRight.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/木墙面");
			
			panleExit.transform.localPosition = new Vector3(0, 380, 2);
			panleExit.transform.localRotation = Quaternion.Euler(0, 0, 0);
			panleExit.transform.localScale = new Vector3(158 * 1, 99 * 1, 1);
			
			exitSprite.color = new Color(0, 0, 0, 0.7F);
			shadowSprite.alpha = 0.9f;
			panelSky.SetActiveRecursively(false);
			panelUp.SetActiveRecursively(true);
			panleExit.SetActiveRecursively(true);
			shadow.gameObject.SetActiveRecursively(true);
			break;
			
		case FBType.fire:
			panelBottom.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/火路面");
			panelUp.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/火墙顶");
			panelLeft.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/火墙面");
			panelRight.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/火墙面");
			
			panleExit.transform.localPosition = new Vector3(0, 380, 2);
			panleExit.transform.localRotation = Quaternion.Euler(0, 0, 0);
			panleExit.transform.localScale = new Vector3(158 * 1, 99 * 1, 1);
			
			exitSprite.color = new Color(0, 0, 0, 0.6F);
			shadowSprite.alpha = 0.9f;
			panelSky.SetActiveRecursively(false);
			panelUp.SetActiveRecursively(true);
			panleExit.SetActiveRecursively(true);
			shadow.gameObject.SetActiveRecursively(true);
			break;
			
		case FBType.earth:
			panelBottom.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/土路面");
			panelUp.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/土墙顶");
			panelLeft.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/土墙面");
			panelRight.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/土墙面");
			
			panleExit.transform.localPosition = new Vector3(0, 380, 2);
			panleExit.transform.localRotation = Quaternion.Euler(0, 0, 0);
			panleExit.transform.localScale = new Vector3(158 * 1, 99 * 1, 1);
			
			exitSprite.color = new Color(0, 0, 0, 0.5F);
			shadowSprite.alpha = 0.9f;
			panelSky.SetActiveRecursively(false);
			panelUp.SetActiveRecursively(true);
			panleExit.SetActiveRecursively(true);
			shadow.gameObject.SetActiveRecursively(true);
			break;
			
		case FBType.light:
			panelBottom.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/光路面");
			panelUp.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/光墙面");
			panelLeft.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/光墙面");
			panelRight.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/光墙面");
			
			panleExit.transform.localPosition = new Vector3(0, 380, 2);
			panleExit.transform.localRotation = Quaternion.Euler(0, 0, 0);
			panleExit.transform.localScale = new Vector3(158 * 1, 99 * 1, 1);
			
			exitSprite.color = new Color(0, 0, 0, 0.9F);
			shadowSprite.alpha = 0.9f;
			
			panelSky.SetActiveRecursively(false);
			panelUp.SetActiveRecursively(true);
			panleExit.SetActiveRecursively(true);
			shadow.gameObject.SetActiveRecursively(true);
			break;
			
		case FBType.dark:
			panelBottom.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/暗路面");
			panelUp.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/暗墙顶");
			panelLeft.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/暗墙面");
			panelRight.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/暗墙面");
			
			panleExit.transform.localPosition = new Vector3(0, 380, 2);
			panleExit.transform.localRotation = Quaternion.Euler(0, 0, 0);
			panleExit.transform.localScale = new Vector3(158 * 1, 99 * 1, 1);
			
			exitSprite.color = new Color(0, 0, 0, 0.5F);
			shadowSprite.alpha = 0.9f;
			
			panelSky.SetActiveRecursively(false);
			panelUp.SetActiveRecursively(true);
			panleExit.SetActiveRecursively(true);
			shadow.gameObject.SetActiveRecursively(true);
			break;
			
		// Sky leaves the ceiling texture unchanged and hides the ceiling, exit and shadow, showing
		// the sky panel in their place.
		case FBType.sky:
			panelBottom.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/天桥路面");
			panelLeft.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/天桥墙面");
			panelRight.renderer.material.mainTexture = (Texture)Resources.Load("Images/3DBackground/天桥墙面");
			
			panelSky.SetActiveRecursively(true);
			panelUp.SetActiveRecursively(false);
			panleExit.SetActiveRecursively(false);
			exitSprite.gameObject.SetActiveRecursively(false);
			shadow.gameObject.SetActiveRecursively(false);
			break;
		}
	}
	
	
	
	private void Play_Left_Foot_SoundEffect()
	{
		HWTools.PlaySound((AudioClip)Resources.Load("Sounds/foot_left"));
	}
	
	private void Play_Right_Foot_SoundEffect()
	{
		HWTools.PlaySound((AudioClip)Resources.Load("Sounds/foot_right"));
	}
	
	
	/// <summary>
	/// Messages other than the two handled here are ignored.
	/// </summary>
	private void ReceiveOperateMesage(object message)
	{
		if (message.Equals("前进"))
		{
			// Sets the same flag as GoesForwardOneStep and schedules four footstep sounds at 0,
			// 0.5, 1.0 and 1.6 s, all right-foot, spread across the 2-second walk.
			isGoesForward = true;
			Play_Right_Foot_SoundEffect();
			HWAnimationTools.DelayTimeToCall(gameObject, 0.5f, Play_Right_Foot_SoundEffect);
			HWAnimationTools.DelayTimeToCall(gameObject, 1.0f, Play_Right_Foot_SoundEffect);
			HWAnimationTools.DelayTimeToCall(gameObject, 1.6f, Play_Right_Foot_SoundEffect);
		}
		else if (message.Equals("晃动"))
		{
			// Sets the same flag as Shaking(); the shake then lasts until its radius runs out in
			// Update.
			isShaking = true;
		}
	}
	
	/// <summary>
	/// Maps each theme string to an FBType; unmatched strings change nothing.
	/// </summary>
	void ReceiveSelectMessage(object message)
	{
		if (message.Equals("水"))
			SelectFBType(FBType.water);
		else if (message.Equals("木"))
			SelectFBType(FBType.wood);
		else if (message.Equals("火"))
			SelectFBType(FBType.fire);
		else if (message.Equals("土"))
			SelectFBType(FBType.earth);
		else if (message.Equals("光"))
			SelectFBType(FBType.light);
		else if (message.Equals("暗"))
			SelectFBType(FBType.dark);
		else if (message.Equals("天桥"))
			SelectFBType(FBType.sky);
	}
}
