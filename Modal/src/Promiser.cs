/*
 * Owns one PromiseTimer and advances it every frame; the static helpers route all delayed promises
 * through it, creating a "Promiser" GameObject on first use.
 */
using UnityEngine;
using RSG;
using System;

public class Promiser : MonoBehaviour
{
    private static Promiser _Instance;
    public static Promiser instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GameObject("Promiser", typeof(Promiser)).GetComponent<Promiser>();
            }

            return _Instance;
        }
    }

    public readonly PromiseTimer promiseTimer = new PromiseTimer();

    void Update()
    {
        // Time.deltaTime is scaled, so waits stretch or stop with Time.timeScale; at timeScale 0
        // no WaitFor resolves.
        promiseTimer.Update(Time.deltaTime);
    }

    public static IPromise WaitFor(float time)
    {
        return instance.promiseTimer.WaitFor(time);
    }

    public static IPromise WaitUntil(Func<TimeData, bool> predicate)
    {
        return instance.promiseTimer.WaitUntil(predicate);
    }

    public static IPromise WaitWhile(Func<TimeData, bool> predicate)
    {
        return instance.promiseTimer.WaitWhile(predicate);
    }
}
