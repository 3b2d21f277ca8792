using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using UniRx;

namespace zendator
{
	/// <summary>
	/// Records a falling platform's start position and fall delay in Start, and restores both on
	/// each respawn.
	/// </summary>
	public class RespawnFallingPlatforms : MonoBehaviour, Respawnable
	{
		private Vector3 _startPos;
		private FallingPlatform _platform;
		private float _startTimeBeforeFall;

		void Start()
		{
			_startPos =transform.position;
			_platform = GetComponent<FallingPlatform>();
			_startTimeBeforeFall = _platform.TimeBeforeFall;
		}

		public virtual void OnPlayerRespawn(CheckPoint checkpoint, Character player)
		{
			if (_platform == null)
			{
				return;
			}
			CheckAndEnforce();
		}

		/// <summary>
		/// Moves the platform back, restores its fall delay and reactivates it.
		/// </summary>
		void CheckAndEnforce()
		{
			transform.position = _startPos;
			_platform.TimeBeforeFall = _startTimeBeforeFall;
			gameObject.SetActive(true);
		}
	}
}
