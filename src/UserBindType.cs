/// <summary>
/// Account binding kinds, numbered sequentially from None at zero.
/// </summary>
public enum UserBindType
{
    None = 0,
    SinaWeibo = 1,
    TencentWeibo = 2,
    NetDragon = 3,
    UC = 4,
    Three360 = 5,
}
