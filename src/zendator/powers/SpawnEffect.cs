using UnityEngine;

namespace zendator.powers {
    /// <summary>
    /// Spawns the power's visual effect where this object is.
    /// </summary>
    public class SpawnEffect: MonoBehaviour {
        public GameObject effect;

        public void Spawn() {
            Instantiate(effect).transform.position = transform.position;
        }
    }
}
