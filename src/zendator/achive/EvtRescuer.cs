/*
 * Each Send call adds a single point toward its achievement.
 */
using UnityEngine;

namespace zendator.achive
{
	public class EvtRescuer : SendAchivements
	{
		private const string achive = "Rescuer";

		public void Send()
		{
			Send (achive, 1);
		}
	}
}
