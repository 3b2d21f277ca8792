/*
 * When the trigger fires, launches four pooled objects upward from SpawnPoint at 0, 1, 2 and 3
 * seconds, invoking evtSpawn before each one. With spawnOnce set, later triggers do nothing until
 * Reset clears hasSpawned.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tactical;

namespace zendator
{
	public class SpawnWhenHit : TriggerBase
	{
		public SimpleObjectPooler pool;
		public GameObject SpawnPoint;

		public int spawnAmmount = 0;
		bool hasSpawned;
		public UnityEngine.Events.UnityEvent evtSpawn;
		public bool spawnOnce = true;
		public float upVelocity = 5f;

		public override void TriggerEnter()
		{
			print("SPWN!!");
			if (hasSpawned && spawnOnce)
			{
				return;
			}
			Invoke("Spawn", 0);
			Invoke("Spawn", 1);
			Invoke("Spawn", 2);
			Invoke("Spawn", 3);
			hasSpawned = true;
		}

		public void Reset()
		{
			hasSpawned = false;
		}

		void Spawn()
		{
			evtSpawn.Invoke();
			GameObject currentInstance = pool.GetPooledGameObject();
			currentInstance.transform.position = SpawnPoint.transform.position;
			currentInstance.SetActive(true);
			var rgb = currentInstance.GetComponent<Rigidbody2D>();
			// Sets the velocity straight up at upVelocity, replacing any velocity the pooled
			// object kept.
			rgb.velocity = Vector2.up * upVelocity;
		}
	}

}
