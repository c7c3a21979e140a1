using System.Collections;
using UnityEngine;

/// <summary>
/// After delay seconds Time.timeScale becomes timeScale, and after duration more seconds it is back
/// to 1. Both are counted in real time, so the slow motion does not stretch its own length.
/// </summary>
public class SlowMotionController : MonoBehaviour
{
    public static void AddSlowMotion(float duration, float timeScale, float delay)
    {
        var controller = new GameObject("SlowMotionController", typeof(SlowMotionController)).GetComponent<SlowMotionController>();
        controller.StartCoroutine(controller.PerformSlowMotion(duration, timeScale, delay));
    }

    IEnumerator PerformSlowMotion(float duration, float timeScale, float delay)
    {
        for (float t = 0; t < delay; t += Time.unscaledDeltaTime)
            yield return null;

        Time.timeScale = timeScale;

        for (float t = 0; t < duration; t += Time.unscaledDeltaTime)
            yield return null;

        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
