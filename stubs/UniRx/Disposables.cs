// Stand-in for UniRx (Reactive Extensions for Unity): CompositeDisposable and AddTo.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx {
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public int Count { get { return items.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(IDisposable item) {
            if (disposed) item.Dispose();
            else items.Add(item);
        }

        public bool Remove(IDisposable item) {
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        public void Clear() {
            var all = items.ToArray();
            items.Clear();
            foreach (var d in all) d.Dispose();
        }

        public void Dispose() {
            disposed = true;
            Clear();
        }

        public bool Contains(IDisposable item) { return items.Contains(item); }
        public void CopyTo(IDisposable[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        public IEnumerator<IDisposable> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class DisposableExtensions {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable {
            if (gameObject == null) {
                disposable.Dispose();
                return disposable;
            }
            var holder = gameObject.GetComponent<DisposeOnDestroy>();
            if (holder == null) holder = gameObject.AddComponent<DisposeOnDestroy>();
            holder.disposables.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable {
            return AddTo(disposable, gameObjectComponent == null ? null : gameObjectComponent.gameObject);
        }
    }

    sealed class DisposeOnDestroy : MonoBehaviour {
        internal readonly CompositeDisposable disposables = new CompositeDisposable();

        void OnDestroy() { disposables.Dispose(); }
    }
}
