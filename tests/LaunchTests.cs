/*
 * These tests launch the scene through Launch, often more than once, and read state from the game
 * and ui objects. Between launches they change the screen size or PlayerPrefs. They check three
 * things: the layout picked from the screen's shape, the first-run grant of starter items, and the
 * offline-earnings flow. In that flow a stored quit time becomes a payout panel that counts up, is
 * capped at one day, and is collected once with an interstitial or twice after a rewarded video.
 * VoodooSauce fields are set to control ad readiness and read to see which ad or cross-promo was
 * shown.
 */
using System;
using UnityEngine;
using Xunit;

public class LaunchTests : SceneTest
{
    [Fact]
    public void ScreenRatioPicksTheLayout()
    {
        // 1536×2048 is a width-to-height ratio of 0.75 and selects the iPad layout, which puts the
        // money text at y 574 and sizes the sword panel background to 1440×415.
        Screen.SetResolution(1536, 2048, true);
        Launch();
        Assert.True(game.isIPAD);
        Assert.False(game.isIphoneX);
        Assert.Equal(574, Get<UnityEngine.UI.Text>("MoneyText").transform.localPosition.y);
        Assert.Equal(new Vector2(1440, 415), ((RectTransform)ui.swordPanelBG.transform).sizeDelta);

        // 1125×2436, about 0.46, selects the iPhone X layout with the money text at y 833.
        Screen.SetResolution(1125, 2436, true);
        Launch();
        Assert.False(game.isIPAD);
        Assert.True(game.isIphoneX);
        Assert.Equal(833, Get<UnityEngine.UI.Text>("MoneyText").transform.localPosition.y);

        // 1080×1920, about 0.56, matches neither flag, so the money text stays at the local
        // origin.
        Screen.SetResolution(1080, 1920, true);
        Launch();
        Assert.False(game.isIPAD);
        Assert.False(game.isIphoneX);
        Assert.Equal(default(Vector3), Get<UnityEngine.UI.Text>("MoneyText").transform.localPosition);
    }

    [Fact]
    public void FirstLaunchShowsTheTutorialAndGrantsTheFirstItems()
    {
        Launch();
        Assert.True(ui.TutorialPanel.activeSelf);
        Assert.True(game.tutorialManager.enabled);
        Assert.False(Get<GameObject>("EarnedMoneyPanel").activeSelf);
        // After the first launch FIRST_RUN is stored as 1, and every starter item is stored as
        // both purchased and equipped, including the ground keyed with the GROUND suffix.
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.FIRST_RUN));
        foreach (string item in new[] { "Katana", "Dagger", "Soda", "Vanilla", "Forest", "Grass" + Constants.GROUND, "Classic" })
        {
            Assert.Equal(1, PlayerPrefs.GetInt(item + Constants.IS_PURCHASED));
            Assert.Equal(1, PlayerPrefs.GetInt(item + Constants.IS_EQUIPPED));
        }
        // The sword list starts at x −340, and the offline-earning buttons carry their first-run
        // captions.
        Assert.Equal(-340, Get<GameObject>("SwordContentPanel").transform.localPosition.x);
        Assert.Equal("COLLECT X2", ui.TitleCollect2XButton.text);
        Assert.Equal("30 SECS", ui.titleButton60Sec2.text);
        Assert.Equal("2 MINS", ui.titleButton10Min2.text);
    }

    /// <summary>
    /// Stores the given string under the QUIT_TIME key with the _Classic suffix and relaunches, so
    /// the next launch measures time away from it; any string can be passed, including one that is
    /// not a date.
    /// </summary>
    void ReturnAfter(string quitTime)
    {
        PlayerPrefs.SetString(Constants.QUIT_TIME + "_Classic", quitTime);
        Launch();
    }

    [Fact]
    public void LaterLaunchPaysTheTimeAwayForEachAutoFlipSwordThatIsOn()
    {
        Launch();
        // Katana is auto-flip at level 3. Sabre is auto-flip but switched off, so it must add
        // nothing. The permanent multiplier is 2.
        PlayerPrefs.SetInt("Katana" + Constants.IS_AUTO_FLIP, 1);
        PlayerPrefs.SetInt("Katana" + Constants.SWORD_LEVEL, 3);
        PlayerPrefs.SetInt("Sabre" + Constants.IS_AUTO_FLIP, 1);
        PlayerPrefs.SetInt("Sabre" + Constants.IS_AUTO_FLIP_ON, 0);
        PlayerPrefs.SetInt(Constants.PERMANENT_MULTIPLIER, 2);
        VoodooSauce.rewardedVideoReady = false;
        ReturnAfter(DateTime.Now.AddHours(-1).ToString());

        // One hour away counts as 720, and the expected total is 720 × (2 + 1 × 2) × 2 = 5760,
        // which the panel later shows as $5.76K.
        Assert.Equal(720 * (2 + 1 * 2) * 2, ui.totalOfflineEarning);
        Assert.True(Get<GameObject>("EarnedMoneyPanel").activeSelf);
        Assert.True(VoodooSauce.crossPromoShown);
        Assert.Equal("WELCOME BACK!", ui.TextView1.text);
        // The panel starts at $0 and counts up. Collect stays disabled until the count ends,
        // within two seconds. Collect 2x also waits until a rewarded video is ready.
        Assert.Equal("$0", TextOf("EarnedMoneyWhileAway"));
        Assert.False(ui.collect.interactable);
        Engine.Run(2);
        Assert.Equal("$5.76K", TextOf("EarnedMoneyWhileAway"));
        Assert.True(ui.collect.interactable);
        Assert.False(ui.collect2x.interactable);
        VoodooSauce.rewardedVideoReady = true;
        Engine.Run(0.5);
        Assert.True(ui.collect2x.interactable);
    }

    [Fact]
    public void TimeAwayIsCappedAtADayAndNothingEarnedShowsAtOnce()
    {
        // With no auto-flip sword the total is 0, and collect is enabled at once with no count-up.
        Launch();
        ReturnAfter(DateTime.Now.AddHours(-1).ToString());
        Assert.Equal(0, ui.totalOfflineEarning);
        Assert.Equal("$0", TextOf("EarnedMoneyWhileAway"));
        Assert.True(ui.collect.interactable);

        PlayerPrefs.SetInt("Katana" + Constants.IS_AUTO_FLIP, 1);
        // Three days away pays the same as one day: 86400 / 5 × 2 = 34560. An unreadable quit time
        // must still give that figure.
        ReturnAfter(DateTime.Now.AddDays(-3).ToString());
        Assert.Equal(86400 / 5 * 2, ui.totalOfflineEarning);
        ReturnAfter("not a time");
        Assert.Equal(86400 / 5 * 2, ui.totalOfflineEarning);
    }

    [Fact]
    public void CollectingPaysOnceWithAnInterstitialOrTwiceAfterARewardedVideo()
    {
        Launch();
        PlayerPrefs.SetInt("Katana" + Constants.IS_AUTO_FLIP, 1);
        ReturnAfter(DateTime.Now.AddHours(-1).ToString());
        // One Katana hour pays 1440 on a plain collect. It shows an interstitial, hides the panel
        // and the cross-promo, and formats the money as $ 1.44K.
        ui.CollectOfflineEarning(false);
        Assert.Equal(1440, game.Money);
        Assert.Equal("interstitial", VoodooSauce.adShowing);
        Assert.False(Get<GameObject>("EarnedMoneyPanel").activeSelf);
        Assert.False(VoodooSauce.crossPromoShown);
        Assert.Equal("$ 1.44K", TextOf("MoneyText"));

        VoodooSauce.CloseAd();
        ReturnAfter(DateTime.Now.AddHours(-1).ToString());
        // The rewarded path pays nothing until the ad closes, then pays double, 2880.
        ui.ButtonPressRewardedVideo();
        Assert.Equal(0, game.Money);
        VoodooSauce.CloseAd();
        Assert.Equal(2880, game.Money);
        Assert.False(Get<GameObject>("EarnedMoneyPanel").activeSelf);
        Assert.False(VoodooSauce.crossPromoShown);
        Assert.Equal("$ 2.88K", TextOf("MoneyText"));

        // With REMOVE_ADS set, a plain collect still pays 1440 but shows no ad.
        PlayerPrefs.SetInt(Constants.REMOVE_ADS, 1);
        ReturnAfter(DateTime.Now.AddHours(-1).ToString());
        ui.CollectOfflineEarning(false);
        Assert.Equal(1440, game.Money);
        Assert.Null(VoodooSauce.adShowing);
    }
}
