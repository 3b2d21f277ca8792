/*
 * Adds one point of progress to its named achievement whenever Send is called.
 */
using UnityEngine;

namespace zendator.achive
{
    public class EvtHelloWorld : SendAchivements
    {
		private const string achive = "Hello World";


        public void Send()
        {
			Send (achive, 1);
        }


    }
}
