/*
 * Send adds one progress point to one named achievement.
 */
using UnityEngine;

namespace zendator.achive
{
	public class EvtPostcard : SendAchivements
    {
		private const string achive = "Wish you were here";
	
	
		public void Send()
		{
			Send (achive, 1);
		}


    }
}
