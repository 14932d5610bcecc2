/*
 * A skin is selected when its name plus the equipped suffix is saved as 1.
 */
using UnityEngine;

public class SkinsManager : MonoBehaviour
{
    public string[] skinsNameList = { "Classic", "Neon", "Gold" };

    public bool isSkinSelected(int index)
    {
        return PlayerPrefs.GetInt(skinsNameList[index] + Constants.IS_EQUIPPED) == 1;
    }
}
