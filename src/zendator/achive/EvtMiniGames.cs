/*
 * Each Send adds one progress point to three achievements, which therefore advance in step.
 */
using UnityEngine;

namespace zendator.achive
{
	public class EvtMiniGames : SendAchivements
	{
		private const string first = "Even heroes need breaks";
		private const string seccond = "Dude, work for once";
		private const string third= "Just one more";

		public void Send()
		{
			Send (first, 1);
			Send (seccond, 1);
			Send (third, 1);
		}


	}
}
