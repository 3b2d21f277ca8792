/*
 * Adds one point of progress to a single named achievement on Send.
 */
using UnityEngine;

namespace zendator.achive
{
	public class EvtDrone : SendAchivements
	{
		private const string achive = "Remote controlled DOOM";
	
		public void Send()
		{
			Send (achive, 1);
		}


	}
}
