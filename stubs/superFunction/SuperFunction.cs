// Stand-in for superFunction.SuperFunction (a small Unity utility library): an event bus keyed
// by GameObject and event name, written from the game's calls. Each handler gets its listener's
// index first; ref arguments may be changed by the handlers and are read back by the dispatcher.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace superFunction
{
    /// <summary>
    /// Keeps listeners per GameObject and event name in the order they were added, each with an
    /// index from one counter shared by all targets and events, so indexes never repeat within the
    /// instance. A dispatch walks a copy of that list and calls a listener only when its delegate
    /// type is exactly the one matching the overload and type arguments used, skipping the rest. A
    /// ref argument passes through the handlers in turn, so each sees the changes made by earlier
    /// ones. The return value tells whether any handler ran.
    /// </summary>
    public class SuperFunction
    {
        public delegate void Handler0(int index);

        public delegate void Handler1<T>(int index, T a);

        public delegate void HandlerRef1<T>(int index, ref T a);

        public delegate void HandlerRef2<T, U>(int index, ref T a, U b);

        public delegate void HandlerRef3<T, U, V>(int index, ref T a, U b, V c);

        private class Listener
        {
            public int index;
            public Delegate handler;
        }

        private static SuperFunction _instance;

        public static SuperFunction Instance
        {
            get { return _instance ?? (_instance = new SuperFunction()); }
        }

        private readonly Dictionary<GameObject, Dictionary<string, List<Listener>>> _listeners =
            new Dictionary<GameObject, Dictionary<string, List<Listener>>>();

        private int _nextIndex;

        private int Add(GameObject target, string eventName, Delegate handler)
        {
            Dictionary<string, List<Listener>> byName;
            if (!_listeners.TryGetValue(target, out byName))
            {
                byName = new Dictionary<string, List<Listener>>();
                _listeners[target] = byName;
            }
            List<Listener> list;
            if (!byName.TryGetValue(eventName, out list))
            {
                list = new List<Listener>();
                byName[eventName] = list;
            }
            int index = _nextIndex++;
            list.Add(new Listener { index = index, handler = handler });
            return index;
        }

        /// <summary>
        /// The listeners of the event, in the order they were added (a copy).
        /// </summary>
        private List<Listener> Get(GameObject target, string eventName)
        {
            Dictionary<string, List<Listener>> byName;
            List<Listener> list;
            if (target != null && _listeners.TryGetValue(target, out byName) && byName.TryGetValue(eventName, out list))
            {
                return new List<Listener>(list);
            }
            return new List<Listener>();
        }

        public int AddEventListener(GameObject target, string eventName, Handler0 handler)
        {
            return Add(target, eventName, handler);
        }

        public int AddEventListener<T>(GameObject target, string eventName, Handler1<T> handler)
        {
            return Add(target, eventName, handler);
        }

        public int AddEventListener<T>(GameObject target, string eventName, HandlerRef1<T> handler)
        {
            return Add(target, eventName, handler);
        }

        public int AddEventListener<T, U>(GameObject target, string eventName, HandlerRef2<T, U> handler)
        {
            return Add(target, eventName, handler);
        }

        public int AddEventListener<T, U, V>(GameObject target, string eventName, HandlerRef3<T, U, V> handler)
        {
            return Add(target, eventName, handler);
        }

        /// <summary>
        /// Removes every listener of the event on the target.
        /// </summary>
        public void RemoveEventListener(GameObject target, string eventName)
        {
            Dictionary<string, List<Listener>> byName;
            if (target != null && _listeners.TryGetValue(target, out byName))
            {
                byName.Remove(eventName);
                if (byName.Count == 0)
                {
                    _listeners.Remove(target);
                }
            }
        }

        /// <summary>
        /// Calls the event's argument-less listeners; true if any ran.
        /// </summary>
        public bool DispatchEvent(GameObject target, string eventName)
        {
            bool ran = false;
            foreach (var l in Get(target, eventName))
            {
                var h = l.handler as Handler0;
                if (h != null)
                {
                    h(l.index);
                    ran = true;
                }
            }
            return ran;
        }

        public bool DispatchEvent<T>(GameObject target, string eventName, T a)
        {
            bool ran = false;
            foreach (var l in Get(target, eventName))
            {
                var h = l.handler as Handler1<T>;
                if (h != null)
                {
                    h(l.index, a);
                    ran = true;
                }
            }
            return ran;
        }

        public bool DispatchEvent<T>(GameObject target, string eventName, ref T a)
        {
            bool ran = false;
            foreach (var l in Get(target, eventName))
            {
                var h = l.handler as HandlerRef1<T>;
                if (h != null)
                {
                    h(l.index, ref a);
                    ran = true;
                }
            }
            return ran;
        }

        public bool DispatchEvent<T, U>(GameObject target, string eventName, ref T a, U b)
        {
            bool ran = false;
            foreach (var l in Get(target, eventName))
            {
                var h = l.handler as HandlerRef2<T, U>;
                if (h != null)
                {
                    h(l.index, ref a, b);
                    ran = true;
                }
            }
            return ran;
        }

        public bool DispatchEvent<T, U, V>(GameObject target, string eventName, ref T a, U b, V c)
        {
            bool ran = false;
            foreach (var l in Get(target, eventName))
            {
                var h = l.handler as HandlerRef3<T, U, V>;
                if (h != null)
                {
                    h(l.index, ref a, b, c);
                    ran = true;
                }
            }
            return ran;
        }
    }
}
