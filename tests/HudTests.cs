/*
 * Checks the HUD in a fresh scene per test: each starts with Launch, which gives ui and game.
 * Tests call UIManager methods as buttons would, advance time with Engine.Run and taps with
 * Engine.Tap, and close ads through VoodooSauce. They then assert texts, flags, colours and which
 * panels are shown.
 */
using UnityEngine;
using Xunit;

public class HudTests : SceneTest
{
    [Fact]
    public void MoneyHudShowsShortAndExactAmountsAndTheShopHints()
    {
        Launch();
        // 24 is below the purchase-hint threshold and 30 is not, so the hint switches on between
        // them. The exact amount stays blank for small sums.
        ui.setMoneyHUD(24);
        Assert.Equal("$ 24", TextOf("MoneyText"));
        Assert.Equal(string.Empty, TextOf("ActualMoney"));
        Assert.False(ui.PurchaseTutorialPanel.activeSelf);
        Assert.True(game.inputManager.tutorialAllowed);

        ui.setMoneyHUD(30);
        Assert.True(ui.PurchaseTutorialPanel.activeSelf);
        Assert.False(ui.AutoFlipTutorialPanel.activeSelf);
        Assert.False(game.inputManager.tutorialAllowed);
        // The sword panel is scrolled to an x that depends on the screen size; compare 7085.098 at
        // 1536x2048.
        Assert.Equal(7265.062f, Get<GameObject>("SwordContentPanel").transform.localPosition.x);

        // 1234.5 shows short as "1.23K", with two decimals. The exact figure has a group separator
        // and two decimals.
        ui.setMoneyHUD(1234.5);
        Assert.Equal("$ 1.23K", TextOf("MoneyText"));
        Assert.Equal("1,234.50", TextOf("ActualMoney"));
        Assert.True(ui.AutoFlipTutorialPanel.activeSelf);

        Screen.SetResolution(1536, 2048, true);
        // A second Launch builds a new scene at the new resolution.
        Launch();
        ui.setMoneyHUD(50);
        Assert.Equal(7085.098f, Get<GameObject>("SwordContentPanel").transform.localPosition.x);
    }

    [Fact]
    public void ShopHintsNeedTheSwordTabAndStopOnceBought()
    {
        Launch();
        // On any tab but Sword, no shop hint appears at any amount.
        game.currentTab = ShopTab.Knives;
        ui.setMoneyHUD(60);
        Assert.False(ui.PurchaseTutorialPanel.activeSelf);
        Assert.False(ui.AutoFlipTutorialPanel.activeSelf);

        game.currentTab = ShopTab.Sword;
        // With one sword bought and one auto flip bought, both hints stay off and the tutorial is
        // allowed again.
        PlayerPrefs.SetInt("Sabre" + Constants.IS_PURCHASED, 1);
        PlayerPrefs.SetInt("Katana" + Constants.IS_AUTO_FLIP, 1);
        ui.setMoneyHUD(60);
        Assert.False(ui.PurchaseTutorialPanel.activeSelf);
        Assert.False(ui.AutoFlipTutorialPanel.activeSelf);
        Assert.True(game.inputManager.tutorialAllowed);
    }

    [Fact]
    public void DiamondsHudShowsTheCount()
    {
        Launch();
        ui.setDiamondsHUD(7);
        Assert.Equal("7", TextOf("DiamondsText"));
    }

    [Fact]
    public void IdleTimeShowsTheTutorialAndAUITapClosesItAndTheHints()
    {
        Launch();
        ui.OnTutorialPanelClick();
        Assert.False(ui.TutorialPanel.activeSelf);
        Assert.False(game.tutorialManager.enabled);
        // The idle tutorial opens after between 4.9 and 5.1 seconds.
        Engine.Run(4.9);
        Assert.False(ui.TutorialPanel.activeSelf);
        Engine.Run(0.2);
        Assert.True(ui.TutorialPanel.activeSelf);
        Assert.True(game.tutorialManager.enabled);

        ui.setMoneyHUD(60);
        // A tap off the UI leaves the tutorial open. A UI tap closes it along with both hints, and
        // disables tutorialManager.
        Engine.Tap(false);
        Engine.Run(0);
        Assert.True(ui.TutorialPanel.activeSelf);
        Engine.Tap(true);
        Engine.Run(0);
        Assert.False(ui.TutorialPanel.activeSelf);
        Assert.False(game.tutorialManager.enabled);
        Assert.False(ui.PurchaseTutorialPanel.activeSelf);
        Assert.False(ui.AutoFlipTutorialPanel.activeSelf);

        // After a UI tap, six idle seconds do not reopen the tutorial.
        Engine.Run(6);
        Assert.False(ui.TutorialPanel.activeSelf);
    }

    [Fact]
    public void ADisabledUIManagerIgnoresUITaps()
    {
        Launch();
        // A disabled UIManager gets no Update from Engine.Run, so the tap is never seen.
        ui.enabled = false;
        Engine.Tap(true);
        Engine.Run(0);
        Assert.True(ui.TutorialPanel.activeSelf);
    }

    [Fact]
    public void FiveHitsShowAnInterstitialAndTheCounterClearsASecondLater()
    {
        Launch();
        for (int i = 0; i < 4; i++)
        {
            // Four hits out of five: the text reads "4" and the fill is 4 / 5 = 0.8.
            ui.UpdateInterstitialSlider();
        }
        Assert.Equal("4", ui.FalseCount.text);
        Assert.Equal(0.8f, ui.falseCountImage.fillAmount, 3);
        Assert.Null(VoodooSauce.adShowing);

        // The fifth hit opens an interstitial. A hit during the following wait adds nothing, and
        // about one second after the fifth hit the counter and fill reset to 0.
        ui.UpdateInterstitialSlider();
        Assert.Equal("interstitial", VoodooSauce.adShowing);
        VoodooSauce.CloseAd();
        Engine.Run(0.5);
        ui.UpdateInterstitialSlider();
        Assert.Null(VoodooSauce.adShowing);
        Engine.Run(0.4);
        Assert.Equal("5", ui.FalseCount.text);
        Engine.Run(0.2);
        Assert.Equal("0", ui.FalseCount.text);
        Assert.Equal(0, ui.falseCountImage.fillAmount);
        Assert.Equal(0, ui.sliderValue);
    }

    [Fact]
    public void NoHitCountsWhileADoubleRunsOrWithAdsRemoved()
    {
        Launch();
        // Hits count neither during a double nor with REMOVE_ADS set to 1, and the counter text
        // stays blank.
        game.everyThingDouble = true;
        ui.UpdateInterstitialSlider();
        game.everyThingDouble = false;
        PlayerPrefs.SetInt(Constants.REMOVE_ADS, 1);
        ui.UpdateInterstitialSlider();
        Assert.Equal(0, ui.sliderValue);
        Assert.Equal(string.Empty, ui.FalseCount.text);
    }

    [Fact]
    public void TheRewardedVideoDoubleButtonWaitsForAnAd()
    {
        // The rewarded double button is not enabled the moment an ad becomes ready. It turns on
        // between 0.1 and 0.5 seconds later.
        VoodooSauce.rewardedVideoReady = false;
        Launch();
        Engine.Run(1);
        Assert.False(ui.RV2X.interactable);
        VoodooSauce.rewardedVideoReady = true;
        Engine.Run(0.1);
        Assert.False(ui.RV2X.interactable);
        Engine.Run(0.4);
        Assert.True(ui.RV2X.interactable);
    }

    [Fact]
    public void TheInterstitialDoubleRunsThirtySeconds()
    {
        Launch();
        Engine.Run(0.5);
        // The double starts only when the ad closes. Its timer then reads "29", the double buttons
        // lock, and the hit fill turns ice blue.
        ui.ButtonPress2xInterstital();
        Assert.False(game.everyThingDouble);
        VoodooSauce.CloseAd();
        Assert.True(game.everyThingDouble);
        Assert.Equal("29", ui.timerText.text);
        Assert.False(ui.titleButton60Sec.enabled);
        Assert.False(ui.interstitial2x.interactable);
        Assert.False(ui.RV2X.interactable);
        Assert.Equal(ui.iceBlueColor, ui.falseCountImage.color);
        Engine.Run(10);
        Assert.Equal("19", ui.timerText.text);

        // At 30 seconds the double ends: the timer clears, the buttons come back and the fill
        // returns to the fail red.
        Engine.Run(20);
        Assert.False(game.everyThingDouble);
        Assert.Equal(string.Empty, ui.timerText.text);
        Assert.True(ui.titleButton60Sec.enabled);
        Assert.True(ui.interstitial2x.interactable);
        Assert.True(ui.RV2X.interactable);
        Assert.Equal(ui.failRedColor, ui.falseCountImage.color);
    }

    [Fact]
    public void TheRewardedVideoDoubleRunsTwoMinutes()
    {
        Launch();
        Engine.Run(0.5);
        // The rewarded double lasts 120 seconds. It is still on at 119.5 and off by 120.1.
        ui.ButtonPress2XRV();
        VoodooSauce.CloseAd();
        Assert.Equal("119", ui.timerText10Min.text);
        Assert.False(ui.titleButton10Min.enabled);
        Assert.False(ui.RV2X.interactable);
        Engine.Run(119.5);
        Assert.True(game.everyThingDouble);

        Engine.Run(0.6);
        Assert.False(game.everyThingDouble);
        Assert.Equal(string.Empty, ui.timerText10Min.text);
        Assert.True(ui.titleButton10Min.enabled);
        Assert.True(ui.RV2X.interactable);
        Assert.Equal(ui.failRedColor, ui.falseCountImage.color);
    }
}
