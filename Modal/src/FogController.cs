/*
 * Three trigger components that turn scene fog on whenever a collider enters and, if onTrigger is
 * set, set the fog colour from fixed hue, saturation and brightness values.
 */
using UnityEngine;

public class fog4 : MonoBehaviour
{
    public bool onTrigger = true;

    private void OnTriggerEnter(Collider com)
    {
        if (onTrigger)
            RenderSettings.fogColor = Color.HSVToRGB(0.07f, 0.3f, 1);
        // Fog is switched on even when onTrigger is false; only the colour depends on it.
        RenderSettings.fog = true;
    }
}

public class fog5 : MonoBehaviour
{
    public bool onTrigger = true;

    private void OnTriggerEnter(Collider com)
    {
        if (onTrigger)
            RenderSettings.fogColor = Color.HSVToRGB(0.08f, 0.45f, 1);
        RenderSettings.fog = true;
    }
}

public class fog6 : MonoBehaviour
{
    public bool onTrigger = true;

    private void OnTriggerEnter(Collider com)
    {
        if (onTrigger)
            RenderSettings.fogColor = Color.HSVToRGB(0.744f, 0.54f, 1);
        RenderSettings.fog = true;
    }
}
