/*
 * Shows the user's news in a notice window whose confirm button calls the parent MainMenu's Pop,
 * and on disable destroys its TweenPosition and itself.
 */
using UnityEngine;

public class AfficheScript : MonoBehaviour {
	void OnEnable () {
		MainMenu parentMenu =NGUITools.FindInParents<MainMenu>(gameObject);
        HWNoticeWindowTool.LoadAffiche("公告",LoginUser.Instance.News, "确定", parentMenu.Pop);
	}

    void OnDisable()
    {
        Destroy(gameObject.GetComponent<TweenPosition>());
        Destroy(this);
    }

}
