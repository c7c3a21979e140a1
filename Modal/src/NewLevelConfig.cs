/*
 * Persists per-level progress by storing time left and a finished flag as JSON in PlayerPrefs
 * under the asset name. A first level draws its bonus time from its own starting time, and any
 * other level from the previous level's total in Database.instance.LevelConfigs. Load first loads
 * earlier levels recursively, then reads its own data. Save rewrites its entry and reloads every
 * config so the chained bonuses are refreshed. Changes raise property notifications for data
 * binding.
 */
using System;
using System.Linq;
using Foundation.Databinding;
using SimpleJSON;
using UnityEngine;
using UnityQuery;

[CreateAssetMenu]
public class NewLevelConfig : ObservableScriptableObject
{
    [SerializeField, Name("Primeira fase")]
    bool firstLevel;

    [SerializeField, Name("Somente compradores")]
    bool paidOnly;


    [SerializeField, Name("Tempo inicial")]
    float initialTime;

    bool m_finalized;
    float m_timeLeft;

    float m_previousLevelTimeLeft;

    /// <summary>
    /// Strips "(Clone)" so instantiated copies read and write the same PlayerPrefs key as the
    /// asset.
    /// </summary>
    public new string name { get { return base.name.Replace("(Clone)", string.Empty); } }

    /// <summary>
    /// A first level with initialTime 30 has a bonus of 30; a later level's bonus is the previous
    /// level's totalTimeLeft at its last Load.
    /// </summary>
    public float bonusTime { get { return firstLevel ? initialTime : m_previousLevelTimeLeft; } }

    public bool isFirstLevel
    {
        get { return firstLevel; }
        set { }
    }

    public bool isPaidOnly
    {
        get { return paidOnly; }
        set { }
    }

    public bool finalized
    {
        get { return m_finalized; }
        set
        {
            if (m_finalized == value)
            {
                return;
            }

            m_finalized = value;

            NotifyProperty("finalized", value);
            Save();
        }
    }

    public float totalTimeLeft
    {
        get { return m_timeLeft + bonusTime; }
        set
        {
            // With bonus 30, setting a total of 50 stores timeLeft 20.
            timeLeft = value - bonusTime;
        }
    }

    public float timeLeft
    {
        get { return m_timeLeft; }

        set
        {
            // Near-equal values skip the write, the save and the notifications.
            if (Mathf.Approximately(m_timeLeft, value)) return;

            // Clamped so totalTimeLeft never drops below zero: with bonus 30, setting -40 stores
            // -30.
            m_timeLeft = Mathf.Max(value, -bonusTime);

            Save();

            NotifyProperty("timeLeft", m_timeLeft);
            NotifyProperty("totalTimeLeft", totalTimeLeft);
        }
    }

    public void Reset()
    {
        timeLeft = 0;
        finalized = false;

        Save();
    }

    public void Load()
    {
        //Se eu não for a primeira fase, faz o load dela primeiro
        if (!firstLevel)
        {
            var configs = Database.instance.LevelConfigs;

            var index = -1;

            for (var n = 0; n < configs.Count; n++)
            {
                if (configs[n] == this)
                {
                    index = n;
                    break;
                }
            }

            // Only a level with an earlier entry inherits; one at index 0 or not found keeps its
            // current previous-level value.
            if (index > 0)
            {
                configs[index - 1].Load();

                m_previousLevelTimeLeft = configs[index - 1].totalTimeLeft;
            }
        }

        if (PlayerPrefs.HasKey(name))
        {
            var data = JSON.Parse(PlayerPrefs.GetString(name));

            // These assignments go through the property setters, so loading also clamps, notifies
            // and saves.
            timeLeft = data["timeLeft"].AsFloat;
            finalized = data["finalized"].AsBool;
        }
    }

    public void Save()
    {
        var node = new JSONClass();

        // Values are written as strings and read back in Load with AsFloat and AsBool.
        node["timeLeft"] = timeLeft.ToString();
        node["finalized"] = finalized.ToString();

        PlayerPrefs.SetString(name, node.ToString());

        //reload all values
        foreach (var config in Database.instance.LevelConfigs)
        {
            config.Load();
        }
    }

    public void Save(float _totalTimeLeft, bool _finalized)
    {
        finalized = _finalized;
        totalTimeLeft = _totalTimeLeft;

        Save();
    }
}
