using UnityEngine;

/// <summary>
/// The buy button of a shop item (GoldItem Prefab). ShangCheng sets productIndex, the item's place
/// in ShangCheng.Products, and makes m_Activity blink; "GoldItemSetValues" fills the item's name and
/// price; a tap buys that product.
/// </summary>
public class BuyProductScript : MonoBehaviour
{
    public UISprite m_Activity;
    public UILabel m_NameLabel;
    public UILabel m_PriceLabel;
    public int productIndex;

    void Awake()
    {
        // Awake, not Start: the shop posts the notice in the frame it makes the items.
        HWNoticeCenter.SharedInstance.RegisterBroadcast("GoldItemSetValues", SetValues);
    }

    void OnDestroy()
    {
        HWNoticeCenter.SharedInstance.LogoutFromBroadcast("GoldItemSetValues", SetValues);
    }

    void SetValues(object str)
    {
        Product product = ShangCheng.Products[productIndex];
        m_NameLabel.text = product.ProductName;
        m_PriceLabel.text = product.ProductPrice + ShangCheng.CurrencyUnit;
    }

    void OnSafeClick()
    {
        HWButtton.PlayClickSound();
        ShangCheng.BuyProduct(productIndex);
    }
}
