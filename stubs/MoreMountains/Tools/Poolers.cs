// Stand-in for MoreMountains Tools (MoreMountains.Tools): object poolers. A pool is filled on Start (or on first
// use); an inactive pooled object is handed out again, and an expandable pool grows when all are in use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MoreMountains.Tools {
    public abstract class ObjectPooler : MonoBehaviour {
        protected bool _filled;

        public abstract GameObject GetPooledGameObject();

        protected abstract void FillObjectPool();

        /// <summary>
        /// This stub fills the pool on Start, or on the first request if that comes earlier,
        /// whereas MoreMountains' object poolers fill theirs in Awake.
        /// </summary>
        void Start() => EnsureFilled();

        protected GameObject AddOne(GameObject prefab) {
            var obj = Instantiate(prefab);
            obj.name = prefab.name;
            obj.SetActive(false);
            return obj;
        }

        protected void EnsureFilled() {
            if (!_filled) FillObjectPool();
            _filled = true;
        }
    }

    public class SimpleObjectPooler : ObjectPooler {
        public GameObject GameObjectToPool;
        public int PoolSize = 20;
        public bool PoolCanExpand = true;

        protected List<GameObject> _pooledGameObjects = new List<GameObject>();

        protected override void FillObjectPool() {
            if (GameObjectToPool == null) return;
            for (int i = 0; i < PoolSize; i++) _pooledGameObjects.Add(AddOne(GameObjectToPool));
        }

        public override GameObject GetPooledGameObject() {
            EnsureFilled();
            _pooledGameObjects.RemoveAll(o => o == null);
            var free = _pooledGameObjects.FirstOrDefault(o => !o.activeSelf);
            if (free != null || !PoolCanExpand || GameObjectToPool == null) return free;
            free = AddOne(GameObjectToPool);
            _pooledGameObjects.Add(free);
            return free;
        }
    }

    [Serializable]
    public class MultipleObjectPoolerObject {
        public GameObject GameObjectToPool;
        public int PoolSize;
        public bool PoolCanExpand = true;
    }

    public class MultipleObjectPooler : ObjectPooler {
        public List<MultipleObjectPoolerObject> Pool = new List<MultipleObjectPoolerObject>();

        protected List<GameObject> _pooledGameObjects = new List<GameObject>();

        protected override void FillObjectPool() {
            foreach (var entry in Pool.Where(e => e.GameObjectToPool != null))
                for (int i = 0; i < entry.PoolSize; i++) _pooledGameObjects.Add(AddOne(entry.GameObjectToPool));
        }

        public override GameObject GetPooledGameObject() {
            EnsureFilled();
            _pooledGameObjects.RemoveAll(o => o == null);
            int count = _pooledGameObjects.Count;
            // This stub always starts the search at a random index, whereas MoreMountains'
            // MultipleObjectPooler picks objects by a configurable pooling method, either in order
            // or at random.
            int start = count > 0 ? UnityEngine.Random.Range(0, count) : 0;
            for (int i = 0; i < count; i++) {
                var obj = _pooledGameObjects[(start + i) % count];
                if (!obj.activeSelf) return obj;
            }
            var expandable = Pool.Where(e => e.PoolCanExpand && e.GameObjectToPool != null).ToList();
            if (expandable.Count == 0) return null;
            var chosen = expandable[UnityEngine.Random.Range(0, expandable.Count)];
            var added = AddOne(chosen.GameObjectToPool);
            _pooledGameObjects.Add(added);
            return added;
        }
    }
}
