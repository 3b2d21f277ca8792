/*
 * Adds one achievement progress point on Send, but only when hat, scarf and shoes are all set.
 */
using UnityEngine;

namespace zendator.achive
{
	public class EvtFashion : SendAchivements
	{
		private const string achive = "Fashionista";
		public bool hat;
		public bool scarf;
		public bool shoes;
		
		public void Send()
		{
			if ( hat && scarf && shoes )
			{
			Send (achive, 1);
			}
		}






	}
}
