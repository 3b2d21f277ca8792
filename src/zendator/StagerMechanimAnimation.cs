/*
 * Sets the Animator trigger named animName once, delay seconds after this component starts.
 */
using UnityEngine;

namespace zendator
{
	public class StagerMechanimAnimation : MonoBehaviour
	{
        public Animator _animation;
		public float delay = 1.0f;
		/// <summary>
		/// Must match a trigger parameter on the Animator's controller.
		/// </summary>
		public string animName = "Play";

		// Use this for initialization
		void Start ()
		{
			Invoke ("Play" , delay);
		}
		
		void Play()
		{
            _animation.SetTrigger( animName );
		}

		void OnEnable()
		{
			
		}

		void OnDisable()
		{
		}
	}
}
