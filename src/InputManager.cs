using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reports taps on the UI, and idle time for the tutorial.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static event Action OnShowTutorial;
    public static event Action UIClick;

    public bool allowed = true;
    public bool tutorialAllowed = true;

    float idleTime;

    /// <summary>
    /// A tap resets the idle time; 5 idle seconds show the tutorial, then the count starts again.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            idleTime = 0;
            if (EventSystem.current.IsPointerOverGameObject())
            {
                UIClick?.Invoke();
            }
        }
        else
        {
            idleTime += Time.deltaTime;
            if (tutorialAllowed && idleTime >= 5)
            {
                idleTime = 0;
                OnShowTutorial?.Invoke();
            }
        }
    }
}
