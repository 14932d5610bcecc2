/*
 * Holds references to the other scene managers and the game state they share, such as money, tab
 * and double-reward flags. On its first frame it spawns the equipped sword and the auto-flip
 * swords, reading ownership from shopManager. It also turns a finished interstitial or rewarded
 * video into a double-everything period of 30 or 120 seconds through uiManager, or into a doubled
 * offline collect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's managers and the game state, pays out finished ads and spawns the swords.
/// </summary>
public class GameManager : MonoBehaviour
{
    public SkinsManager skinsManager;
    public BackgroundManager backgroundManager;
    public GroundManager groundManager;
    public ShopManager shopManager;
    public TutorialManager tutorialManager;
    public InputManager inputManager;
    public RollManager rollManager;
    public UIManager uiManager;

    public bool isIPAD, isIphoneX;
    public ShopTab currentTab;
    public double Money;
    public bool canEverythingDouble, collectDouble, everyThingDouble;
    public bool isAutoFlipVisible = true;
    public bool rollingWoodMode;
    public int arcadeKnifeStuckCount;
    public int swordNumber;
    public double swordFlipReward;

    /// <summary>
    /// The current sword object, replaced by spawnSword and removed by DestroySword.
    /// </summary>
    GameObject sword;
    readonly List<GameObject> autoFlipSwords = new List<GameObject>();

    /// <summary>
    /// Start runs on the first frame after wiring, so shopManager is already set here.
    /// </summary>
    void Start()
    {
        spawnSword();
        spawnAutoFlipSwords();
    }

    public void onInterstitialComplete()
    {
        // The flag is cleared first, so one offer pays at most one double.
        if (canEverythingDouble)
        {
            canEverythingDouble = false;
            uiManager.StartEverythingDouble(30);
        }
    }

    public void onRewardedVideoComplete()
    {
        // A doubled offline collect takes priority over the double offer, and collectDouble itself
        // is left set.
        if (collectDouble)
        {
            uiManager.CollectOfflineEarning(true);
        }
        else if (canEverythingDouble)
        {
            canEverythingDouble = false;
            uiManager.StartEverythingDouble(120);
        }
    }

    public void spawnSword()
    {
        // The last equipped index wins. If none is equipped, swordNumber keeps its earlier value,
        // 0 at first.
        for (int i = 0; i < shopManager.SwordNameArray.Length; i++)
        {
            if (shopManager.isSwordEquipped(i))
            {
                swordNumber = i;
            }
        }
        swordFlipReward = shopManager.SwordFlipReward[swordNumber];
        sword = new GameObject(shopManager.SwordNameArray[swordNumber]);
        sword.AddComponent<Player>();
    }

    public void DestroySword()
    {
        Destroy(sword);
    }

    /// <summary>
    /// One flying sword for each sword whose auto flip is bought and switched on.
    /// </summary>
    public void spawnAutoFlipSwords()
    {
        for (int i = 0; i < shopManager.SwordNameArray.Length; i++)
        {
            if (shopManager.isSwordAutoFlip(i) && shopManager.isSwordAutoFlipOn(i))
            {
                GameObject autoFlipSword = new GameObject(shopManager.SwordNameArray[i]);
                autoFlipSword.AddComponent<AutoFlipScript>();
                // Visibility is read only at spawn time. Changing isAutoFlipVisible later needs a
                // respawn.
                autoFlipSword.AddComponent<SpriteRenderer>().enabled = isAutoFlipVisible;
                GameObject trail = new GameObject("Trail");
                trail.transform.SetParent(autoFlipSword.transform);
                trail.AddComponent<TrailRenderer>().enabled = isAutoFlipVisible;
                autoFlipSwords.Add(autoFlipSword);
            }
        }
    }

    public void DestroyAutoFlipSwords()
    {
        foreach (GameObject autoFlipSword in autoFlipSwords)
        {
            Destroy(autoFlipSword);
        }
        // After the list is cleared, the next spawnAutoFlipSwords starts from an empty list.
        autoFlipSwords.Clear();
    }
}
