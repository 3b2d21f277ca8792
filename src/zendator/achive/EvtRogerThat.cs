/*
 * Calling Send advances its one achievement by one point of progress.
 */
using UnityEngine;

namespace zendator.achive
{
	public class EvtRogerThat : SendAchivements 
	{
		private const string achive = "Roger that!";
	
		public void Send()
		{
			Send (achive, 1);
		}


	}
}
