/*
 * Plays a fireworks effect. Play spawns three copies of a prefab under the color ball board, and
 * each copy's WinStars bursts ten times at random positions and in random colours. Each burst
 * sends its twenty WinStar sprites outward in a circle; each star then falls under a constant
 * downward pull, first growing and brightening, then shrinking and fading.
 */
using UnityEngine;

public class WinStar : MonoBehaviour {

	private bool m_Start = false;
	private Vector3 m_CurSpeed;
	private Vector3 m_CurPosition;
	private UISprite m_Sprite;
	/// <summary>
	/// Constant downward acceleration, in local units per second squared.
	/// </summary>
	Vector3 m_G = new Vector3(0,-90,0);
	float m_CurAlpha = 1;
	
	float m_timeContinued = 0;
	
	public void StartGo(Vector3 speed,Color color)
	{
		m_Sprite = GetComponent<UISprite>();
		m_Sprite.color = color;
		this.m_CurSpeed = speed;
		
		m_CurPosition = transform.localPosition;
		
		// Alpha starts at 0 and rises during the first 0.2 seconds.
		m_CurAlpha = 0.0f;
		m_timeContinued = 0;
		m_Start = true;
	}
	
	void Update () 
	{
		if(m_Start)
		{
			float tt = Time.deltaTime;
			
			m_timeContinued += tt;
			
			// Speed is updated before position, so the gravity added in this frame already moves
			// the star in this frame.
			m_CurSpeed += tt * m_G;
			
			m_CurPosition += tt * m_CurSpeed;
			transform.localPosition = m_CurPosition;
			transform.Rotate(Vector3.back * tt * 500);
			
			// During the first 0.2 s, speed grows 32% per frame, scale grows 80 per second and
			// alpha rises by 1/0.15 per second, reaching 1 at about 0.15 s. After that, alpha
			// falls 1.25 per second and speed is damped by 1% per frame.
			if(m_timeContinued<0.2f)
			{
				m_CurSpeed *= 1.32f;
				m_CurAlpha += (tt
					/0.15f);
				transform.localScale += new Vector3(80,80,1)*tt;
				//执行放大大小和近似自由落体
			}
			else
			{
				m_CurAlpha -= (tt/0.8f);
				transform.localScale -= new Vector3(20,20,1)*tt;
				//执行近似自由落体并缩小
				m_CurSpeed *= 0.99f;
			}
			
			m_Sprite.alpha = m_CurAlpha;
		}
	}
}
public class WinStars : MonoBehaviour 
{
	/// <summary>
	/// All twenty slots must be assigned, because StartPlay uses indexes 0 through 19.
	/// </summary>
	public WinStar[] m_WinStar = new WinStar[20];
	private int m_PlayCount = 0;
	public static void Play()
	{
		GameObject WinStartPrefab = (GameObject)Resources.Load("Prefabs/WinStar/WinStarsPrefab");
		Transform HW_Transform = HWColorBallBoard.Shared.transform;
		for(int i=0;i<3;i++)
		{
			GameObject go = (GameObject)Object.Instantiate(WinStartPrefab);
			go.transform.parent = HW_Transform;
			go.transform.localScale = Vector3.one;
		}
		
	}
	void Start () 
	{
		// A random first delay of 0 to 1 second staggers the three copies.
		HWAnimationTools.DelayTimeToCall(this.gameObject,Random.Range(0,1f),StartPlay);
	}
	public void StartPlay()
	{
		// The counter is increased first, so bursts play on counts 1 to 10 and the eleventh call
		// destroys the object.
		if(++m_PlayCount >= 11)
		{
			Destroy(this.gameObject);
			return;
		}
		// The next burst is scheduled 0.9 to 1.1 seconds later, before this one plays.
		HWAnimationTools.DelayTimeToCall(this.gameObject,Random.Range(0.9f,1.1f),StartPlay);
		
		//播放爆炸朝天声音
		int rdm = Random.Range(1,4);
		// Integer Random.Range leaves out its upper bound, so rdm is 1, 2 or 3.
		HWTools.PlaySoundEffectOnce((AudioClip)Resources.Load("Sounds/fireworks_0"+rdm));
		transform.localPosition = new Vector3(Random.Range(-300f,300f),Random.Range(100f,500f),0);
		//设置朝天颜色
		Color color;
		// ran is 1 to 4, since the integer upper bound of 5 is left out.
		int ran = Random.Range(1,5);
		switch(ran)
		{
		default:
			color = new Color(1,1,1,1);
			break;
		case 1:
			color = new Color(0/255.0f,255/255.0f,255/255.0f,1);
			break;
		case 2:
			color = new Color(0.87f,255/255.0f,102/255.0f,1);
			break;
		case 3:
			color = new Color(255/255.0f,102/255.0f,204/255.0f,1);
			break;
		case 4:
			color = new Color(0.5f,0.87f,255/255.0f,1);
			break;
		}
		
		for(int i=0;i<20;i++)
		{
			// Stars sit 18 degrees apart, so the twenty of them cover a full circle.
			float angle = i*18*Mathf.PI/180;
			
			//每个点炸弹方向
			Vector3 dir = new Vector3(Mathf.Cos(angle),Mathf.Sin(angle),0)*Random.Range(12,17f);
			//初始化位置
			m_WinStar[i].transform.localPosition = new Vector3(0,0,0);
			
			float num = Random.Range(18,36f);
			//provide the size
			m_WinStar[i].transform.localScale = new Vector3(num,num,1);
			m_WinStar[i].StartGo(dir,color);
		}
	}
	
}
