/// <summary>
/// Keys naming UI texts: two titles and three button labels.
/// </summary>
public enum UITextKeys
{
    UITitle_WelcomeBack,
    UITitle_CollectCoin,
    UIButton_Collect,
    UIButton_MINS,
    UIButton_SECS
}
