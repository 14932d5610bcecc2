/*
 * These tests launch the scene and drive in-game ui behaviour: the auto-flip visibility toggle,
 * background colour parsing, timed hit popups, panel and button toggles, sword-card level labels,
 * the rolling-wood round, the time-warp payout and the InvokeMethod coroutine helper. Engine.Run
 * advances simulated time in seconds, so each assertion after it checks the state at that moment.
 * Timed events are bracketed by one run just short of the expected moment and one just past it.
 * PlayerPrefs set before Launch decide which swords are spawned.
 */
using UnityEngine;
using Xunit;

public class PlayTests : SceneTest
{
    [Fact]
    public void AutoFlipVisibilityTogglesTheSpawnedSwords()
    {
        PlayerPrefs.SetInt("Katana" + Constants.IS_AUTO_FLIP, 1);
        Launch();
        // With only Katana flagged as auto-flip, exactly one AutoFlipScript exists. Each button
        // press switches its sprite and its first trail renderer together.
        AutoFlipScript sword = Assert.Single(UnityEngine.Object.FindObjectsOfType<AutoFlipScript>());
        ui.ButtonPressVisibleInvisibleSword();
        Assert.False(sword.GetComponent<SpriteRenderer>().enabled);
        Assert.False(sword.GetComponentsInChildren<TrailRenderer>()[0].enabled);
        ui.ButtonPressVisibleInvisibleSword();
        Assert.True(sword.GetComponent<SpriteRenderer>().enabled);
        Assert.True(sword.GetComponentsInChildren<TrailRenderer>()[0].enabled);
    }

    [Fact]
    public void BackgroundColourTakesHexWithOrWithoutHash()
    {
        Launch();
        // Six hex digits parse with or without a leading #. An unparseable string leaves the
        // colour at default(Color), with every component zero.
        ui.changeBackgroundColour("FF0000");
        Assert.Equal(new Color(1, 0, 0, 1), ui.bgColourSpriteRenderer.color);
        ui.changeBackgroundColour("#00FF00");
        Assert.Equal(new Color(0, 1, 0, 1), ui.bgColourSpriteRenderer.color);
        ui.changeBackgroundColour("not a colour");
        Assert.Equal(default(Color), ui.bgColourSpriteRenderer.color);
    }

    [Fact]
    public void HitPopupsShowAndHideOnTime()
    {
        Launch();
        ui.showPooEmoji();
        // The poo emoji is still shown at 1.2 s and is gone by 1.4 s.
        Engine.Run(1.2);
        Assert.True(ui.PooEmoji.activeSelf);
        Engine.Run(0.2);
        Assert.False(ui.PooEmoji.activeSelf);

        // A world x of 1 maps to a local x of 216, checked to three decimals. A world x of ±3
        // lands at ±241, so the popup is held to that range on both sides.
        ui.showImageX10(new Vector3(1, 0, 0));
        Assert.Equal(216, ui.ImageX10.transform.localPosition.x, 3);
        ui.showImageX10(new Vector3(-3, 0, 0));
        Assert.Equal(-241, ui.ImageX10.transform.localPosition.x);
        ui.showImageX10(new Vector3(3, 0, 0));
        Assert.Equal(241, ui.ImageX10.transform.localPosition.x);
        // The ×10 popup stays up through 1.9 s after the last show and is hidden by 2.1 s.
        Engine.Run(1.9);
        Assert.True(ui.ImageX10.activeSelf);
        Engine.Run(0.2);
        Assert.False(ui.ImageX10.activeSelf);
    }

    [Fact]
    public void PanelsAndButtonsOpenAndClose()
    {
        Launch();
        ui.showCheatPanel();
        Assert.True(ui.CheatPanel.activeSelf);
        ui.showSkinsPanel();
        Assert.True(ui.SkinPanel.activeSelf);
        // Opening the skins panel turns off input.
        Assert.False(game.inputManager.allowed);
        ui.hideSkinButton();
        Assert.False(ui.skinButton.gameObject.activeSelf);
        ui.showSkinButton();
        Assert.True(ui.skinButton.gameObject.activeSelf);
        ui.playItemUnlocked();
        Assert.Equal("ItemUnlocked", ui.ItemUnlockedAnimator.lastTrigger);

        // Always-perfect mode hides both money texts, both 2x buttons, the cheat button and
        // settings.
        ui.hideUIOnAlwaysPerfect();
        Assert.False(Get<UnityEngine.UI.Text>("MoneyText").enabled);
        Assert.False(Get<UnityEngine.UI.Text>("ActualMoney").enabled);
        Assert.False(ui.RV2X.gameObject.activeSelf);
        Assert.False(ui.interstitial2x.gameObject.activeSelf);
        Assert.False(ui.cheatButton.gameObject.activeSelf);
        Assert.False(ui.settingsButton.activeSelf);
    }

    [Fact]
    public void SwordCardsShowTheSavedLevelOfBoughtSwords()
    {
        Launch();
        PlayerPrefs.SetInt("Katana" + Constants.SWORD_LEVEL, 4);
        SwordShopScript card = Get<GameObject>("SwordContentPanel").GetComponentsInChildren<SwordShopScript>()[0];
        // initSwordPanel rereads the saved level, so the card at index 0 shows LVL 4. Moving the
        // same card to index 1, a sword not bought, leaves its level text empty.
        ui.initSwordPanel();
        Assert.Equal("LVL 4", card.levelText.text);
        card.swordIndex = 1;
        ui.initSwordPanel();
        Assert.Equal(string.Empty, card.levelText.text);
    }

    [Fact]
    public void RollingWoodRoundSwapsTheHudAndPaysTheStuckSwords()
    {
        PlayerPrefs.SetInt("Katana" + Constants.IS_AUTO_FLIP, 1);
        PlayerPrefs.SetInt("Sabre" + Constants.IS_EQUIPPED, 1);
        Launch();
        Transform rolls = ui.RollingItemManagerTransform.transform;
        // One rolling item has spawned by 3.1 s; during the round no new one is added.
        Engine.Run(3.1);
        Assert.Equal(1, rolls.childCount);

        // Switching the mode on takes effect after about a second. The HUDs swap, the wood
        // colliders turn off, all players and auto-flip swords are removed, and the log is frozen
        // in place.
        ui.SetRollingWoodModeOn();
        Engine.Run(1.1);
        Assert.True(game.rollingWoodMode);
        Assert.True(ui.HUD_RollingWoodMode.activeSelf);
        Assert.False(ui.HUD_Main.activeSelf);
        Assert.All(ui.woodColliders, c => Assert.False(c.enabled));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Player>());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<AutoFlipScript>());
        Assert.True(ui.RollingWoodObject.activeSelf);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, ui.RollingWoodObject.GetComponent<Rigidbody2D>().constraints);
        Assert.Equal("CountFallReset", ui.KnifeStuckCountText.GetComponent<Animator>().lastTrigger);
        Assert.Equal("ScoreReset", ui.MiniGameScoreText.GetComponent<Animator>().lastTrigger);
        Engine.Run(6);
        Assert.Equal(1, rolls.childCount);

        // A stuck amount of 5 shows X5 and a score of $25.
        ui.SetStuckInAmount(5);
        Assert.Equal("X5", ui.KnifeStuckCountText.text);
        Assert.Equal("$25", ui.MiniGameScoreText.text);

        // A Player parented to the log counts as stuck, and ending the round must destroy it.
        GameObject stuck = new GameObject("Stuck");
        stuck.AddComponent<Player>().transform.SetParent(ui.RollingWoodObject.transform);
        game.arcadeKnifeStuckCount = 5;
        game.inputManager.allowed = false;
        ui.SetRollingWoodModeOff();
        Assert.Equal("AnimateCount", ui.KnifeStuckCountText.GetComponent<Animator>().lastTrigger);
        Engine.Run(1.1);
        // Assert.False passes on a destroyed object through UnityEngine.Object's bool conversion.
        Assert.False(stuck);
        // One player and one auto-flip sword respawn, and the colliders and input come back. The
        // 25 is paid with a +25 bonus text that clears two seconds later.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Player>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AutoFlipScript>());
        Assert.All(ui.woodColliders, c => Assert.True(c.enabled));
        Assert.True(ui.HUD_Main.activeSelf);
        Assert.False(ui.HUD_RollingWoodMode.activeSelf);
        Assert.False(ui.RollingWoodObject.activeSelf);
        Assert.True(game.inputManager.allowed);
        Assert.Equal(25, game.Money);
        Assert.Equal("+25", ui.MiniGameBonus.text);
        Engine.Run(2);
        Assert.Equal(string.Empty, ui.MiniGameBonus.text);
        Assert.Equal("$ 25", TextOf("MoneyText"));
        // Rolling items resume after the round, so a second one appears.
        Engine.Run(1.1);
        Assert.Equal(2, rolls.childCount);
    }

    [Fact]
    public void RollingWoodResetTriggersFollowTheLayout()
    {
        // The iPad layout uses its own reset trigger name. The iPhone X layout fires ScoreFallX
        // when the round ends.
        Screen.SetResolution(1536, 2048, true);
        Launch();
        ui.SetRollingWoodModeOn();
        Engine.Run(1.1);
        Assert.Equal("CountFallResetIPAD", ui.KnifeStuckCountText.GetComponent<Animator>().lastTrigger);
        Screen.SetResolution(1125, 2436, true);
        Launch();
        ui.SetRollingWoodModeOff();
        Assert.Equal("ScoreFallX", ui.MiniGameScoreText.GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void TimeWarpCountsUpThenPays()
    {
        Launch();
        // The time-warp amount counts up for under two seconds, with collect disabled until then.
        // Collecting pays the amount and closes the panel.
        ui.ShowTimeWarpPanel(500);
        Assert.True(ui.TimeWarpPanel.activeSelf);
        Assert.False(ui.collectTimeWarpMoney.interactable);
        Engine.Run(1.9);
        Assert.Equal("$500", ui.EarnedTimeWarpMoneyWhileAway.text);
        Assert.True(ui.collectTimeWarpMoney.interactable);
        ui.CollectTimeWarpEarning();
        Assert.Equal(500, game.Money);
        Assert.False(ui.TimeWarpPanel.activeSelf);
        Assert.Equal("$ 500", TextOf("MoneyText"));
    }

    [Fact]
    public void InvokeMethodCallsTheActionTheGivenTimesAnIntervalApart()
    {
        Launch();
        int calls = 0;
        // The first call runs as soon as the coroutine starts, then one more every 0.5 s until the
        // count reaches 3. A count of 0 never calls the action.
        ui.StartCoroutine(ui.InvokeMethod(() => calls++, 0.5f, 3));
        Assert.Equal(1, calls);
        Engine.Run(0.5);
        Assert.Equal(2, calls);
        Engine.Run(2);
        Assert.Equal(3, calls);
        ui.StartCoroutine(ui.InvokeMethod(() => calls++, 0.5f, 0));
        Assert.Equal(3, calls);
    }
}
