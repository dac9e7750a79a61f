/*
 * Creates text-animation prefabs under a parent through static factory methods. It also animates
 * up to four character objects in sequence: StartAnimation runs the first at once and schedules
 * the other three 0.1 s apart. Each character gets the same UpOnceAndScale(30, 0.3) call.
 */
using UnityEngine;

public class TexAnimationTool : MonoBehaviour
{
	public GameObject m_Chao;
	public GameObject m_Cheng;
	public GameObject m_Gong;
	public GameObject m_Tan;

	#region Factory
	public static GameObject AddDaChengGong (GameObject parent)
	{
		return Add (parent, "Prefabs/TexAnimations/DaChengGong");
	}
		
	public static GameObject AddChaoChengGong (GameObject parent)
	{
		return Add (parent, "Prefabs/TexAnimations/ChaoChengGong");
	}
		
	public static GameObject AddChengGong (GameObject parent)
	{
		return Add (parent, "Prefabs/TexAnimations/ChengGong");
	}

	public static GameObject AddDescriptionLabel (GameObject parent)
	{
		return Add (parent, "Prefabs/TexAnimations/ExtraExpDescriptionLabel");
	}

	public static GameObject AddButton (GameObject parent)
	{
		return Add (parent, "Prefabs/TexAnimations/OnceDoneButton");
	}

	/// <summary>
	/// Loads the prefab from Resources by path and parents it. It then resets local scale to one,
	/// because assigning transform.parent keeps the world scale and so changes the local one.
	/// </summary>
	private static GameObject Add(GameObject parent,string prefabPath)
	{
		GameObject prefab = Resources.Load (prefabPath) as GameObject;
		GameObject go = GameObject.Instantiate (prefab) as GameObject;
		Transform trans = go.transform;
		trans.parent = parent.transform;
		trans.localScale = Vector3.one;
		return go;
	}
	#endregion Factory

	public void StartAnimation()
	{
		HWAnimationTools.UpOnceAndScale (m_Chao, 30, 0.3f);
		HWAnimationTools.DelayTimeToCall(this.gameObject,0.1f,Animation_Cheng);
		HWAnimationTools.DelayTimeToCall(this.gameObject,0.2f,Animation_Gong);
		HWAnimationTools.DelayTimeToCall(this.gameObject,0.3f,Animation_Tan);
	}

	void Animation_Cheng()
	{
		HWAnimationTools.UpOnceAndScale (m_Cheng, 30, 0.3f);
	}

	/// <summary>
	/// m_Gong and m_Tan are optional and skipped when null; m_Chao and m_Cheng have no such check.
	/// </summary>
	void Animation_Gong()
	{
		if (m_Gong!=null)
		{
			HWAnimationTools.UpOnceAndScale (m_Gong, 30, 0.3f);
		}
	}

	void Animation_Tan()
	{
		if (m_Tan!=null)
		{
			HWAnimationTools.UpOnceAndScale (m_Tan, 30, 0.3f);
		}
	}

}
