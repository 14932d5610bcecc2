/*
 * Holds only the list of ground names, three by default.
 */
using UnityEngine;

public class GroundManager : MonoBehaviour
{
    public string[] groundNameList = { "Grass", "Sand", "Stone" };
}
