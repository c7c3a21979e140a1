// Stand-in for RSG's C-Sharp-Promise: non-generic promises and the PromiseTimer.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise
    {
        /// <summary>
        /// A callback that returns an IPromise of another type rejects the chained promise here
        /// with an InvalidCastException; RSG's Then accepts any IPromise.
        /// </summary>
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        void Done();
        void Done(Action onResolved);
        void Done(Action onResolved, Action<Exception> onRejected);
    }

    public class Promise : IPromise
    {
        bool settled;
        Exception error;
        readonly List<(Action res, Action<Exception> rej)> handlers = new List<(Action, Action<Exception>)>();

        public Promise() { }

        public Promise(Action<Action, Action<Exception>> resolver)
        {
            try { resolver(Resolve, Reject); }
            catch (Exception ex) { Reject(ex); }
        }

        public void Resolve() => Settle(null);
        public void Reject(Exception ex) => Settle(ex);

        void Settle(Exception ex)
        {
            if (settled) throw new InvalidOperationException("Promise already settled");
            settled = true;
            error = ex;
            foreach (var h in handlers) On(h.res, h.rej);
            handlers.Clear();
        }

        void On(Action res, Action<Exception> rej)
        {
            if (!settled) handlers.Add((res, rej));
            else if (error == null) res();
            else rej(error);
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            var p = new Promise();
            On(() =>
            {
                Promise next;
                try { next = (Promise)onResolved(); }
                catch (Exception ex) { p.Reject(ex); return; }
                next.On(p.Resolve, p.Reject);
            }, p.Reject);
            return p;
        }

        public IPromise Then(Action onResolved) => Then(() =>
        {
            onResolved();
            var p = new Promise();
            p.Resolve();
            return p;
        });

        public void Done(Action onResolved, Action<Exception> onRejected) => ((Promise)Then(onResolved)).On(() => { }, onRejected);
        /// <summary>
        /// A rejection that reaches this Done is rethrown on the stack that delivers it, inside
        /// Reject or the Done call itself; RSG instead raises Promise.UnhandledException.
        /// </summary>
        public void Done(Action onResolved) => Done(onResolved, ex => throw ex);
        public void Done() => Done(() => { });
    }

    /// <summary>
    /// This TimeData has no elapsedUpdates count, unlike RSG's.
    /// </summary>
    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }

    public class PromiseTimer
    {
        class Wait { public Promise promise = new Promise(); public Func<TimeData, bool> until; public TimeData time; }

        readonly List<Wait> waits = new List<Wait>();

        public IPromise WaitFor(float seconds) => WaitUntil(t => t.elapsedTime >= seconds);
        public IPromise WaitWhile(Func<TimeData, bool> predicate) => WaitUntil(t => !predicate(t));

        public IPromise WaitUntil(Func<TimeData, bool> predicate)
        {
            var w = new Wait { until = predicate };
            waits.Add(w);
            return w.promise;
        }

        public void Update(float deltaTime)
        {
            foreach (var w in waits.ToArray())
            {
                w.time.elapsedTime += deltaTime;
                w.time.deltaTime = deltaTime;
                bool met;
                try { met = w.until(w.time); }
                catch (Exception ex) { waits.Remove(w); w.promise.Reject(ex); continue; }
                if (!met) continue;
                waits.Remove(w);
                w.promise.Resolve();
            }
        }
    }
}
