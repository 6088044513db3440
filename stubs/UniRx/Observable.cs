// Stand-in for UniRx's Observable timers and Subscribe: Timer and TimerFrame run on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        private static readonly List<PendingTimer> timers = new List<PendingTimer>();

        static Observable()
        {
            EngineLoop.Updated += Update;
            EngineLoop.Resetting += timers.Clear;
        }

        /// <summary>Emits 0 and completes once dueTime of game time has passed after Subscribe.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return new TimerObservable(dueTime.TotalSeconds, 0);
        }

        /// <summary>Emits 0 and completes after dueTimeFrameCount frames from Subscribe.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount)
        {
            return new TimerObservable(0, dueTimeFrameCount);
        }

        private static void Update(float deltaTime)
        {
            // Timers started by a callback during this pass count from the next frame.
            foreach (PendingTimer timer in timers.ToArray())
            {
                if (!timers.Contains(timer))
                {
                    continue;
                }
                timer.seconds -= deltaTime;
                timer.frames--;
                if (timer.seconds <= 0 && timer.frames <= 0)
                {
                    timers.Remove(timer);
                    timer.observer.OnNext(0L);
                    timer.observer.OnCompleted();
                }
            }
        }

        private sealed class TimerObservable : IObservable<long>
        {
            private readonly double seconds;
            private readonly int frames;

            public TimerObservable(double seconds, int frames)
            {
                this.seconds = seconds;
                this.frames = frames;
            }

            public IDisposable Subscribe(IObserver<long> observer)
            {
                PendingTimer timer = new PendingTimer { observer = observer, seconds = seconds, frames = frames };
                timers.Add(timer);
                return timer;
            }
        }

        private sealed class PendingTimer : IDisposable
        {
            public IObserver<long> observer;
            public double seconds;
            public int frames;

            public void Dispose()
            {
                timers.Remove(this);
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext));
        }

        private sealed class ActionObserver<T> : IObserver<T>
        {
            private readonly Action<T> onNext;

            public ActionObserver(Action<T> onNext)
            {
                this.onNext = onNext;
            }

            public void OnNext(T value)
            {
                onNext(value);
            }

            public void OnError(Exception error)
            {
                throw error;
            }

            public void OnCompleted()
            {
            }
        }
    }
}
