/*
 * Base for the achievement senders: forwards an achievement name and a progress amount to the
 * persistent achievement manager.
 */
using UnityEngine;
using MoreMountains.Tools;
using zendator.doc;

namespace zendator.achive
{
	public class SendAchivements : MonoBehaviour 
	{


		public void Send(string achName, float achivementAmmnt)
		{
			PersistentSingleton<AchievementManager>.Instance.AddProgressToAchievement ( achName , achivementAmmnt);
		}
			




	}
}
