/*
 * Holds only the list of background names, three by default.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public string[] backgroundNameList = { "Forest", "Desert", "Night" };
}
