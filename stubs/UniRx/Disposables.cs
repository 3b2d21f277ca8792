// Stand-in for UniRx (Reactive Extensions for Unity): CompositeDisposable and AddTo.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx {
    public sealed class CompositeDisposable : IDisposable {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public void Add(IDisposable item) {
            if (disposed) item.Dispose();
            else items.Add(item);
        }

        public void Dispose() {
            disposed = true;
            var all = items.ToArray();
            items.Clear();
            foreach (var d in all) d.Dispose();
        }
    }

    public static class DisposableExtensions {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable {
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
