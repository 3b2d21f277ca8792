/*
 * Hands the CorgiController of any object entering its trigger, together with 1 second, to a newly
 * added DisableComponent. It also spawns a copy of Cold when it is disabled.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

namespace zendator
{
	public class Barrel : MonoBehaviour
	{
		public GameObject Cold;

		// Use this for initialization
		void Start()
		{

		}

		public virtual void OnTriggerEnter2D(Collider2D collider)
		{
			var controller = collider.GetComponent<CorgiController>();
			if (controller == null)
			{
				return;
			}
			controller.gameObject.AddComponent<DisableComponent>().ComponentToDisable(controller, 1f);
		}

		// Update is called once per frame
		void Update()
		{

		}

		void OnEnable()
		{
		}

		void OnDisable()
		{
			if (Cold == null)
			{
				return;
			}
			// The copy is placed at the barrel's position, activated, and destroyed after one
			// second. Nothing spawns if Cold is unset.
			var go = Instantiate(Cold);
			go.transform.position = this.transform.position;
			go.SetActive(true);
			Destroy(go, 1);
		}
	}
}
