using UnityEngine;

/// <summary>
/// The shop's items, one array a tab. Item names prefix their PlayerPrefs keys, so all are distinct.
/// </summary>
public class ShopManager : MonoBehaviour
{
    public string[] SwordNameArray = { "Katana", "Sabre", "Claymore" };
    public string[] KnivesNameArray = { "Dagger", "Cleaver", "Machete" };
    public string[] BottlesNameArray = { "Soda", "Milk", "Juice" };
    public string[] IceCreamNameArray = { "Vanilla", "Chocolate", "Strawberry" };
    public double[] SwordFlipReward = { 2, 5, 12 };
    public double[] RewardIncrement = { 1, 2, 4 };

    public bool isSwordPurchased(int index)
    {
        return PlayerPrefs.GetInt(SwordNameArray[index] + Constants.IS_PURCHASED) == 1;
    }

    public bool isSwordEquipped(int index)
    {
        return PlayerPrefs.GetInt(SwordNameArray[index] + Constants.IS_EQUIPPED) == 1;
    }

    public bool isSwordAutoFlip(int index)
    {
        return PlayerPrefs.GetInt(SwordNameArray[index] + Constants.IS_AUTO_FLIP) == 1;
    }

    /// <summary>
    /// The auto-flip switch is on unless it was set to 0.
    /// </summary>
    public bool isSwordAutoFlipOn(int index)
    {
        return PlayerPrefs.GetInt(SwordNameArray[index] + Constants.IS_AUTO_FLIP_ON, 1) == 1;
    }
}
