/// <summary>
/// UI texts, one row a language, one column a UITextKeys value.
/// </summary>
public static class LanguageManager
{
    public static int currentLanguageNumber = 0;

    public static string[,] uiTextsLang =
    {
        { "WELCOME BACK!", "COLLECT YOUR COINS", "COLLECT", "MINS", "SECS" }
    };
}
