/*
 * Records the start position and rotation in Start. It restores them, and sets isKinematic to
 * setKinematic, both on the playerSpawned event and through the Respawnable callback. Either path
 * writes the same state.
 */
using UnityEngine;
using UniRx;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

namespace zendator
{
	public class ResetRigidOnRespawn : MonoBehaviour, Respawnable
	{
		Vector3 startPos;
		Quaternion startRot;
		Rigidbody2D _rigid;
		public bool setKinematic = true;
		// Use this for initialization
		void Start()
		{
			_rigid = GetComponent<Rigidbody2D>();
			startPos = transform.position;
			startRot = transform.rotation;

			Singleton<StrangeEventManager>.Instance.playerSpawned
			.Subscribe(x =>
			{
				_rigid.isKinematic = setKinematic;
				transform.position = startPos;
				transform.rotation = startRot;
			});
		}

		public virtual void OnPlayerRespawn(CheckPoint checkpoint, Character player)
		{
			_rigid.isKinematic = setKinematic;
			transform.position = startPos;
			transform.rotation = startRot;
		}
	}
}
