using UnityEngine;

/// <summary>
/// Base for scripts that reach the scene's GameManager; it is found once and kept.
/// </summary>
public class MonoBehaviourHelper : MonoBehaviour
{
    GameManager _gameManager;

    public GameManager gameManager
    {
        get
        {
            if (!_gameManager)
            {
                _gameManager = FindObjectOfType<GameManager>();
            }
            return _gameManager;
        }
    }
}
