// Stand-in for LeanTween: Text colour tweens on scaled time, advanced by a hidden object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal Text text;
    internal Color from, to;
    internal float time, elapsed;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr textColor(RectTransform rectTransform, Color to, float time)
    {
        if (runner == null)
        {
            var host = new GameObject("~LeanTween", typeof(LeanTween));
            DontDestroyOnLoad(host);
            runner = host.GetComponent<LeanTween>();
        }
        var text = rectTransform.GetComponent<Text>();
        var d = new LTDescr { text = text, from = text.color, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    void Update()
    {
        foreach (var d in tweens.ToArray())
        {
            if (d.text == null)
            {
                tweens.Remove(d);
                continue;
            }
            d.elapsed += Time.deltaTime;
            float t = d.elapsed >= d.time ? 1 : d.elapsed / d.time;
            d.text.color = Color.Lerp(d.from, d.to, t);
            if (t < 1) continue;
            tweens.Remove(d);
            d.onComplete?.Invoke();
        }
    }
}
