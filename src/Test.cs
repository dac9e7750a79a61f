/*
 * In debug builds, each click posts the "选择副本背景" notice with the next of seven strings, cycling
 * back to the first after the last.
 */
using UnityEngine;

public class Test : MonoBehaviour {
    int index = 0;
    void Awake()
    {
        if(!Config.GlobalConfig.Debug)
        {
            Destroy(gameObject);
        }
    }

    void OnClick()
    {

        string str = null;
        switch (index)
        {
            case 0:
            // Any index outside 0 to 6 gets the same string as case 0.
            default:
                str = "水";
                break;
            case 1:
                str = "木";
                break;
            case 2:
                str = "火";
                break;
            case 3:
                str = "土";
                break;
            case 4:
                str = "光";
                break;
            case 5:
                str = "暗";
                break;
            case 6:
                str = "天桥";
                break;
        }
        ++index;
        // Wrapping at 7 keeps the index within the seven cases, so the clicks repeat the same
        // sequence.
        if (index == 7)
        {
            index = 0;
        }
        HWNoticeCenter.SharedInstance.PostNotice("选择副本背景", str);
    }
}
