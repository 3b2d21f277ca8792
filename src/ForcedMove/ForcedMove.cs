/*
 * Throws a character that enters this trigger along an arc to endTrans. On entry, if the collider
 * has a ForcedMoveAbility, it is put into controlled movement, the trap animator gets its Up
 * trigger, and DoAnim is scheduled after delayToMove. DoAnim records the start and end points and
 * sets startThrow. Update then moves transToUpdate each frame along a straight lerp lifted by a
 * sine arc, and stops the throw once incrementor passes 1.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using zendator;
using Tools = MoreMountains.Tools;

namespace ForcedMove
{
	public class ForcedMove : MonoBehaviour
	{


		void Start()
		{
		}

		[Header("Lane Settings")]
		public int laneNumber;
		public bool changeLanges = false;




		bool startThrow = false;
		float incrementor = 0;

		Vector3 startPos = new Vector3(0, 0, 0);
		Vector3 endPos = new Vector3(0, 0, 10);
		public float height = 2.0f;

		ForcedMoveAbility fmAbility;
		public float beingMovedTimeout = 1;
		public float rateOfMovement = 1;

		Collider2D _collider;
		public Transform transToUpdate;
		public Transform endTrans;
		public float delayToMove;

		void Update()
		{
			if (startThrow)
			{
				// incrementor grows by rateOfMovement per second, so a rate of 1 finishes the
				// throw in about one second.
				incrementor += rateOfMovement * Time.deltaTime;


				var newPos = Vector3.Lerp(startPos, endPos, incrementor);
				// The sine of the clamped progress times PI adds nothing at either end and the
				// full height at the middle: with height 2, an incrementor of 0.5 lifts the point
				// by 2.
				newPos.y += height * Mathf.Sin(Mathf.Clamp01(incrementor) * Mathf.PI);

				transToUpdate.position = newPos;
			}



			if (transform.position == endPos || incrementor > 1)
			{
				startThrow = false;
				incrementor = 0;

				Vector3 sw = startPos;
				startPos = transform.position;
				endPos = sw;


				if (fmAbility != null)
				{
					fmAbility.NotBeingMoved();
				}

			}
		}



		public Animator _tranpAnim;

		public virtual void OnTriggerEnter2D(Collider2D collider)
		{

			ForcedMoveAbility fm = collider.GetComponent<ForcedMoveAbility>();
			if (fm == null) { return; }


			_collider = collider;
			Invoke("DoAnim", delayToMove);

			fm.BeingMoved(beingMovedTimeout);

			if (_tranpAnim != null)
			{
				_tranpAnim.SetTrigger("Up");
			}

		}




		void DoAnim()
		{
			var collider = _collider;


			ForcedMoveAbility e = collider.GetComponent<ForcedMoveAbility>();
			if (e == null) { return; }


			startPos = collider.transform.position;
			endPos = endTrans.position;
			transToUpdate = collider.transform;
			startThrow = true;

			if (changeLanges)
			{
				Tools.Singleton<LaneManager>.Instance.ChangeLane(laneNumber);
			}

		}


		void OnEnable()
		{

		}

		void OnDisable()
		{

		}
	}

}
