/*
 * Binds the settings panel to the values stored in GameConfig. Each property reads from
 * GameConfig, and its setter writes back and raises NotifyProperty so that bound UI refreshes.
 * Only the controller type ignores a value equal to the current one, while the volumes notify on
 * every set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class ConfigUI : SceneSingleton<ConfigUI>
{
    [SerializeField]
    AudioMixer audioMixer;

    [SerializeField]
    GameObject parentConfigUI;

    /// <summary>
    /// Open state is simply whether the panel object is active; Reset points it at this GameObject.
    /// </summary>
    public bool isOpen { get { return parentConfigUI.activeSelf; } }

    #region Música
    public float musicVolume
    {
        get { return GameConfig.musicVol; }
        set
        {
            GameConfig.musicVol = value;
            NotifyProperty("musicVolume", value);
        }
    }
    #endregion

    #region sfx

    public float sfxVolume
    {
        get { return GameConfig.sfxVol; }
        set
        {
            GameConfig.sfxVol = value;
            NotifyProperty("sfxVolume", value);
        }
    }

    #endregion

    [Expose]
    #region Controller
    public ControllerType controllerType
    {
        get { return GameConfig.controllerType; }
        set
        {
            if (GameConfig.controllerType == value)
            {
                return;
            }

            GameConfig.controllerType = value;
            NotifyProperty("controllerType", value);
        }
    }
    #endregion

    public void SetControllerType(string controllerName)
    {
        // Parses the name case-insensitively, so "keyboard" and "Keyboard" match the same member;
        // a name with no matching member makes Enum.Parse throw.
        controllerType = (ControllerType)Enum.Parse(typeof(ControllerType), controllerName, true);
    }

    public Database database
    {
        get { return Database.instance; }
    }

    #region DEBUG
    public void ClearConfigs()
    {
        // Deletes the stored preference keys, and the key strings have to match the ones
        // GameConfig saves under.
        PlayerPrefs.DeleteKey("controllerType");
        PlayerPrefs.DeleteKey("musicVol");
        PlayerPrefs.DeleteKey("sfxVol");
    }

    public void ClearLevelConfigs()
    {
        Database.instance.LevelConfigs.Each(config => config.Reset());
    }

    void Reset()
    {
        parentConfigUI = gameObject;
    }
    #endregion
}
