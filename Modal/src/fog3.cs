/*
 * On any trigger entry enables scene fog; with onTrigger set it also replaces the fog color.
 */
using UnityEngine;

public class fog3 : MonoBehaviour
{
    public bool onTrigger = true;

    private void OnTriggerEnter(Collider com)
    {
        if (onTrigger)
        {
            RenderSettings.fogColor = Color.HSVToRGB(0.025f, 0.7f, 1.0f);
        }
        RenderSettings.fog = true;
    }
}
