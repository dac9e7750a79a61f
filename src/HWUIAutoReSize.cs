/*
 * Every frame, scales its transform so that a 640x960 layout fills the screen.
 */
using UnityEngine;

public class HWUIAutoReSize : MonoBehaviour {

    public float width = 640;   // 指定自适应尺寸宽度  
    public float height = 960;  // 指定自适应尺寸高度  

    /// <summary>
    /// A 1280x1920 screen gives scale 2 on both axes.
    /// </summary>
    void Update()
    {
        // 设置局部坐标系  
        transform.localScale = new Vector3(Screen.width / width,
                                           Screen.height / height, 1f);
    }
}
