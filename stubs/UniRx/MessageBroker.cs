// Stand-in for UniRx's MessageBroker: delivers each published message to the current subscribers of its exact type.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public interface IMessageBroker
    {
        void Publish<T>(T message);

        IObservable<T> Receive<T>();
    }

    public class MessageBroker : IMessageBroker
    {
        public static readonly IMessageBroker Default = new MessageBroker();

        private readonly Dictionary<Type, List<object>> observers = new Dictionary<Type, List<object>>();

        static MessageBroker()
        {
            // Tests start with no subscribers.
            EngineLoop.Resetting += ((MessageBroker)Default).observers.Clear;
        }

        private MessageBroker()
        {
        }

        /// <summary>
        /// UniRx's broker locks its subscriber table while publishing and subscribing; this stub
        /// takes no lock.
        /// </summary>
        public void Publish<T>(T message)
        {
            if (!observers.TryGetValue(typeof(T), out List<object> list))
            {
                return;
            }
            // A subscriber may subscribe or unsubscribe while the message is delivered.
            foreach (object item in list.ToArray())
            {
                if (list.Contains(item))
                {
                    ((IObserver<T>)item).OnNext(message);
                }
            }
        }

        public IObservable<T> Receive<T>()
        {
            return new Receiver<T>(this);
        }

        private sealed class Receiver<T> : IObservable<T>
        {
            private readonly MessageBroker broker;

            public Receiver(MessageBroker broker)
            {
                this.broker = broker;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                if (!broker.observers.TryGetValue(typeof(T), out List<object> list))
                {
                    list = new List<object>();
                    broker.observers[typeof(T)] = list;
                }
                list.Add(observer);
                return new Subscription(list, observer);
            }
        }

        private sealed class Subscription : IDisposable
        {
            private readonly List<object> list;
            private readonly object observer;

            public Subscription(List<object> list, object observer)
            {
                this.list = list;
                this.observer = observer;
            }

            public void Dispose()
            {
                list.Remove(observer);
            }
        }
    }
}
