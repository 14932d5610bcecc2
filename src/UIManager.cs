/*
 * Runs the main screen's UI. At Start it picks one of two fixed layouts from the screen's aspect
 * ratio and writes default owned items into PlayerPrefs. It then either pays out offline earnings
 * through an animated welcome-back counter or opens the first-run tutorial. Afterwards it keeps
 * the money HUD current, shows the purchase and auto-flip tutorials when money crosses set
 * amounts, and counts hits toward an interstitial. Timed double periods set
 * gameManager.everyThingDouble, and countdown coroutines here clear it. A rolling-wood mini-game
 * is entered and left through a pair of coroutines that swap HUDs, toggle wood colliders, remove
 * and respawn swords, and credit a reward worked out from the stuck count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ScratchCardAsset;
using System;

/// <summary>
/// gameManager is not declared in this class and comes through MonoBehaviourHelper; nearly every
/// method reads or writes its flags, so it must be reachable before Start runs.
/// </summary>
public class UIManager : MonoBehaviourHelper
{
    public GameObject HUD_Main;
    public GameObject HUD_RollingWoodMode;

    [SerializeField]
    Text MoneyText;
    [SerializeField]
    Text ActualMoney;
    [SerializeField]
    Text DiamondsText;
    public Text MiniGameBonus;
    [SerializeField]
    GameObject EarnedMoneyPanel;
    public GameObject CheatPanel;
    [SerializeField]
    GameObject SwordContentPanel;
    public Text RewardedAmountText;
    public GameObject RewardAmountPrefab;
    public GameObject HUDPanel;

    /// <summary>
    /// Hold the amounts shown on the welcome-back and time-warp panels, so the collect methods can
    /// pay out later exactly what was counted up.
    /// </summary>
    public double totalOfflineEarning, totalTimeWarpEarning;

    public Text PerfectText;

    public GameObject TutorialPanel;
    public GameObject PurchaseTutorialPanel;
    public GameObject AutoFlipTutorialPanel;

    [Header("Level Objects")]
    public GameObject Background;
    public GameObject WoodBG;
    public GameObject WoodInFront;
    public GameObject WoodInFrontAutoFlip;
    public GameObject WoodCollider;
    public GameObject RollingItemWoodCollider, RollingItemManagerTransform;

    [Header("Welcome Back Panel Items")]
    [SerializeField]
    Text EarnedMoneyWhileAway;
    public Text TextView1, TextView2;
    public Image Logo;
    public Button collect, collect2x;
    public Text TitleCollectButton, TitleCollect2XButton;

    public GameObject swordPanel,scrollRect,swordPanelBG;
    public GameObject purchaseTutorialHand,autoFlipTutorialHand;

    public Button interstitial2x;
    public Text titleButton60Sec, titleButton60Sec2;
    public GameObject settingsButton;
    public Button cheatButton;
    public Button SkinButton;
    public Button RV2X;
    public Text titleButton10Min, titleButton10Min2;
    public Text timerText, timerText10Min;
    public Button visibleInvisibleAutoFlip;
    public Slider interstitialSlider;
    public Text FalseCount;
    public Image falseCountImage;
    /// <summary>
    /// Runs from 0 to 100 in steps of 20, one step per counted hit; at 100 it waits one second for
    /// resetSlider to clear it.
    /// </summary>
    public int sliderValue;
    public Sprite Image2xNormal;
    public Sprite Image2x10MinsNormal;
    public Sprite Image2xLive;
    public GameObject BannerBG;
    public int scorePress;
    public Text UI_Notification;
    public SpriteRenderer bgColourSpriteRenderer;
    public GameObject cheatPanelInsideObject, cheatPanelCloseButton;
    public Color failRedColor, iceBlueColor;

    /// <summary>
    /// Only ShowEarnedMoney touches this: each call adds one and prints the new value on the
    /// welcome-back panel.
    /// </summary>
    public int scoreLoopValue;
    /// <summary>
    /// Both earning counters write here the seconds per unit of money, waitTime divided by the
    /// amount.
    /// </summary>
    public float waitPerScore;

    public GameObject PooEmoji;
    public GameObject ImageX10;

    public Button skinButton;
    public GameObject SkinPanel;

    public Animator ItemUnlockedAnimator;

    public GameObject SkinPanel_TopPanel,SkinsPanel_Object,BackgroundPanel_Object,GroundPanel_Object;
    public GameObject SkinsPanel_ScrollRect, BackgroundPanel_ScrollRect,GroundPanel_ScrollRect;

    public GameObject LevelBounds;
    public GameObject RollingWoodObject;
   
    public Text KnifeStuckCountText;
    /// <summary>
    /// Switched off for the whole of rolling-wood mode and switched back on when it ends.
    /// </summary>
    public Collider2D[] woodColliders;
   
    public Text MiniGameScoreText;
    public GameObject MiniGameBG;
    public GameObject KnifeGenerator,RollingWood;

    public GameObject TimeWarpPanel;
    public Text EarnedTimeWarpMoneyWhileAway;
    public Button collectTimeWarpMoney;
    public GameObject CrossPromo;

    public void Start()
    {

        // Integer width is cast to float first so the ratio keeps its fraction; a 1536x2048 screen
        // gives 0.75, and 1125x2436 gives about 0.462.
        float finalAspectRatio = (float)Screen.width / Screen.height;

        // Only two narrow bands get a custom layout; any other ratio, including landscape values
        // above 1, keeps the scene layout and clears both flags.
        if(finalAspectRatio>=0.74f && finalAspectRatio<=0.76f)
        {       
            Debug.Log("Aspect Ratio is 3:4");     
            gameManager.isIPAD=true;
            gameManager.isIphoneX = false;
            SetUpUI();
        }
        else if(finalAspectRatio>=0.45f && finalAspectRatio<=0.47f)
        {    
            Debug.Log("Aspect Ratio is 9:19.5");         
            gameManager.isIphoneX = true;
            gameManager.isIPAD=false;
            SetUpIPhoneXUI();      
        }
        else
        {
            gameManager.isIphoneX = false;
            gameManager.isIPAD=false;
        }

        // If no skin reports itself selected, the first skin is marked purchased, equipped and
        // used so there is always one to show.
        bool isSkinSelected = false;
        for (int i = 0; i < gameManager.skinsManager.skinsNameList.Length; i++)
        {
            if (gameManager.skinsManager.isSkinSelected(i))
            {
                isSkinSelected = true;
            }
        }

        if (!isSkinSelected)
        {
            PlayerPrefs.SetInt(gameManager.skinsManager.skinsNameList[0] + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.skinsManager.skinsNameList[0] + Constants.IS_EQUIPPED, 1);
            PlayerPrefs.SetInt(gameManager.skinsManager.skinsNameList[0] + Constants.IS_USED, 1);
        }

        // These keys are written on every start, whatever the saved state, so the first skin,
        // background and ground are always owned and used.
        PlayerPrefs.SetInt(gameManager.skinsManager.skinsNameList[0] + Constants.IS_PURCHASED, 1);
        PlayerPrefs.SetInt(gameManager.skinsManager.skinsNameList[0] + Constants.IS_USED, 1);
        PlayerPrefs.SetInt(gameManager.backgroundManager.backgroundNameList[0] + Constants.IS_PURCHASED, 1);
        PlayerPrefs.SetInt(gameManager.backgroundManager.backgroundNameList[0] + Constants.BACKGROUND + Constants.IS_USED, 1);
        PlayerPrefs.SetInt(gameManager.groundManager.groundNameList[0] + Constants.GROUND + Constants.IS_PURCHASED, 1);
        PlayerPrefs.SetInt(gameManager.groundManager.groundNameList[0] + Constants.GROUND + Constants.IS_USED, 1);

        // FIRST_RUN is 1 only after an earlier launch has stored it, so this branch handles a
        // returning player and the else branch a fresh install.
        if (PlayerPrefs.GetInt(Constants.FIRST_RUN, 0) == 1)
        {
            // Starts from the shared quit time, then any selected skin's own quit-time key
            // replaces it; if several skins were selected, the last one in list order wins.
            string timeString = PlayerPrefs.GetString(Constants.QUIT_TIME);
            for (int i = 0; i < gameManager.skinsManager.skinsNameList.Length; i++)
            {
                if (gameManager.skinsManager.isSkinSelected(i))
                {
                    timeString = PlayerPrefs.GetString(Constants.QUIT_TIME + "_" + gameManager.skinsManager.skinsNameList[i]);
                    Debug.Log(Constants.QUIT_TIME + "_" + gameManager.skinsManager.skinsNameList[i] + " : " + timeString);
                }
            }

            DateTime oldDate;
            // If the stored text does not parse, oldDate stays DateTime.MinValue, so the gap is
            // huge and the cap below reduces it to one day.
            DateTime.TryParse(timeString, out oldDate);

            DateTime currentDate = System.DateTime.Now;

            TimeSpan difference = currentDate - oldDate;

            double totalSeconds = difference.TotalSeconds;

            // Reset before summing so that only this launch's offline gap is counted.
            totalOfflineEarning = 0;

            Debug.Log("Total offline earning : " + totalOfflineEarning);

            Debug.Log("Old time : " + oldDate + " - Time Now : " + currentDate + " - Total Seconds : " + totalSeconds);

            // Caps the offline gap at 86400 seconds, so earnings never grow past one day however
            // long the player was away.
            if (totalSeconds > 86400)
            { 
                totalSeconds = 86400;
            }

            // The cast binds to totalSeconds before the division, so this is whole seconds divided
            // by 5 with integer division: 3600 seconds gives 720 payout ticks.
            int invokeCount = (int)totalSeconds / 5;

            for (int i = 0; i < gameManager.shopManager.SwordNameArray.Length; i++)
            {
                // A sword earns offline only if its auto-flip key is 1 and the shop also reports
                // auto-flip on for it.
                if (PlayerPrefs.GetInt(gameManager.shopManager.SwordNameArray[i] + Constants.IS_AUTO_FLIP) == 1)
                {
                    if (gameManager.shopManager.isSwordAutoFlipOn(i))
                    {
                        // Per-tick reward is the base plus the increment times (level - 1); with
                        // base 2, increment 1 and level 3 that is 4, so 720 ticks give 2880 before
                        // the permanent multiplier.
                        double totalReward = invokeCount * (gameManager.shopManager.SwordFlipReward[i] + (gameManager.shopManager.RewardIncrement[i] * (PlayerPrefs.GetInt(gameManager.shopManager.SwordNameArray[i] + Constants.SWORD_LEVEL, 1) - 1)));
                        Debug.Log("Sword Name : " + gameManager.shopManager.SwordNameArray[i] + " - Earned : " + totalReward);
                        totalOfflineEarning += (totalReward * (CommonMethods.GetPermanentMultiplier()));
                    }
                }
            }

            if (totalOfflineEarning < 0)
            {
                totalOfflineEarning = 0;
            }

            // The welcome-back panel opens even when nothing was earned; totals under 10 are shown
            // at once, and larger totals count up from zero.
            EarnedMoneyPanel.SetActive(true);
            VoodooSauce.ShowCrossPromo();
            TextView1.text = LanguageManager.uiTextsLang[LanguageManager.currentLanguageNumber, (int)UITextKeys.UITitle_WelcomeBack];
            TextView2.text = LanguageManager.uiTextsLang[LanguageManager.currentLanguageNumber, (int)UITextKeys.UITitle_CollectCoin];
            if (totalOfflineEarning < 10)
            {
                EarnedMoneyWhileAway.text = "$" + CommonMethods.getFormattedMainAmount(totalOfflineEarning);
            }
            else
            {
                StartCoroutine(offlineEarnedCounter(totalOfflineEarning));
            }
        }
        else
        {
            // First launch: the tutorial replaces the welcome-back panel, and the first item of
            // each shop list is stored as purchased, equipped and at level 1.
            EarnedMoneyPanel.SetActive(false);
            TutorialPanel.SetActive(true);
            gameManager.tutorialManager.enabled = true;

            PlayerPrefs.SetInt(Constants.FIRST_RUN, 1);
            PlayerPrefs.SetInt(gameManager.skinsManager.skinsNameList[0] + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.skinsManager.skinsNameList[0] + Constants.IS_EQUIPPED, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.SwordNameArray[0] + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.SwordNameArray[0] + Constants.SWORD_LEVEL, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.SwordNameArray[0] + Constants.IS_EQUIPPED, 1);

            PlayerPrefs.SetInt(gameManager.shopManager.KnivesNameArray[0] + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.KnivesNameArray[0] + Constants.SWORD_LEVEL, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.KnivesNameArray[0] + Constants.IS_EQUIPPED, 1);

            PlayerPrefs.SetInt(gameManager.shopManager.BottlesNameArray[0] + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.BottlesNameArray[0] + Constants.SWORD_LEVEL, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.BottlesNameArray[0] + Constants.IS_EQUIPPED, 1);

            PlayerPrefs.SetInt(gameManager.shopManager.IceCreamNameArray[0] + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.IceCreamNameArray[0] + Constants.SWORD_LEVEL, 1);
            PlayerPrefs.SetInt(gameManager.shopManager.IceCreamNameArray[0] + Constants.IS_EQUIPPED, 1);

            PlayerPrefs.SetInt(gameManager.backgroundManager.backgroundNameList[0] + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.backgroundManager.backgroundNameList[0] + Constants.IS_EQUIPPED, 1);
            PlayerPrefs.SetInt(gameManager.groundManager.groundNameList[0] + Constants.GROUND + Constants.IS_PURCHASED, 1);
            PlayerPrefs.SetInt(gameManager.groundManager.groundNameList[0] + Constants.GROUND + Constants.IS_EQUIPPED, 1);
        }

        // Stamps the current time as the quit time, globally and per selected skin, so a later
        // launch always finds a stored time to measure from.
        PlayerPrefs.SetString(Constants.QUIT_TIME, System.DateTime.Now.ToString());

        for (int i = 0; i < gameManager.skinsManager.skinsNameList.Length; i++)
        {
            if (gameManager.skinsManager.isSkinSelected(i))
            {
                PlayerPrefs.SetString(Constants.QUIT_TIME + "_" + gameManager.skinsManager.skinsNameList[i], System.DateTime.Now.ToString());
            }
        }

        // Centres the sword strip from its child count, using integer arithmetic: 5 children give
        // (40 + 1800 + 120 - 1080) / 2 = 440.
        int childCount = SwordContentPanel.transform.childCount;
        float newX = (40 + 360 * childCount + 30 * (childCount - 1) - 1080) / 2;
        SwordContentPanel.transform.localPosition = new Vector3(newX, 0, 0);

        for (int i = 0; i < gameManager.shopManager.SwordNameArray.Length; i++)
        {
            // Each equipped sword shifts the strip left by 600 * i / 2 with integer division; with
            // the sword at index 3 equipped, 440 becomes 440 - 900 = -460.
            if (gameManager.shopManager.isSwordEquipped(i))
            {
                float newXEquipped = SwordContentPanel.transform.localPosition.x - (600 * i / 2);
                SwordContentPanel.transform.localPosition = new Vector3(newXEquipped, 0, 0);
            }
        }

        // The button labels are built from the current language table once, at start, so a later
        // change of language does not reach them.
        titleButton10Min.text = "x2";
        titleButton10Min2.text = "2 " + LanguageManager.uiTextsLang[LanguageManager.currentLanguageNumber, (int)UITextKeys.UIButton_MINS];
        titleButton60Sec.text = "x2";
        titleButton60Sec2.text = "30 " + LanguageManager.uiTextsLang[LanguageManager.currentLanguageNumber, (int)UITextKeys.UIButton_SECS];
        TitleCollectButton.text = LanguageManager.uiTextsLang[LanguageManager.currentLanguageNumber, (int)UITextKeys.UIButton_Collect];
        TitleCollect2XButton.text = LanguageManager.uiTextsLang[LanguageManager.currentLanguageNumber, (int)UITextKeys.UIButton_Collect] + " X2";

        // The rewarded double button stays disabled until an ad is ready.
        StartCoroutine(showRVButton());
    }

    void Update()
    {
        
    }

    /// <summary>
    /// The subscriptions here and the removals in OnDisable must stay paired, or the static
    /// InputManager events would keep calling a disabled or destroyed panel.
    /// </summary>
    private void OnEnable()
    {
        InputManager.OnShowTutorial += OnShowTutorial;
        InputManager.UIClick += OnUIClick;
    }

    private void OnDisable()
    {
        InputManager.OnShowTutorial -= OnShowTutorial;
        InputManager.UIClick -= OnUIClick;
    }

    /// <summary>
    /// Re-runs init on every SwordShopScript under the sword strip, including those on inactive
    /// children.
    /// </summary>
    public void initSwordPanel()
    {
        SwordShopScript[] swordShopScripts = SwordContentPanel.GetComponentsInChildren<SwordShopScript>();
        for (int i = 0; i < swordShopScripts.Length; i++)
        {
            swordShopScripts[i].init();
        }
    }

    public void showCheatPanel()
    {
        CheatPanel.SetActive(true);
    }

    /// <summary>
    /// Blocks game input while the skins panel is open; nothing here restores it except
    /// EndRollingWoodMode, which sets allowed back to true.
    /// </summary>
    public void showSkinsPanel()
    {
        gameManager.inputManager.allowed = false;
        SkinPanel.SetActive(true);
    }

    public void changeBackgroundColour(string htmlValue)
    {
        // Adds the leading '#' that TryParseHtmlString expects, so both "ff0000" and "#ff0000" are
        // accepted.
        if (!htmlValue.Contains("#"))
        {
            htmlValue = "#" + htmlValue;
        }

        Color newCol;
        ColorUtility.TryParseHtmlString(htmlValue, out newCol);

        bgColourSpriteRenderer.color = newCol;
    }

    /// <summary>
    /// Polls every 0.1 s with no time limit until a rewarded video is available, then waits 0.3 s
    /// more before enabling the button.
    /// </summary>
    private IEnumerator showRVButton()
    {
        RV2X.interactable = false;
        while (!VoodooSauce.IsRewardedVideoAvailable())
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
        RV2X.interactable = true;
    }
   
    public void setDiamondsHUD(int diamonds)
    {
        DiamondsText.text = string.Empty + diamonds;
    }

    /// <summary>
    /// Runs on every money change, so the tutorial checks below fire again on each update for as
    /// long as their conditions hold.
    /// </summary>
    public void setMoneyHUD(double money)
    {
        MoneyText.text = "$ " + CommonMethods.getFormattedMainAmount(money);
        setActualMoney(money);

        // The purchase tutorial shows once the player has 25 and sword 1 is not yet bought, but
        // only while the sword tab is open.
        if (money >= 25)
        {
            if (!gameManager.shopManager.isSwordPurchased(1))
            {
                if (gameManager.currentTab == ShopTab.Sword) 
                {
                    gameManager.inputManager.tutorialAllowed = false;
                    PurchaseTutorialPanel.SetActive(true);

                    // Scrolls the sword strip to a fixed x for each layout; the isIPAD layout uses
                    // a different offset.
                    if (gameManager.isIPAD)
                    {
                        SwordContentPanel.transform.localPosition = new Vector3(7085.098f, 0, 0);
                    }
                    else
                    {
                        SwordContentPanel.transform.localPosition = new Vector3(7265.062f, 0, 0);
                    }
                }
            }
        }

        // At 50 or more, with sword 0 not on auto-flip, the auto-flip tutorial opens too; both
        // panels can be active at once, and OnUIClick closes both.
        if (money >= 50)
        {
            if (!gameManager.shopManager.isSwordAutoFlip(0))
            {
                if (gameManager.currentTab == ShopTab.Sword) 
                {
                    gameManager.inputManager.tutorialAllowed = false;
                    AutoFlipTutorialPanel.SetActive(true);
                    if (gameManager.isIPAD)
                    {
                        SwordContentPanel.transform.localPosition = new Vector3(7085.098f, 0, 0);
                    }
                    else
                    {
                        SwordContentPanel.transform.localPosition = new Vector3(7265.062f, 0, 0);
                    }
                }
            }
        }
    }

    public void setActualMoney(double money)
    {
        // Amounts under 1000 leave the second money line blank.
        if (money < 1000)
        {
            ActualMoney.text = string.Empty;
            return;
        }

        string moneyConverted;

        // Rounds to two decimals by formatting and parsing back; for example 1234.567 becomes
        // 1234.57 before it is shown.
        moneyConverted = money.ToString("F2");

        double.TryParse(moneyConverted, out money);

        if (money == (long)money)
        {
            moneyConverted = ((long)money).ToString("F0");
        }
        else
        {
            moneyConverted = money.ToString("F2");
        }

        // The text shown is whatever checkDecimalActualAmount returns for the rounded value.
        moneyConverted = CommonMethods.checkDecimalActualAmount(money);

        ActualMoney.text = moneyConverted;
    }

    IEnumerator CloseEarnedMoneyPanel()
    {
        yield return new WaitForSeconds(2);
        EarnedMoneyPanel.SetActive(false);
    }

    IEnumerator ShowCollect2xButton()
    {
        collect2x.interactable = false;
        while (!VoodooSauce.IsRewardedVideoAvailable())
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
        collect2x.interactable = true;
    }

    /// <summary>
    /// Works like the rewarded-video wait, but on interstitial availability and with a 0.5 s settle
    /// delay.
    /// </summary>
    IEnumerator ShowCollectButtonOnly()
    {
        collect.interactable = false;
        while (!VoodooSauce.IsInterstitialAvailable())
        {
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        collect.interactable = true;
    }

    /// <summary>
    /// Doubled collection adds twice the total, so 500 becomes 1000; a plain collection adds it
    /// once and plays an interstitial unless REMOVE_ADS is stored as 1.
    /// </summary>
    public void CollectOfflineEarning(bool doubled)
    {
        gameManager.canEverythingDouble = false;

        if (doubled)
        {             
            gameManager.Money += totalOfflineEarning * 2;
        }
        else
        {
            gameManager.Money += totalOfflineEarning;
            gameManager.canEverythingDouble = false;
            if (PlayerPrefs.GetInt(Constants.REMOVE_ADS, 0) == 0)
            {
                VoodooSauce.ShowInterstitial(gameManager.onInterstitialComplete);
            }
        }
        // collectDouble is cleared on both paths so a later rewarded video does not carry the
        // doubling over.
        gameManager.collectDouble = false;
        setMoneyHUD(gameManager.Money);

        // Hides the cross-promo opened together with the welcome-back panel in Start.
        VoodooSauce.HideCrossPromo();
        EarnedMoneyPanel.SetActive(false);
    }

    public void OnTutorialPanelClick()
    {
        TutorialPanel.SetActive(false);
        gameManager.tutorialManager.enabled = false;
    }

    /// <summary>
    /// Runs on InputManager.OnShowTutorial; it reopens the panel and re-enables tutorialManager,
    /// the reverse of OnTutorialPanelClick.
    /// </summary>
    public void OnShowTutorial()
    {
        TutorialPanel.SetActive(true);
        gameManager.tutorialManager.enabled = true;
    }

    IEnumerator NotificationGoneCoRoutine()
    {
        yield return new WaitForSeconds(2.0f);
        UI_Notification.enabled = false;
    }

    /// <summary>
    /// Plays an interstitial and sets canEverythingDouble whether or not an ad is available.
    /// </summary>
    public void ButtonPress2xInterstital()
    {
        VoodooSauce.ShowInterstitial(gameManager.onInterstitialComplete);
        gameManager.canEverythingDouble = true;
    }

    /// <summary>
    /// Does nothing while no rewarded video is ready; otherwise it sets canEverythingDouble before
    /// the video starts.
    /// </summary>
    public void ButtonPress2XRV()
    {
        if(VoodooSauce.IsRewardedVideoAvailable())
        {
            gameManager.canEverythingDouble = true;
            VoodooSauce.ShowRewardedVideo(gameManager.onRewardedVideoComplete);  
        }    
    }

    /// <summary>
    /// Here collectDouble is set after the video call, not before it.
    /// </summary>
    public void ButtonPressRewardedVideo()
    {
        if (VoodooSauce.IsRewardedVideoAvailable())
        {
            VoodooSauce.ShowRewardedVideo(gameManager.onRewardedVideoComplete);
            gameManager.collectDouble = true;
        }  
    }

    /// <summary>
    /// Each hit adds 20, so five hits reach 100 and trigger an interstitial. The label shows the
    /// hit count (sliderValue / 20), and the ring fills 0.2 per hit. Nothing is counted while ads
    /// are removed, while a double timer runs, or in the second before a full counter is cleared.
    /// </summary>
    public void UpdateInterstitialSlider()
    {
        if (PlayerPrefs.GetInt(Constants.REMOVE_ADS, 0) == 1 || gameManager.everyThingDouble || sliderValue >= 100)
        {
            return;
        }

        sliderValue = sliderValue + 20;
        FalseCount.text = (sliderValue > 0) ? string.Empty + (sliderValue / 20) : string.Empty;
        falseCountImage.fillAmount = falseCountImage.fillAmount + 0.2f;

        if (sliderValue >= 100)
        {
            VoodooSauce.ShowInterstitial(gameManager.onInterstitialComplete);
            gameManager.canEverythingDouble = false;
            // The counter is only cleared 1 second after the ad call. Hits during that second
            // are not counted.
            StartCoroutine(resetSlider());
        }
    }

    /// <summary>
    /// Clears the hit counter, its label and its ring together, so they stay in step for the next
    /// round of five hits.
    /// </summary>
    IEnumerator resetSlider()
    {
        yield return new WaitForSeconds(1);
        sliderValue = 0;
        FalseCount.text = string.Empty + 0;
        falseCountImage.fillAmount = 0;
    }

    /// <summary>
    /// Hides or shows only the auto-flip swords present now: all their sprite renderers, plus trail
    /// renderers on direct children whose names contain "Trail".
    /// </summary>
    public void ButtonPressVisibleInvisibleSword()
    {
        gameManager.isAutoFlipVisible = !gameManager.isAutoFlipVisible;
        foreach (AutoFlipScript autoFlipSword in FindObjectsOfType<AutoFlipScript>())
        {
            SpriteRenderer[] spriteRenderers = autoFlipSword.gameObject.GetComponentsInChildren<SpriteRenderer>();
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                spriteRenderers[i].enabled = gameManager.isAutoFlipVisible;
            }

            for (int i = 0; i < autoFlipSword.transform.childCount; i++)
            {
                if (autoFlipSword.transform.GetChild(i).name.Contains("Trail"))
                    autoFlipSword.transform.GetChild(i).gameObject.GetComponent<TrailRenderer>().enabled = gameManager.isAutoFlipVisible;
            }
        }
    }

    /// <summary>
    /// The ring turns ice blue and both double buttons lock for the period; only 30 and 120 start a
    /// countdown, so for any other value no timer here clears everyThingDouble.
    /// </summary>
    public void StartEverythingDouble(int seconds)
    {
        falseCountImage.color = iceBlueColor;
        interstitial2x.interactable = false;
        RV2X.interactable = false;
        gameManager.everyThingDouble = true;
        if(seconds == 30)
        StartCoroutine(timer30Sec(seconds));
        else if (seconds == 120)
            StartCoroutine(timer120Sec(seconds));
    }

    /// <summary>
    /// Shows "30", then counts 29 down to 0 at one-second steps, so the period lasts 30 seconds
    /// before the flag, labels, buttons and red ring are restored.
    /// </summary>
    IEnumerator timer30Sec(int seconds)
    {
        timerText.text = "30";
        titleButton60Sec.enabled = false;
        titleButton60Sec2.enabled = false;
        for (int i = seconds - 1; i >= 0; i--)
        {
            timerText.text = i + string.Empty;
            yield return new WaitForSeconds(1);
        }
        gameManager.everyThingDouble = false;
        timerText.text = string.Empty;
        titleButton60Sec.enabled = true;
        titleButton60Sec2.enabled = true;
        interstitial2x.interactable = true;
        RV2X.interactable = true;
        falseCountImage.color = failRedColor;
    }

    /// <summary>
    /// Same countdown as timer30Sec on the second timer label: 120 one-second waits before
    /// everything is restored.
    /// </summary>
    IEnumerator timer120Sec(int seconds)
    {
        timerText10Min.text = "120";
        titleButton10Min.enabled = false;
        titleButton10Min2.enabled = false;
        for (int i = seconds - 1; i >= 0; i--)
        {
            timerText10Min.text = i + string.Empty;
            yield return new WaitForSeconds(1);
        }

        gameManager.everyThingDouble = false;
        timerText10Min.text = string.Empty;
        titleButton10Min.enabled = true;
        titleButton10Min2.enabled = true;
        interstitial2x.interactable = true;
        RV2X.interactable = true;
        falseCountImage.color = failRedColor;
    }

    /// <summary>
    /// Calls method invokeCount times and waits interval after each call; a count of zero or less
    /// calls nothing.
    /// </summary>
    public IEnumerator InvokeMethod(Action method, float interval, int invokeCount)
    {
        for (int i = 0; i < invokeCount; i++)
        {
            method();
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Both collect buttons stay disabled until the count-up ends; the doubled button then also
    /// waits for a rewarded video, and only if something was earned.
    /// </summary>
    IEnumerator offlineEarnedCounter(double offlineEarning)
    {
        collect.interactable = false;
        collect2x.interactable = false;

        EarnedMoneyWhileAway.text = "$" + CommonMethods.getFormattedMainAmount(0);

        // Totals under 100 count up over about one second and larger ones over about 1.8 seconds,
        // in 0.1 s steps, so roughly 10 or 18 updates.
        float waitTime = 1.8f;
        if (totalOfflineEarning < 100)
        {
            waitTime = 1f;
        }

        waitPerScore = waitTime / (float)offlineEarning;
        int loopCount = (int)(waitTime / 0.1f);
        // Each step adds an equal share; 90 over about 10 steps shows 9, 18, 27 and so on up to
        // about 90.
        float scoreUpdatePerStep = (float)offlineEarning / loopCount;

        float amount = 0;
        for (int i = 1; i <= loopCount; i++)
        {
            amount += scoreUpdatePerStep;
            yield return new WaitForSeconds(0.1f);
            EarnedMoneyWhileAway.text = "$" + CommonMethods.getFormattedMainAmount(amount);
        }  

        collect.interactable = true;
        if(totalOfflineEarning>0)
        StartCoroutine(ShowCollect2xButton());
    }

    void ShowEarnedMoney()
    {
        scoreLoopValue++;
        EarnedMoneyWhileAway.text = "$" + CommonMethods.getFormattedMainAmount(scoreLoopValue);
    }

    /// <summary>
    /// Runs on any UI click and closes whichever of the three tutorial panels is open, turning
    /// tutorialManager off with the main one.
    /// </summary>
    void OnUIClick()
    {
        if (TutorialPanel.activeSelf)
        {
            TutorialPanel.SetActive(false);
            gameManager.tutorialManager.enabled = false;
        }
        if (PurchaseTutorialPanel.activeSelf)
        {
            PurchaseTutorialPanel.SetActive(false);
        }

        if (AutoFlipTutorialPanel.activeSelf)
        {
            AutoFlipTutorialPanel.SetActive(false);
        }
    }

    // Hide unhide poo emojis
    public void showPooEmoji()
    {
        PooEmoji.SetActive(true);
        StartCoroutine(hidePooEmoji());
    }

    IEnumerator hidePooEmoji()
    {
        yield return new WaitForSeconds(1.3f);
        PooEmoji.SetActive(false);
    }

    /// <summary>
    /// Maps world x to canvas x as x / 2.5 * 540 (the two 100s cancel): x = 1 gives 216, and x =
    /// 1.5 gives 324, which is clamped to 241.
    /// </summary>
    public void showImageX10(Vector3 swordPosition)
    {
        float value = ((swordPosition.x)/ 2.5f) * 100 * 540 / 100;
        // Clamped to ±241 so the badge stays on screen at either edge.
        if (value < -241)
        {
            value = -241;
        }
        else if(value>241)
        {
            value = 241;
        }
        ImageX10.transform.localPosition = new Vector3(value, -1, 1);
        ImageX10.SetActive(true);
        StartCoroutine(hideImageX10());
    } 

    IEnumerator hideImageX10()
    {
        yield return new WaitForSeconds(2);
        ImageX10.SetActive(false);
    }

    /// <summary>
    /// Layout for the 0.74 to 0.76 aspect band: fixed positions, scales and sizes replace the scene
    /// values, and it runs only once, from Start.
    /// </summary>
    public void SetUpUI()
    {
        Background.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        WoodBG.transform.localScale = new Vector3(1, WoodBG.transform.localScale.y, WoodBG.transform.localScale.z);
        WoodInFront.transform.localScale = new Vector3(1, WoodInFront.transform.localScale.y, WoodInFront.transform.localScale.z);
        WoodInFrontAutoFlip.transform.localScale = new Vector3(1, WoodInFrontAutoFlip.transform.localScale.y, WoodInFrontAutoFlip.transform.localScale.z);
        WoodCollider.transform.localScale = new Vector3(1.35f, WoodCollider.transform.localScale.y, WoodCollider.transform.localScale.z);

        MoneyText.transform.localPosition = new Vector3(MoneyText.transform.localPosition.x, 574, MoneyText.transform.localPosition.z);
        MoneyText.transform.localScale = new Vector3(0.75f, 0.75f, .75f);

        ActualMoney.transform.localPosition = new Vector3(ActualMoney.transform.localPosition.x, 491, ActualMoney.transform.localPosition.z);
        ActualMoney.transform.localScale = new Vector3(0.75f, 0.75f, .75f);

        Logo.transform.localPosition = new Vector3(349, -540, 0);
        Logo.transform.localScale = new Vector3(0.196f, 0.196f, 0.196f);

        swordPanel.transform.localPosition = new Vector3(swordPanel.transform.localPosition.x, -461, swordPanel.transform.position.z);
        swordPanel.transform.localScale = new Vector3(0.752f, 0.752f, 0.752f);
        // Widens the sword scroll area and its background to 1440 so the strip fills the wider
        // screen.
        scrollRect.GetComponent<RectTransform>().sizeDelta = new Vector2(1440f, scrollRect.GetComponent<RectTransform>().sizeDelta.y);
        swordPanelBG.GetComponent<RectTransform>().sizeDelta = new Vector2(1440f, 415);

        purchaseTutorialHand.transform.localPosition = new Vector3(-39,-578,0);
        autoFlipTutorialHand.transform.localPosition = new Vector3(-327, - 651, 0);

        BannerBG.transform.localPosition = new Vector3(0, -600, 0);
        RV2X.transform.localPosition = new Vector3(455, 268, 0);
        interstitial2x.transform.localPosition = new Vector3(-454, 268, 0);

        settingsButton.transform.localPosition = new Vector3(455.8f, 643.7f, 0);
        SkinButton.transform.localPosition = new Vector3(-456f, 641f, 0);
        cheatButton.transform.localPosition = new Vector3(-456, 90, 0);

        cheatPanelCloseButton.transform.localPosition = new Vector3(430, 626, 0);
        cheatPanelInsideObject.transform.localScale = new Vector3(0.728f, 0.728f, 0.728f);

        SkinPanel_TopPanel.transform.localPosition = new Vector3(0, 488, 0);

        SkinsPanel_Object.transform.localPosition = new Vector3(0, -473, 0);
        BackgroundPanel_Object.transform.localPosition = new Vector3(0, -473, 0);
        GroundPanel_Object.transform.localPosition = new Vector3(0, -473, 0);

        SkinsPanel_ScrollRect.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 980f);
        BackgroundPanel_ScrollRect.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 980f);
        GroundPanel_ScrollRect.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 980f);

        SkinsPanel_ScrollRect.transform.localPosition = new Vector3(0, 260, 0);
        BackgroundPanel_ScrollRect.transform.localPosition = new Vector3(0, 260, 0);
        GroundPanel_ScrollRect.transform.localPosition = new Vector3(0, 260, 0);

        RollingItemManagerTransform.transform.localPosition = new Vector3(4.58f,-1.23f,0);
        RollingItemWoodCollider.transform.localScale = new Vector3(1.35f, RollingItemWoodCollider.transform.localScale.y, RollingItemWoodCollider.transform.localScale.z);
        MiniGameBG.transform.localScale = new Vector3(0.7f, MiniGameBG.transform.localScale.y,MiniGameBG.transform.localScale.z);
        MiniGameBonus.transform.localPosition = new Vector3(0, 402,0);
        EarnedMoneyWhileAway.transform.localScale = new Vector3(0.65f,0.65f,0.65f);
        EarnedMoneyWhileAway.transform.localPosition = new Vector3(0,525,0);
        TextView2.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
        TextView2.transform.localPosition = new Vector3(0,304,0);
        collect.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        collect.transform.localPosition = new Vector3(0,134,0);
        collect2x.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        collect2x.transform.localPosition = new Vector3(0,-19,0);
        CrossPromo.transform.localPosition = new Vector3(0,-371,0);
    }

    /// <summary>
    /// Layout for the 0.45 to 0.47 aspect band; most HUD buttons keep their scene x and only move
    /// vertically, while the wood sprites shrink to 0.62 across.
    /// </summary>
    public void SetUpIPhoneXUI()
    {
        Background.transform.localPosition = new Vector3(0, -0.7f, 10);
        BannerBG.transform.localPosition = new Vector3(0, -1092, 0);

        // Wood UI
        WoodBG.transform.localScale = new Vector3(0.62f, WoodBG.transform.localScale.y, WoodBG.transform.localScale.z);
        WoodInFront.transform.localScale = new Vector3(0.62f, WoodInFront.transform.localScale.y, WoodInFront.transform.localScale.z);
        WoodInFrontAutoFlip.transform.localScale = new Vector3(0.62f, WoodInFrontAutoFlip.transform.localScale.y, WoodInFrontAutoFlip.transform.localScale.z);
        WoodCollider.transform.localScale = new Vector3(0.825f, WoodCollider.transform.localScale.y, WoodCollider.transform.localScale.z);

        swordPanel.transform.localPosition = new Vector3(swordPanel.transform.localPosition.x, -746, swordPanel.transform.position.z);
        swordPanelBG.GetComponent<RectTransform>().sizeDelta = new Vector2(1440f, 488);
        swordPanelBG.transform.localPosition = new Vector3(0, -24, 0);
        swordPanelBG.transform.localScale = new Vector3(0.75f, 1.0f, 1.0f);

        // HUD UI
        MoneyText.transform.localPosition = new Vector3(MoneyText.transform.localPosition.x, 833, MoneyText.transform.localPosition.z);
        ActualMoney.transform.localPosition = new Vector3(ActualMoney.transform.localPosition.x, 729, ActualMoney.transform.localPosition.z);
        RV2X.transform.localPosition = new Vector3(RV2X.transform.localPosition.x, 595.9f, 0);
        interstitial2x.transform.localPosition = new Vector3(interstitial2x.transform.localPosition.x, 596, 0);
        settingsButton.transform.localPosition = new Vector3(settingsButton.transform.localPosition.x, 971, 0);
        SkinButton.transform.localPosition = new Vector3(SkinButton.transform.localPosition.x, 941.6f, 0);
        cheatButton.transform.localPosition = new Vector3(cheatButton.transform.localPosition.x, 372.2f, 0);

        //Skins Panel UI
        SkinPanel_TopPanel.transform.localPosition = new Vector3(0, 864, 0);

        SkinsPanel_Object.transform.localPosition = new Vector3(0, -175, 0);
        SkinsPanel_Object.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1078, 1623);

        BackgroundPanel_Object.transform.localPosition = new Vector3(0, -175, 0);
        BackgroundPanel_Object.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1078, 1623);

        GroundPanel_Object.transform.localPosition = new Vector3(0, -175, 0);
        GroundPanel_Object.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1078, 1623);

        SkinsPanel_ScrollRect.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1652.2f);
        BackgroundPanel_ScrollRect.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1652.2f);
        GroundPanel_ScrollRect.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1652.2f);

        SkinsPanel_ScrollRect.transform.localPosition = new Vector3(0, 0, 0);
        BackgroundPanel_ScrollRect.transform.localPosition = new Vector3(0, 0, 0);
        GroundPanel_ScrollRect.transform.localPosition = new Vector3(0, 0, 0);

        //Cheat Panel UI
        cheatPanelCloseButton.transform.localPosition = new Vector3(430, 982.4f, 0);
        cheatPanelCloseButton.transform.localScale = new Vector3(.9f, .9f, .9f);
        cheatPanelInsideObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        //MiniGame UI
        MiniGameBonus.transform.localPosition = new Vector3(0, 625, 0);

        //Offline Earning UI
        collect.transform.localPosition = new Vector3(0, -28, 0);
        collect2x.transform.localPosition = new Vector3(0, -239, 0);
        CrossPromo.transform.localPosition = new Vector3(0, -699, 0);
    }

    /// <summary>
    /// Hides the money texts and four buttons; nothing in this class shows them again.
    /// </summary>
    public void hideUIOnAlwaysPerfect()
    {
        MoneyText.enabled = false;
        ActualMoney.enabled = false;    
        interstitial2x.gameObject.SetActive(false);
        RV2X.gameObject.SetActive(false);
        cheatButton.gameObject.SetActive(false);
        settingsButton.gameObject.SetActive(false);
    }

    public void playItemUnlocked()
    {
        ItemUnlockedAnimator.SetTrigger("ItemUnlocked");
    }

    public void showSkinButton()
    {
        skinButton.gameObject.SetActive(true);
    }

    public void hideSkinButton()
    {
        skinButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Entry to the mini-game goes through a coroutine so the one-second delay in
    /// StartRollingWoodMode can run first.
    /// </summary>
    public void SetRollingWoodModeOn()
    {
        StartCoroutine(StartRollingWoodMode());
    }

    /// <summary>
    /// Roll spawning stops and the flag is set before the colliders and swords are removed; after
    /// that the rolling wood is shown, frozen in place and reset.
    /// </summary>
    IEnumerator StartRollingWoodMode()
    {
        yield return new WaitForSeconds(1);
        gameManager.rollManager.stopSpawningRolls();
        KnifeStuckCountText.text = string.Empty;
        MiniGameScoreText.text = "$0";
        gameManager.rollingWoodMode = true;
        for (int i = 0; i < woodColliders.Length; i++)
        {
            woodColliders[i].enabled = false;
        }
        gameManager.DestroySword();
        gameManager.DestroyAutoFlipSwords();
        RollingWoodObject.SetActive(true);
        RollingWood.GetComponent<Animator>().SetTrigger("Reset");
        MiniGameBG.GetComponent<Animator>().SetTrigger("FadeIn");
        // Freezes every axis of the rolling wood's body so that it holds the set position instead
        // of falling.
        RollingWoodObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        RollingWoodObject.transform.localPosition = new Vector3(0, 1.27f, -10f);

        HUD_Main.SetActive(false);
        HUD_RollingWoodMode.SetActive(true);

        // Each layout has its own reset trigger names, so the flags set in Start decide which
        // animation states the texts return to.
        if (gameManager.isIPAD)
        {
            KnifeStuckCountText.transform.GetComponent<Animator>().SetTrigger("CountFallResetIPAD");
            MiniGameScoreText.transform.GetComponent<Animator>().SetTrigger("ScoreResetIPAD");
        }
        else if (gameManager.isIphoneX)
        {
            KnifeStuckCountText.transform.GetComponent<Animator>().SetTrigger("CountFallResetX");
            MiniGameScoreText.transform.GetComponent<Animator>().SetTrigger("ScoreResetX");
        }
        else
        {
            KnifeStuckCountText.transform.GetComponent<Animator>().SetTrigger("CountFallReset");
            MiniGameScoreText.transform.GetComponent<Animator>().SetTrigger("ScoreReset");
        }
    }

    public void SetRollingWoodModeOff()
    {
        StartCoroutine(EndRollingWoodMode());
    }

    /// <summary>
    /// Plays the fall animations first and waits one second for them before tearing down; setting
    /// up again takes the reverse order of StartRollingWoodMode.
    /// </summary>
    IEnumerator EndRollingWoodMode()
    {    
        RollingWood.GetComponent<Animator>().SetTrigger("Fall");
        KnifeGenerator.GetComponent<Animator>().SetTrigger("Fall");
        if (gameManager.isIPAD)
        {
            KnifeStuckCountText.transform.GetComponent<Animator>().SetTrigger("CountFallIPAD");
            MiniGameScoreText.transform.GetComponent<Animator>().SetTrigger("AnimateText");
        }
        else if (gameManager.isIphoneX)
        {
            KnifeStuckCountText.transform.GetComponent<Animator>().SetTrigger("CountFallX");
            MiniGameScoreText.transform.GetComponent<Animator>().SetTrigger("ScoreFallX");
        }
        else
        {
            KnifeStuckCountText.transform.GetComponent<Animator>().SetTrigger("AnimateCount");
            MiniGameScoreText.transform.GetComponent<Animator>().SetTrigger("AnimateText");
        }

        yield return new WaitForSeconds(1);
        MiniGameBG.GetComponent<Animator>().SetTrigger("FadeOut");
        // Removes every Player object left under the rolling wood so that none carries into the
        // main game.
        Player[] swords = RollingWoodObject.GetComponentsInChildren<Player>();
        for (int i = 0; i < swords.Length; i++)
        {
            Destroy(swords[i].gameObject);
        }
       
        RollingWoodObject.SetActive(false);
        for (int i = 0; i < woodColliders.Length; i++)
        {
            woodColliders[i].enabled = true;
        }
        gameManager.rollingWoodMode = false;

        HUD_Main.SetActive(true);

        HUD_RollingWoodMode.SetActive(false);
        gameManager.inputManager.allowed = true;
        // Swords respawn before the reward is paid, and roll spawning restarts last, once the mode
        // is fully off.
        gameManager.spawnSword();
        gameManager.spawnAutoFlipSwords();
        SetMiniGameReward(gameManager.arcadeKnifeStuckCount);
        gameManager.rollManager.startSpawningRolls();
    }

    /// <summary>
    /// The Unity null checks skip a text that is unassigned or destroyed, so a call during teardown
    /// does not throw.
    /// </summary>
    public void SetStuckInAmount(int number)
    {
        if (KnifeStuckCountText)
        {
            KnifeStuckCountText.text = "X" + number;
        }

        Debug.Log("PermanentMultiplier : " + CommonMethods.GetPermanentMultiplier());
        if (MiniGameScoreText)
        {
            // Shown value is (swordFlipReward + increment * (level - 1)) * stuck count * permanent
            // multiplier; with reward 10, increment 2, level 4 and 5 stuck that is 16 * 5 = 80
            // before the multiplier.
            MiniGameScoreText.text = "$" + CommonMethods.getFormattedAmount((gameManager.swordFlipReward + (gameManager.shopManager.RewardIncrement[gameManager.swordNumber] * (PlayerPrefs.GetInt(gameManager.shopManager.SwordNameArray[gameManager.swordNumber] + Constants.SWORD_LEVEL, 1) - 1))) * number * (CommonMethods.GetPermanentMultiplier())) + string.Empty;
        }
    }

    public void SetMiniGameReward(int number)
    {
        // Credits the same amount SetStuckInAmount shows; Money changes at once, but the HUD is
        // only refreshed two seconds later in ClearMiniGameBonus.
        gameManager.Money += (gameManager.swordFlipReward + (gameManager.shopManager.RewardIncrement[gameManager.swordNumber] * (PlayerPrefs.GetInt(gameManager.shopManager.SwordNameArray[gameManager.swordNumber] + Constants.SWORD_LEVEL, 1) - 1))) * number * (CommonMethods.GetPermanentMultiplier());
        MiniGameBonus.text = "+" + CommonMethods.getFormattedAmount((gameManager.swordFlipReward + (gameManager.shopManager.RewardIncrement[gameManager.swordNumber] * (PlayerPrefs.GetInt(gameManager.shopManager.SwordNameArray[gameManager.swordNumber] + Constants.SWORD_LEVEL, 1) - 1))) * number * (CommonMethods.GetPermanentMultiplier()));
        StartCoroutine(ClearMiniGameBonus());
    }

    IEnumerator ClearMiniGameBonus()
    {
        yield return new WaitForSeconds(2);
        MiniGameBonus.text = string.Empty;
        gameManager.uiManager.setMoneyHUD(gameManager.Money);
    }

    /// <summary>
    /// Keeps the amount in the field so CollectTimeWarpEarning pays what the counter showed.
    /// </summary>
    public void ShowTimeWarpPanel(double totalTimeWarpEarning)
    {
        this.totalTimeWarpEarning = totalTimeWarpEarning;
        TimeWarpPanel.SetActive(true);
        StartCoroutine(timewarpEarnedCounter(totalTimeWarpEarning));
    }

    /// <summary>
    /// Same count-up as offlineEarnedCounter, but with no shortcut for small totals and a single
    /// collect button, unlocked when it ends.
    /// </summary>
    IEnumerator timewarpEarnedCounter(double totalTimeWarpEarning)
    {
        collectTimeWarpMoney.interactable = false;

        EarnedTimeWarpMoneyWhileAway.text = "$" + CommonMethods.getFormattedMainAmount(0);

        float waitTime = 1.8f;
        if (totalTimeWarpEarning < 100)
        {
            waitTime = 1f;
        }

        waitPerScore = waitTime / (float)totalTimeWarpEarning;
        int loopCount = (int)(waitTime / 0.1f);
        float scoreUpdatePerStep = (float)totalTimeWarpEarning / loopCount;

        float amount = 0;
        for (int i = 1; i <= loopCount; i++)
        {
            amount += scoreUpdatePerStep;
            yield return new WaitForSeconds(0.1f);
            EarnedTimeWarpMoneyWhileAway.text = "$" + CommonMethods.getFormattedMainAmount(amount);
        }

        collectTimeWarpMoney.interactable = true;
    }

    /// <summary>
    /// The collect button stays locked until the count-up finishes, and the panel closes right
    /// after payout.
    /// </summary>
    public void CollectTimeWarpEarning()
    {
        gameManager.Money += totalTimeWarpEarning;
        setMoneyHUD(gameManager.Money);

        TimeWarpPanel.SetActive(false);
    }
}
