/*
 * Activates or deactivates a target object once at Awake, depending on whether the running
 * platform is among the selected flags. It can also require a debug build.
 */
using System;
using UnityEngine;

public class PlatformContentSwitch : MonoBehaviour
{
    [Flags]
    public enum Platforms
    {
        /// <summary>
        /// Bit flags let several platforms be combined, e.g. PC | Mobile is 6.
        /// </summary>
        Editor = 1 << 0,
        PC = 1 << 1,
        Mobile = 1 << 2,
        Console = 1 << 3
    }

    [EnumFlags]
    public Platforms platforms;

    public bool debugBuildOnly;

    [Space]
    public GameObject target;

    void Awake()
    {
        if (target == null)
        {
            return;
        }

        bool isValid;

        if (Application.isEditor)
        {
            // In the editor, either Editor or PC counts as a match.
            isValid = platforms.Has(Platforms.Editor) || platforms.Has(Platforms.PC);
        }
        else if (Application.isConsolePlatform)
        {
            isValid = platforms.Has(Platforms.Console);
        }
        else
        {
            // Any non-console build that isn't mobile is treated as PC.
            isValid = platforms.Has(Application.isMobilePlatform ? Platforms.Mobile : Platforms.PC);
        }

        if (debugBuildOnly)
        {
            isValid = isValid && Debug.isDebugBuild;
        }

        target.SetActive(isValid);
    }
}
