using UnityEngine;

/// <summary>
/// The buy button of a shop item (GoldItem Prefab). ShangCheng sets productIndex, the item's place
/// in ShangCheng.Products, and makes m_Activity blink; a tap buys that product.
/// </summary>
public class BuyProductScript : MonoBehaviour
{
    public UISprite m_Activity;
    public int productIndex;

    void OnSafeClick()
    {
        HWButtton.PlayClickSound();
        ShangCheng.BuyProduct(productIndex);
    }
}
