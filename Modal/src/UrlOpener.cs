/*
 * Opens a web address through the platform, either the inspector-set url or one passed in, e.g.
 * from a UI button.
 */
using UnityEngine;

public class UrlOpener : MonoBehaviour
{
    public string url;

    public void Open()
    {
        Application.OpenURL(url);
    }

    public void Open(string url)
    {
        Application.OpenURL(url);
    }
}
