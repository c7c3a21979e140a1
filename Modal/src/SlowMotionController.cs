using System.Collections;
using UnityEngine;

/// <summary>
/// After delay seconds Time.timeScale becomes timeScale, and after duration more seconds, or when
/// destroyed sooner, it is back to 1. Both are counted in real time, so the slow motion does not
/// stretch its own length. A paused game (time scale 0) is left alone, and time goes back to 1 only
/// while the time scale is still the one this slow motion set.
/// </summary>
public class SlowMotionController : MonoBehaviour
{
    float? m_TimeScale;

    public static void AddSlowMotion(float duration, float timeScale, float delay)
    {
        var controller = new GameObject("SlowMotionController", typeof(SlowMotionController)).GetComponent<SlowMotionController>();
        controller.StartCoroutine(controller.PerformSlowMotion(duration, timeScale, delay));
    }

    IEnumerator PerformSlowMotion(float duration, float timeScale, float delay)
    {
        for (float t = 0; t < delay; t += Time.unscaledDeltaTime)
            yield return null;

        if (Time.timeScale != 0)
        {
            m_TimeScale = timeScale;
            Time.timeScale = timeScale;
        }

        for (float t = 0; t < duration; t += Time.unscaledDeltaTime)
            yield return null;

        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (Time.timeScale == m_TimeScale)
            Time.timeScale = 1;
    }
}
