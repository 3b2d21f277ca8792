/*
 * Spawns a prefab that follows this object on every enable except the first. The first OnEnable
 * only sets the shoot flag. Later enables instantiate the prefab, point its FolowObject at this
 * transform, and keep a reference so DestroySpawned can destroy it.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

namespace zendator
{
    public class SpawnOnEnable : MonoBehaviour
    {
        public GameObject prefab;
        GameObject spawned;
        bool shoot;

        // Use this for initialization
        void Start()
        {

        }

        void Init()
        {
            shoot = true;
            print("SHLSDHFLSDFHSLKDFHLKSDHF");
        }

        private void OnEnable()
        {
            if (!shoot)
            {
                Init();
                return;
            }

            var spawnedTmp = Instantiate(prefab);
            spawnedTmp.GetComponent<FolowObject>()._toFollow = transform;

            spawned = spawnedTmp;
        }

        public void DestroySpawned()
        {
            Destroy(spawned);
        }

    }

}
