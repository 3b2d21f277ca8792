/*
 * Takes a snapshot of the object's transform in Start and writes it back on each player respawn.
 * PositionData holds world position, local scale and rotation. SetTransform skips the restore when
 * the snapshot counts as zero, unless evenWhenZero is passed.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

namespace zendator
{

	[System.Serializable]
	public struct PositionData
	{
		public readonly Vector3 position;
		public readonly Vector3 localScale;
		public readonly Quaternion rotation;

		public PositionData(Transform trans)
		{
			this.position = trans.position;
			this.localScale = trans.localScale;
			this.rotation = trans.rotation;
		}

		public bool IsZero
		{
			get
			{
				// A zero position or a zero scale is enough. A default PositionData counts as
				// zero, and so does a snapshot taken at the world origin, so neither is applied by
				// default.
				return this.position == Vector3.zero || this.localScale == Vector3.zero;
			}
		}

		public void SetTransform(Transform trans, bool evenWhenZero = false)
		{
			if (!evenWhenZero)
			{
				if (this.IsZero)
				{
					return;
				}
			}

			trans.position = this.position;
			trans.localScale = this.localScale;
			trans.rotation = this.rotation;
		}

		public override string ToString()
		{
			return string.Format("[PositionData: position={0}, localScale={1}, rotation={2}]", position, localScale, rotation);
		}
	}

	public class ResetPositionOnRespawn : MonoBehaviour, Respawnable
	{
		PositionData position;
		public bool debug;

		void Start()
		{
			this.Delay();
		}

		void Delay()
		{
			this.position = new PositionData(this.transform);
		}

		public void OnPlayerRespawn(CheckPoint checkpoint, Character player)
		{
			this.position.SetTransform(this.transform);
		}

		// Update is called once per frame
		void Update()
		{
			if (!debug)
			{
				return;
			}
		}
	}
}
