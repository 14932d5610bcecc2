using UnityEngine;

/// <summary>
/// The tutorial's component; the tutorial turns it on and off.
/// </summary>
public class TutorialManager : MonoBehaviour
{
}
