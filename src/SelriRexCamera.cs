/*
 * Sizes an orthographic UI camera so that a 640 by 960 design area fits the screen, and converts
 * between screen pixels and UI units. On screens taller than 2:3 the full width is kept and the
 * extra height shows more UI space; otherwise the full height is kept and the sides fall outside
 * the design area. Awake stores the instance in a static field that every static helper reads, so
 * those helpers need this component to have woken first. It also receives push tokens and notices,
 * asks the native activity to log in again, and saves a PNG of the design area.
 */
using UnityEngine;
using System.IO;

public class SelriRexCamera : MonoBehaviour {
	
	private static SelriRexCamera s_UIMainCamera;
		
	private int m_CameraWidth;
	private int m_CameraHeight;
	private float m_RealWidht;
	private float m_RealHeight;
	
	private Camera m_Camera;
	private readonly float m_NeedWidht = 640.0f; //UI 需要展示的宽
	private readonly float m_NeedHeight = 960.0f ; //UI 需要展示的高
		
	public static SelriRexCamera GetUIMainCamera() { return s_UIMainCamera; }


    private void SetCarema()
    {
        m_CameraWidth = Screen.width;
        m_CameraHeight = Screen.height;

        //机型分两个类型，iPhone类型, ipad类型
        //如果（当前高宽比） > (960/640), iphone类型，否则 ipad类型
        if ((float)m_CameraHeight / (float)m_CameraWidth > 1.5f)
        {
            // A 1080 by 2340 screen gives a real area of 1080 by 1620 and an orthographic size of
            // 2340 / 1080 × 640 / 2 ≈ 693, so 640 units span the width.
            m_RealWidht = m_CameraWidth;
            m_RealHeight = m_CameraWidth * 1.5f;
            float orthographicSizeH = ((float)m_CameraHeight / (float)m_CameraWidth) * m_NeedWidht;
            m_Camera.orthographicSize = orthographicSizeH * 0.5f;
        }
        else
        {
            // The area is the largest 2:3 rectangle that fits: 1536 by 2048 gives 1365.3 by 2048,
            // and size 480 makes 960 units span the height.
            m_RealWidht = (m_CameraHeight * 2.0f) / 3.0f;
            m_RealHeight = m_CameraHeight;
            m_Camera.orthographicSize = m_NeedHeight * 0.5f;
        }
    }
	
	void Update()
	{
        // Recomputes whenever the screen size changes.
        if (m_CameraWidth != Screen.width || m_CameraHeight != Screen.height)
        {
            SetCarema();
        }
	}

    void Awake()
    {
        s_UIMainCamera = this;
        m_Camera = GetComponent<Camera>();
        // A negative near plane keeps UI objects up to 960 units on either side of the camera's z
        // in view.
        m_Camera.near = -960;
        m_Camera.far = 960;
 
        SetCarema();
    }


    public static Vector3 GetUITouchPosition()
    {
        Vector3 mousePostion = Input.mousePosition;
        float mousePositionX = mousePostion.x;
        float mousePositionY = mousePostion.y;
        float mousePositionZ = mousePostion.z;
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        float realWidth = s_UIMainCamera.m_RealWidht;
        float realHeight = s_UIMainCamera.m_RealHeight;

        // Pixels from the screen centre are scaled by 640 or 960 over the real area size: on a
        // 1080-wide screen, a touch at the right edge gives (1080 − 540) × 640 / 1080 = 320.
        float postionX = (mousePositionX - screenWidth * 0.5f) * 640.0f / realWidth;
        float postionY = (mousePositionY - screenHeight * 0.5f) * 960.0f / realHeight;

        return new Vector3(postionX, postionY, mousePositionZ);
    }

    public static Vector3 GetScreenPositionUsingPostion( Vector3 postion )
    {
        // Inverse of GetUITouchPosition.
        float postionX = postion.x * s_UIMainCamera.m_RealWidht / 640.0f + Screen.width * 0.5f;
        float postionY = postion.y * s_UIMainCamera.m_RealHeight / 960.0f + Screen.height * 0.5f;

        return new Vector3(postionX, postionY, postion.z);
    }

    //得到对应UI的拖拽距离
    public static Vector2 GetUIRateDrag( Vector2 drag )
    {
        float dragX = drag.x;
        float dragY = drag.y;
        float realWidth = s_UIMainCamera.m_RealWidht;
        float realHeight = s_UIMainCamera.m_RealHeight;

        // Same scaling without the centre offset, since a drag is a difference.
        return new Vector2(640.0f * dragX / realWidth, 960.0f * dragY / realHeight);
    }

    //得到游戏Window最终的高，最高为 960;
    public static float GetRateHeight()
    {
        // A 1080 by 2340 screen gives 960 × 1620 / 2340 ≈ 665; screens that are 2:3 or wider get
        // 960.
        float tmpHeight = Screen.width * 1.5f;

        if (Screen.height > tmpHeight)
        {
            return 960.0f * tmpHeight / Screen.height;
        }
        else
        {
            return 960.0f;
        }
    }

    private void ReceivePushToken(string token)
    {
        // A null token is ignored; otherwise the token is stored under "Push_Token" before the
        // SendPushToken coroutine is started by name.
        if (token == null) return;

        HWPassValue.SetKeyAndValue("Push_Token", token );
        StartCoroutine("SendPushToken"); 
    }

    private void ReceivePushNotice(string notice)
    {
        HWNoticeWindowTool.ShowNotice("Notice", notice, "OK", null);
    }

    //微博需要重新登录
    public void WeiboNotLogIn(string msg)
    {
        // Confirming the notice runs LogInWeibo.
        HWNoticeWindowTool.ShowNotice("重新登录", "您的微博需要重新登录", "确定", LogInWeibo);

    }

    private void LogInWeibo()
    {
        LoginUser user = LoginUser.Instance;

        // Calls a Java method on the current Android activity chosen by the user's bind type;
        // other bind types do nothing.
        if (user.BindType == UserBindType.SinaWeibo)
        {
            using (AndroidJavaClass thePlyClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject thePlayActivity = thePlyClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    thePlayActivity.Call("sinaweiboLogIn");    
                }
            }
        }

        if (user.BindType == UserBindType.TencentWeibo)
        {
            using (AndroidJavaClass thePlyClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject thePlayActivity = thePlyClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    thePlayActivity.Call("tcWeiboLogIn");
                }
            }
        }
    }

    //Android 截图
    public void AndroidCapImage(string imagePath)
    {
        // The capture covers only the design area, centred by SelriRexCameraScreenPixels, and
        // ReadPixels copies from whatever render target is active when this runs.
        Texture2D tmpCaptureImage = new Texture2D((int)m_RealWidht, (int)m_RealHeight, TextureFormat.RGB24, false);
        tmpCaptureImage.ReadPixels(SelriRexCameraScreenPixels(), 0, 0);
        tmpCaptureImage.Apply();

        byte[] tmpByte = tmpCaptureImage.EncodeToPNG();
        // The texture is destroyed right after encoding, and FileMode.Create overwrites any
        // existing file at imagePath.
        Destroy(tmpCaptureImage);
        FileStream tmpFileStream;
        tmpFileStream = new FileStream(imagePath, FileMode.Create );
        tmpFileStream.Write(tmpByte, 0, tmpByte.Length);
        tmpFileStream.Close();
    }

    private Rect SelriRexCameraScreenPixels()
    {
        // Centres the design area: on 1080 by 2340 the area is 1080 by 1620, so the rect starts at
        // y (2340 − 1620) / 2 = 360. Whenever an offset is zero, each branch gives the same rect
        // as the last one.
        int realWidth = (int)m_RealWidht;
        int realHeight = (int)m_RealHeight;
        if (realWidth == m_CameraWidth)
        {
            if (realHeight == m_CameraHeight)
            {
                return new Rect(0, 0, realWidth, realHeight);
            }
            else
            {
                return new Rect(0, (m_CameraHeight - realHeight) / 2, realWidth, realHeight);
            }
        }
        else
        {
            if (realHeight == m_CameraHeight)
            {
                return new Rect((m_CameraWidth - realWidth) / 2, 0, realWidth, realHeight);
            }
            else
            {
                return new Rect((m_CameraWidth - realWidth) / 2, (m_CameraHeight - realHeight) / 2, realWidth, realHeight);
            }
        }
    }   
}
