// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): plain components
// holding what the game's code sets and reads; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        void OnEnable()
        {
            current = this;
        }

        /// <summary>
        /// Whether this frame's tap (Engine.Tap) landed on a UI element.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return Engine.tappedOnUI;
        }
    }
}
