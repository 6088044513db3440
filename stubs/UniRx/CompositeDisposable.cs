// Stand-in for UniRx's CompositeDisposable and AddTo: a group of subscriptions disposed together.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> items = new List<IDisposable>();
        private bool isDisposed;

        /// <summary>Keeps the item; once this group is disposed, the item is disposed at once.</summary>
        public void Add(IDisposable item)
        {
            if (isDisposed)
            {
                item.Dispose();
                return;
            }
            items.Add(item);
        }

        /// <summary>Disposes the items and stays usable.</summary>
        public void Clear()
        {
            IDisposable[] current = items.ToArray();
            items.Clear();
            foreach (IDisposable item in current)
            {
                item.Dispose();
            }
        }

        /// <summary>Disposes the items; later additions are disposed at once.</summary>
        public void Dispose()
        {
            isDisposed = true;
            Clear();
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
