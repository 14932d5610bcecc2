using System.Collections;
using UnityEngine;

/// <summary>
/// Lives on the rolling-item spawn point and spawns a roll under it every 3 seconds.
/// </summary>
public class RollManager : MonoBehaviour
{
    Coroutine spawning;

    void Start()
    {
        startSpawningRolls();
    }

    public void startSpawningRolls()
    {
        stopSpawningRolls();
        spawning = StartCoroutine(spawnRolls());
    }

    public void stopSpawningRolls()
    {
        if (spawning != null)
        {
            StopCoroutine(spawning);
            spawning = null;
        }
    }

    IEnumerator spawnRolls()
    {
        while (true)
        {
            yield return new WaitForSeconds(3);
            new GameObject("Roll").transform.SetParent(transform);
        }
    }
}
