/*
 * Lazily creates one shared copy of a prefab loaded from Resources under the type's full name.
 * Instance triggers the load on first access, and a missing asset logs an error and leaves
 * Instance null.
 */
using UnityEngine;

public abstract class AssetSingleton<T> : BaseBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            TouchInstance();
            return _instance;
        }
    }

    private static void TouchInstance()
    {
        if (_instance != null) return;

        var instance = Resources.Load<T>(typeof(T).ToString());

        if (instance == null)
        {
            Debug.LogErrorFormat("Asset {0} não foi encontrado", typeof(T));
            return;
        }

        _instance = Instantiate(instance);
    }
}
