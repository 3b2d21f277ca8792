using UnityEngine;
using Spine.Unity;

namespace zendator
{
	/// <summary>
	/// Plays data on the skeleton right away and then every timeBetweenPlays seconds.
	/// </summary>
	public class PlayEveryXSecconds : MonoBehaviour
		{
		public SkeletonAnimation _animation;
		public SpineAnimData data;
		public float timeBetweenPlays = 2f;

			// Use this for initialization
			void Start () 
			{
			CancelInvoke ();
				InvokeRepeating ( "Play" , 0f , timeBetweenPlays);
			}




		void Play()
		{
			data.Play (_animation);

		}





		// Update is called once per frame
		void Update () {

			}

		void OnEnable(){

			}

		void OnDisable(){

			}
		}
}
