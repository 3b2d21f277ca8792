/*
 * Keeps named ObjectPooler clones as children. InitPool clones a pooler under this object and
 * throws on a repeated id. Spawn takes a pooled object by id and throws for an unknown one.
 * Despawn hides an object and moves it under this manager.
 */
using MoreMountains.Tools;
using System.Collections.Generic;
using UnityEngine;

namespace zendator {
    public class SpawningManager: Singleton<SpawningManager> {
        Dictionary<string, ObjectPooler> pools = new Dictionary<string, ObjectPooler>();

        public void InitPool(string id, ObjectPooler pool) {
            var clone = Instantiate<ObjectPooler>(pool, transform);
            pools.Add(id, clone);
        }

        public GameObject Spawn(string id) {
            return pools[id].GetPooledGameObject();
        }

        //Safer this way
        public void Despawn(GameObject geo)
        {
            geo.SetActive(false);
            geo.transform.parent = transform;
        }

    }
}
