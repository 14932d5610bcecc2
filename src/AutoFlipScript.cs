/*
 * An empty marker component placed on each auto-flip sword that GameManager spawns.
 */
using UnityEngine;

public class AutoFlipScript : MonoBehaviour
{
}
