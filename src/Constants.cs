/// <summary>
/// PlayerPrefs key names; the item ones follow an item's name.
/// </summary>
public static class Constants
{
    /// <summary>
    /// An item key is the name plus a suffix: bought sword "Sabre" is stored as
    /// "Sabre_IsPurchased", with 1 for true.
    /// </summary>
    public const string IS_PURCHASED = "_IsPurchased";
    public const string IS_EQUIPPED = "_IsEquipped";
    public const string IS_USED = "_IsUsed";
    public const string IS_AUTO_FLIP = "_IsAutoFlip";
    public const string IS_AUTO_FLIP_ON = "_IsAutoFlipOn";
    public const string SWORD_LEVEL = "_SwordLevel";
    public const string BACKGROUND = "_Background";
    public const string GROUND = "_Ground";
    /// <summary>
    /// These four are whole keys with no name in front. In the tests, REMOVE_ADS set to 1 stops the
    /// hit counter.
    /// </summary>
    public const string FIRST_RUN = "FirstRun";
    public const string QUIT_TIME = "QuitTime";
    public const string REMOVE_ADS = "RemoveAds";
    public const string PERMANENT_MULTIPLIER = "PermanentMultiplier";
}
