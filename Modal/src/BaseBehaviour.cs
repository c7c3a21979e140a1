/*
 * Base for scene behaviours that adds promise-based delays driven by the shared Promiser timer, so
 * callers can chain work with Then instead of coroutines.
 */
using Foundation.Databinding;
using RSG;
using UnityEngine;

public abstract class BaseBehaviour : ObservableBehaviour
{
    protected PromiseTimer promiseTimer { get { return Promiser.instance.promiseTimer; } }

    protected IPromise WaitFor(float time)
    {
        return Promiser.WaitFor(time);
    }

    protected IPromise WaitFor(float randomA, float randomB)
    {
        // Random.Range on floats picks a value between both bounds, so WaitFor(1, 3) waits
        // somewhere from one to three seconds.
        return WaitFor(Random.Range(randomA, randomB));
    }

    protected IPromise WaitUntil(System.Func<bool> predicate)
    {
        // The predicate is polled on each Promiser update, and the returned promise resolves the
        // first time it holds.
        return new Promise((action, reject) =>
        {
            Promiser.WaitUntil(t => predicate()).Then(action);
        });
    }

    protected IPromise WaitWhile(System.Func<bool> predicate)
    {
        return new Promise((action, reject) =>
        {
            Promiser.WaitWhile(t => predicate()).Then(action);
        });
    }
}
