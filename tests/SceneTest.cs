using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs, a reset engine, ads ready and a 1080x1920 screen.
/// </summary>
public abstract class SceneTest
{
    protected UIManager ui;

    protected SceneTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        VoodooSauce.rewardedVideoReady = VoodooSauce.interstitialReady = true;
        VoodooSauce.adShowing = null;
        VoodooSauce.crossPromoShown = false;
        Screen.SetResolution(1080, 1920, true);
    }

    protected GameManager game
    {
        get { return ui.gameManager; }
    }

    /// <summary>
    /// Unloads the scene there is, then loads the example's scene and runs its first frame.
    /// </summary>
    protected void Launch()
    {
        Engine.Reset();
        ui = Program.LoadScene();
        Engine.Run(0);
    }

    protected T Get<T>(string name)
    {
        return Program.Field<T>(ui, name);
    }

    protected string TextOf(string name)
    {
        return Get<Text>(name).text;
    }
}
