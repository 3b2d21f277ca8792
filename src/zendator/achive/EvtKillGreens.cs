/*
 * Each Send adds one progress point to all four named achievements at once, so they advance
 * together.
 */
using UnityEngine;

namespace zendator.achive
{
	public class EvtKillGreens : SendAchivements
	{
		private const string achive = "Weed Wacker";
		private const string achive2 = "Green thumb";
		private const string achive3 = "Feared by the dark";
		private const string achive4 = "Feared by the dark II";
	
		public void Send()
		{
			Send (achive, 1);
			Send (achive2, 1);
			Send (achive3, 1);
			Send (achive4, 1);
		}


	}
}
