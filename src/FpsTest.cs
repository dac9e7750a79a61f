/*
 * Shows the frame rate on this object's UILabel in debug builds, refreshed about every half
 * second.
 */
using UnityEngine;

public class FpsTest : MonoBehaviour {
    UILabel fpsLabel;

    float continuedTime = 0;

    void Awake()
    {
        if(!Config.GlobalConfig.Debug)
        {
            Destroy(gameObject);
            return;
        }
        fpsLabel = GetComponent<UILabel> ();
    }

    void Update () {
        continuedTime += Time.deltaTime;
        if (continuedTime > 0.5f) {
            continuedTime = 0;
            // Uses only the last frame's delta, so the value is instantaneous.
            fpsLabel.text = (1 / Time.deltaTime).ToString("f2");
        }
    }
}
