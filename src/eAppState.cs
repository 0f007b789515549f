/*
 * Unity entry point that forwards engine callbacks to cAppState. Awake destroys each GameObject
 * named with a "(singleton)" prefix, Start calls Launched, and pause changes map to Paused or
 * Resumed.
 */
using UnityEngine;

public class eAppState : MonoBehaviour
{
    void Awake ()
    {
        PreLaunched();
    }

    void Start ()
    {
        Singleton<cAppState>.Instance.Launched();
    }

    public void PreLaunched ()
    {
        GameObject[] objs = GameObject.FindObjectsOfType<GameObject>();
        for (int i = 0; i < objs.Length; i++)
            if (objs[i].name.StartsWith("(singleton)"))
                Destroy(objs[i]);
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
            Singleton<cAppState>.Instance.Paused();
        else
            Singleton<cAppState>.Instance.Resumed();
    }
}
