/*
 * Shows a countdown by updating an image fill and a number on every timer tick until the time
 * drops below zero, and then destroys the shared instance.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class Countdown : AssetSingleton<Countdown>
{
    [SerializeField]
    Image m_Image;

    [SerializeField]
    Text m_Text;

    public static IPromise Count(float time)
    {
        return Instance.PerformCount(time).Then(() =>
        {
            Destroy(Instance.gameObject);
        });
    }

    IPromise PerformCount(float time)
    {
        return promiseTimer.WaitWhile(data =>
        {
            // Repeat keeps the fractional part for the fill: at 2.3 seconds the fill is 0.3 and
            // the text shows 2.
            m_Image.fillAmount = Mathf.Repeat(time, 1);
            m_Text.text = Mathf.RoundToInt(time).ToString();

            time -= data.deltaTime;

            return time >= 0;
        });
    }

    void OnEnable()
    {
        // Moving it to the last sibling makes it draw above the other UI under the same parent.
        transform.SetAsLastSibling();
    }
}
