/*
 * Stand-in for UniRx: Observable.Timer calls its subscriber once, on the frame loop, after that
 * much simulated time; Subscribe returns an IDisposable that cancels it. Pending timers belong to
 * a MainThreadDispatcher object, made on first use and kept across scene loads; destroying that
 * object drops what is pending, and the next timer makes a new one. AddTo(component) disposes a
 * subscription when the component's object is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) { return new TimerObservable(dueTime); }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        private class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            public ActionObserver(Action<T> onNext) { this.onNext = onNext; }
            public void OnNext(T value) { onNext(value); }
            /// <summary>
            /// Logs the error here; in UniRx, Subscribe with only onNext rethrows it instead.
            /// </summary>
            public void OnError(Exception error) { Debug.LogException(error); }
            public void OnCompleted() { }
        }
    }

    public static class DisposableExtensions
    {
        public static IDisposable AddTo(this IDisposable disposable, Component component)
        {
            component.gameObject.AddComponent<ObservableDestroyTrigger>().disposable = disposable;
            return disposable;
        }
    }

    internal class ObservableDestroyTrigger : MonoBehaviour
    {
        internal IDisposable disposable;
        private void OnDestroy() { disposable.Dispose(); }
    }

    internal class TimerObservable : IObservable<long>
    {
        private readonly TimeSpan dueTime;
        public TimerObservable(TimeSpan dueTime) { this.dueTime = dueTime; }

        public IDisposable Subscribe(IObserver<long> observer)
        {
            return MainThreadDispatcher.Current().Schedule(Engine.Time + (float)dueTime.TotalSeconds, observer);
        }
    }

    public class MainThreadDispatcher : MonoBehaviour
    {
        private class Pending : IDisposable
        {
            public float due;
            public IObserver<long> observer;
            public bool cancelled;
            public void Dispose() { cancelled = true; }
        }

        private static MainThreadDispatcher current;
        private readonly List<Pending> pending = new List<Pending>();

        static MainThreadDispatcher()
        {
            Engine.AfterUpdate += () => { if (current != null) current.Tick(); };
        }

        internal static MainThreadDispatcher Current()
        {
            if (current == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                current = go.AddComponent<MainThreadDispatcher>();
                DontDestroyOnLoad(go);
            }
            return current;
        }

        internal IDisposable Schedule(float due, IObserver<long> observer)
        {
            var p = new Pending { due = due, observer = observer };
            pending.Add(p);
            return p;
        }

        private void Tick()
        {
            foreach (Pending p in pending.Where(p => p.due <= Engine.Time + 1e-4f).ToList())
            {
                pending.Remove(p);
                if (p.cancelled || this == null) continue;
                try
                {
                    p.observer.OnNext(0);
                    p.observer.OnCompleted();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
