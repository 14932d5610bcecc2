/*
 * Refreshes one sword shop card's level label. A bought sword shows "LVL n" from its saved level,
 * or "LVL 1" if none is saved, and an unbought sword shows a blank label.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card of the sword shop.
/// </summary>
public class SwordShopScript : MonoBehaviourHelper
{
    public int swordIndex;
    public Text levelText;

    public void init()
    {
        if (gameManager.shopManager.isSwordPurchased(swordIndex))
        {
            levelText.text = "LVL " + PlayerPrefs.GetInt(gameManager.shopManager.SwordNameArray[swordIndex] + Constants.SWORD_LEVEL, 1);
        }
        else
        {
            levelText.text = string.Empty;
        }
    }
}
