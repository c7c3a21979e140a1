/*
 * Gives subclasses a single instance through Instance, found in the scene or created when first
 * requested. CheckInstance destroys a duplicate component, not its GameObject, and returns false.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T>: MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType (typeof(T));
                if (instance == null)
                {
                    // With none in the scene, a new GameObject named after the type hosts it.
                    instance = new GameObject (typeof(T).ToString ()).AddComponent<T>();
                }
            }

            return instance;
        }
    }

    protected bool CheckInstance ()
    {
        if (this == Instance)
        {
            return true;
        }

        Destroy (this);
        return false;
    }
}
