/*
 * Declares a MonoBehaviour with no fields or methods.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

namespace zendator
{
	public class ResetToStartOnTrigger : MonoBehaviour
	{
	}
}
