/*
 * When the trigger fires, broadcasts playVictoryAnimation. Unless CutsceneManager reports an outro
 * dialog, it also broadcasts levelComplete TimeForVictAnim seconds later.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using UniRx;

namespace zendator
{
	public class LevelComplete : TriggerBase
	{
		public float TimeForVictAnim = 3f;

		public override void TriggerEnter()
		{
			Singleton<StrangeEventManager>.Instance.playVictoryAnimation.OnNext(default(Unit));
			print("I GOT END!");
			if (Singleton<CutsceneManager>.Instance.hasOutroDialog)
			{
				// With an outro dialog, levelComplete is not sent from this class.
				return;
			}
			Invoke("Vict", TimeForVictAnim);
		}

		void Vict()
		{
			Singleton<StrangeEventManager>.Instance.levelComplete.OnNext(default(Unit));
		}
	}
}
