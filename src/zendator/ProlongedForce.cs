/*
 * Pushes the attached Rigidbody2D with a constant, frame-scaled force for a set time, then removes
 * itself. ApplyForce also sends DoApplyForce, carrying the force and the time, to any receivers on
 * the object.
 */
using UnityEngine;
using UniRx;

namespace zendator
{
    public class ProlongedForce : MonoBehaviour
    {

        float timeLeft;
        Vector2 forceToApply;
        bool isSet;

        Rigidbody2D body;

        // Use this for initialization
        void Start()
        {
            body = GetComponent<Rigidbody2D>();
        }

        public void ApplyForce(Vector2 force, float time)
        {
            timeLeft = time;
            forceToApply = force;
            isSet = true;
            SendMessage("DoApplyForce", new Tuple<Vector2, float>(force, time), SendMessageOptions.DontRequireReceiver);
        }



        // Update is called once per frame
        void Update()
        {
            if (!isSet) { return; }

            body.AddForce(forceToApply * Time.deltaTime);

            // The check runs before the subtraction, so one more frame of force is applied after
            // the time runs out.
            if (timeLeft < 0)
            {
                Destroy(this);
            }
            timeLeft -= Time.deltaTime;
        }
    }

}
