using System;
using System.Collections.Generic;

namespace Default.Utils
{
    /// <summary>
    /// A list of listeners. Invoke calls each in the order added, and a listener may remove itself or
    /// another while it runs. Adding a listener that is already in the list does nothing.
    /// </summary>
    public abstract class EventBase<TListener> where TListener : Delegate
    {
        protected readonly List<TListener> listeners = new List<TListener>();

        public void AddListener(TListener listener)
        {
            if (!listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public void RemoveListener(TListener listener)
        {
            listeners.Remove(listener);
        }
    }

    public class Event<T> : EventBase<Action<T>>
    {
        public void Invoke(T arg)
        {
            foreach (Action<T> listener in listeners.ToArray()) listener(arg);
        }
    }

    public class Event<T1, T2> : EventBase<Action<T1, T2>>
    {
        public void Invoke(T1 arg1, T2 arg2)
        {
            foreach (Action<T1, T2> listener in listeners.ToArray()) listener(arg1, arg2);
        }
    }

    public class Event<T1, T2, T3> : EventBase<Action<T1, T2, T3>>
    {
        public void Invoke(T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (Action<T1, T2, T3> listener in listeners.ToArray()) listener(arg1, arg2, arg3);
        }
    }
}
