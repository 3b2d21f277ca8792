using UnityEngine;

namespace ForceEnableMono
{
	/// <summary>
	/// Turns the collider back on every frame, so nothing can keep it disabled for long.
	/// </summary>
	public class ForceEnableMono : MonoBehaviour {

		public Collider2D behavior;

		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
		
			behavior.enabled = true;
		}
	}
}
