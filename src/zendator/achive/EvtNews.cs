/*
 * Adds one progress point to its single achievement each time Send is called.
 */
using UnityEngine;
using MoreMountains.Tools;
using zendator.doc;

namespace zendator.achive
{
	public class EvtNews : SendAchivements
	{

		private const string achive = "Casual reader";
	


		public void Send()
		{
			Send (achive, 1);
		}



	}
}
