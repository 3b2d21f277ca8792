// Stand-in for MoreMountains Tools (MoreMountains.Tools): the MMEventManager event bus and its listener interface.
using System;
using System.Collections.Generic;

namespace MoreMountains.Tools {
    public interface MMEventListener<T> {
        void OnMMEvent(T e);
    }

    public static class MMEventManager {
        static readonly Dictionary<Type, List<object>> listeners = new Dictionary<Type, List<object>>();

        public static void AddListener<T>(MMEventListener<T> l) {
            if (!listeners.TryGetValue(typeof(T), out var list)) listeners[typeof(T)] = list = new List<object>();
            if (!list.Contains(l)) list.Add(l);
        }

        public static void RemoveListener<T>(MMEventListener<T> l) {
            if (listeners.TryGetValue(typeof(T), out var list)) list.Remove(l);
        }

        public static void TriggerEvent<T>(T e) {
            if (!listeners.TryGetValue(typeof(T), out var list)) return;
            foreach (MMEventListener<T> l in list.ToArray()) l.OnMMEvent(e);
        }
    }
}
