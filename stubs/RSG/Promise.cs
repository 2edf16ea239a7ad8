// A small implementation of RSG promises (not served by NuGet) with what the game's services call:
// Resolve, Reject, Then and Catch. A rejection skips Then and reaches Catch, and an exception
// thrown in a Then handler rejects the promise that Then returned.
using System;
using System.Collections.Generic;

namespace RSG
{
    public enum PromiseState { Pending, Rejected, Resolved }

    public abstract class PromiseBase
    {
        private readonly List<Action> settled = new List<Action>();

        public PromiseState CurState { get; private set; }
        protected Exception rejection;

        protected void Settle(PromiseState state)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new InvalidOperationException($"Attempt to settle a promise that is already {CurState}.");
            }
            CurState = state;
            settled.ForEach(a => a());
            settled.Clear();
        }

        protected void OnSettled(Action action)
        {
            if (CurState == PromiseState.Pending) settled.Add(action); else action();
        }

        /// <summary>
        /// A rejection that no Catch handles stays stored and is never reported. RSG instead raises
        /// its Promise.UnhandledException event.
        /// </summary>
        public void Reject(Exception ex)
        {
            rejection = ex;
            Settle(PromiseState.Rejected);
        }

        protected Promise Chain(Action onResolved, Action<Exception> onRejected)
        {
            var next = new Promise();
            OnSettled(() =>
            {
                try
                {
                    if (CurState == PromiseState.Resolved)
                    {
                        onResolved?.Invoke();
                        next.Resolve();
                    }
                    else if (onRejected != null)
                    {
                        onRejected(rejection);
                        next.Resolve();
                    }
                    else
                    {
                        next.Reject(rejection);
                    }
                }
                catch (Exception ex)
                {
                    next.Reject(ex);
                }
            });
            return next;
        }

        public Promise Catch(Action<Exception> onRejected) => Chain(null, onRejected);
    }

    public class Promise : PromiseBase
    {
        public void Resolve() => Settle(PromiseState.Resolved);

        public Promise Then(Action onResolved) => Chain(onResolved, null);
    }

    public class Promise<T> : PromiseBase
    {
        private T value;

        public void Resolve(T value)
        {
            this.value = value;
            Settle(PromiseState.Resolved);
        }

        public Promise Then(Action<T> onResolved) => Chain(() => onResolved(value), null);
    }
}
