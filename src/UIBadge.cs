using UnityEngine;

/// <summary>
/// Red count badge on a menu item. A count above zero shows the background and the number; zero
/// or less hides both (alpha 0), as the menu items hide their other parts.
/// </summary>
public class UIBadge : MonoBehaviour
{
    public UISprite backgroundSprite;
    public UILabel numLabel;

    private int badgeNum;
    private bool shown = true;

    public int BadgeNum
    {
        get
        {
            return badgeNum;
        }
        set
        {
            badgeNum = value;
            if (badgeNum > 0)
            {
                if (null != numLabel)
                {
                    numLabel.text = badgeNum.ToString();
                }
                // Alpha is set only when the badge comes back, so a dimmed item stays dimmed.
                if (!shown)
                {
                    SetAlpha(1f);
                    shown = true;
                }
            }
            else
            {
                if (null != numLabel)
                {
                    numLabel.text = string.Empty;
                }
                SetAlpha(0f);
                shown = false;
            }
        }
    }

    void SetAlpha(float alpha)
    {
        if (null != backgroundSprite)
        {
            backgroundSprite.alpha = alpha;
        }
        if (null != numLabel)
        {
            numLabel.alpha = alpha;
        }
    }
}
