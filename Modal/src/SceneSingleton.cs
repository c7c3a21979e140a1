/*
 * Caches the first scene object of type T found on first access; while none exists, every later
 * access searches again.
 */
using UnityEngine;

public class SceneSingleton<T> : BaseBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get { return TouchInstance(); }
    }

    private static T TouchInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<T>();
        }

        return _instance;
    }
}
