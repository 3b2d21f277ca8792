/*
 * Counts tags on this object and, when the count reaches maxTags, deals damage equal to current
 * health. Respawning the player sets the count back to zero.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

namespace zendator
{
	public class DeathTag: MonoBehaviour, Respawnable
	{
		public int maxTags;
		public int currentTags;

		public Health hp;

		void Start()
		{
			hp = GetComponent<Health>();
		}
		public void Tag()
		{
			currentTags+=1;
			// Equality only: the tag that reaches maxTags kills, and later tags do nothing until
			// reset.
			if (currentTags == maxTags)
			{
	            hp.Damage(hp.CurrentHealth, gameObject, 0.5f, 0.5f);
			}
		}

	    public virtual void OnPlayerRespawn(CheckPoint checkpoint, Character player)
		{
	        currentTags = 0;
	    }
	}
}
