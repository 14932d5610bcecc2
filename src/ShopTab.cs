/// <summary>
/// The shop's tabs. The sword shop hints appear only while the Sword tab is current.
/// </summary>
public enum ShopTab
{
    Sword,
    Knives,
    Bottles,
    IceCream
}
