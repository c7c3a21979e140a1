using UnityEngine;

public class ApplyingSlowMotion: MonoBehaviour
{
    public System.Action callback;

    public string identifier = string.Empty;
    public float delay = 1f;

    /// the desired duration of the freeze
    public float desiredFreezeDuration = 5f;
    /// the desired timeScale when freezing
    public float desiredTimeScale = 0.5f;
    /// the time scale for ending freeze
    public float desiredEndTimeScale = 1f;

    /// <summary>
    /// Asks once, at start, for the freeze using the current field values. Later changes to the
    /// fields have no effect.
    /// </summary>
    void Start ()
    {
        SlowMotionController.AddSlowMotion (desiredFreezeDuration, desiredTimeScale,
                                            delay);
    }
}
