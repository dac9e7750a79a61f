using UnityEngine;

/// <summary>
/// The buy button of a shop item (GoldItem Prefab). ShangCheng sets productIndex, the item's place
/// in ShangCheng.Products, and makes m_Activity blink; a tap buys that product.
/// </summary>
public class BuyProductScript : MonoBehaviour
{
    public UISprite m_Activity;
    public int productIndex;

    private int m_BuyFrame = -1;

    void OnClick()
    {
        Buy();
    }

    void OnSafeClick()
    {
        Buy();
    }

    /// <summary>
    /// A tap that arrives as both OnClick and OnSafeClick buys once.
    /// </summary>
    private void Buy()
    {
        if (m_BuyFrame == Time.frameCount)
        {
            return;
        }
        m_BuyFrame = Time.frameCount;
        if (ShangCheng.Products == null || productIndex < 0 || productIndex >= ShangCheng.Products.Length)
        {
            return;
        }
        HWButtton.PlayClickSound();
        ShangCheng.BuyProduct(productIndex);
    }
}
