/*
 * Each time the player spawns, moves this object to the TimeSinceLastSpawn singleton's position.
 * OnEnable disposes any earlier subscription before making a new one, and OnDisable disposes it,
 * so one listener exists while the object is enabled.
 */
using UnityEngine;
using MoreMountains.Tools;
using UniRx;

namespace zendator
{
	public class RepositionWhenTooFar : MonoBehaviour
	{
		public float MaxDist;

		GameObject RespawnTarget;

		private Transform _trans;
		// Use this for initialization
		void Awake()
		{
			_trans = this.transform;
		}

		private UniRx.CompositeDisposable garbage = new UniRx.CompositeDisposable();

		void FixedUpdate()
		{

		}

		void Move()
		{
			print(Singleton<TimeSinceLastSpawn>.Instance.xDist);
			// Goes to the first object tagged BaddieSpawn when time is above 3 and xDist above 5,
			// and to the TimeSinceLastSpawn position otherwise. It throws if no object has that
			// tag.
			if (Singleton<TimeSinceLastSpawn>.Instance.time > 3 && Singleton<TimeSinceLastSpawn>.Instance.xDist > 5f)
			{
				_trans.position = GameObject.FindGameObjectsWithTag("BaddieSpawn")[0].transform.position;
			}
			else
			{
				_trans.position = Singleton<TimeSinceLastSpawn>.Instance.transform.position;
			}
		}

		void OnEnable()
		{
			garbage.Dispose();
			garbage = new UniRx.CompositeDisposable();
			Singleton<StrangeEventManager>.Instance.playerSpawned.Subscribe(s =>
			{
				_trans.position = Singleton<TimeSinceLastSpawn>.Instance.transform.position;
				print("I MOVE SPAWNDSf");
			}).AddTo(garbage);
		}

		void OnDisable()
		{
			garbage.Dispose();
		}
	}
}
