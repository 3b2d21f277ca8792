/*
 * Advances one achievement by a single progress point whenever Send runs.
 */
using UnityEngine;

namespace zendator.achive
{    
    public class EvtWorld1_1 : SendAchivements
    {
		private const string achive = "World 1-1";
	
		
        public void Send()
        {
			Send (achive, 1);
        }


    }
}
