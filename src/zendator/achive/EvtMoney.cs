/*
 * Adds the caller-supplied amount, rather than one, to its achievement's progress.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace zendator.achive
{
	public class EvtMoney : SendAchivements
	{
		private const string achive = "Money Grubber";
	
		public void Send(int ammnt)
		{
			Send (achive, ammnt );
		}


	}
}
