/*
 * Handles the Android back key by casting a ray from this object's own screen point. A hit on this
 * object pops the main menu, while a hit on anything else, or no hit at all, goes to the exit
 * flow. ShowExitGameMsg keeps the callback returned by the exit dialog in m_DoNotExitFuncPointer,
 * so the next back press invokes that callback instead of opening a second dialog.
 */
using UnityEngine;

public class AndriodReturnToBack : MonoBehaviour {
    /// <summary>
    /// Holds the exit dialog's callback while that dialog is open; ShowExitGameMsg and
    /// DoNotExitGame set it back to null.
    /// </summary>
    VoidFuncPointer m_DoNotExitFuncPointer;
	// Update is called once per frame
	void Update () {
        if(Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            HWTools.PlaySound((AudioClip)(Resources.Load("Sounds/click_back")));
            Ray touchPoint = SelriRexCamera.GetUIMainCamera().gameObject.GetComponent<Camera>().ScreenPointToRay(SelriRexCamera.GetScreenPositionUsingPostion(this.transform.position));
            RaycastHit hit;
            // Something in front of this object's collider makes the ray miss this transform, and
            // the exit flow runs instead of a pop.
            if (Physics.Raycast(touchPoint, out hit))
            {
                if (hit.transform == this.transform)
                {
                    //按返回键调用后退
                    GameObject MainMenu_GameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
                    // If the main menu is not registered, the key press has no further effect.
                    if (MainMenu_GameObject != null)
                    {
                        MainMenu_GameObject.GetComponent<MainMenu>().Pop();
                        return;
                    }
                }
                else
                {
                    ShowExitGameMsg();
                }
            }
            else
            {
                ShowExitGameMsg();
            }
            
        }
	}
    void ShowExitGameMsg()
    {
        // A stored callback means the exit dialog is already open; invoking and clearing it
        // handles this press without opening another.
        if (m_DoNotExitFuncPointer != null)
        {
            m_DoNotExitFuncPointer.Invoke();
            m_DoNotExitFuncPointer = null;
            return;
        }
        GameObject MainMenu_GameObject = GameObjectRegisterManagerCenter.SharedInstance.GetGameObjectWithRegisterName("MainMenu_GameObject");
        if (MainMenu_GameObject != null)
        {
            Debug.Log("pop");
            // The exit prompt opens only when the menu stack holds one entry or none; with a
            // deeper stack this press does nothing here.
            if (MainMenu_GameObject.GetComponent<MainMenu>().mStack.Count <= 1)
            {
                m_DoNotExitFuncPointer = HWNoticeWindowTool.ShowExitMessage("退出游戏", "是否退出游戏?", "退出", "继续",ExitGame,DoNotExitGame);
            }
        }        
    }
    void DoNotExitGame()
    {
        m_DoNotExitFuncPointer = null;
    }
    void ExitGame()
    {
        // On the NetDrag channel the exit is passed to a platform call; on every other channel the
        // application quits directly.
        if (GameSystem.ReleasePlatform.Channel == GameSystem.ReleasePlatform.PlatformChannel.NetDrag)
        {
            //网龙SDK手动点击退出按钮时会弹出SDK自带的退出界面
            GameSystem.Android.Call("NdShowExitPage");
        }
        else
        {
            Application.Quit();
        }
    }
}
