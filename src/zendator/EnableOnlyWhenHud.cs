using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using UniRx;
using zendator.boss;

namespace zendator
{
    /// <summary>
    /// Makes a SmoothFolow follow the player's "DronePos" child once the player enters this
    /// trigger.
    /// </summary>
    public class EnableDrone : MonoBehaviour
    {
        public SmoothFolow triggerTarget;

        //Make the drone follow the player
        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
            CorgiController controller = collider.GetComponent<CorgiController>();

            //Did we actually find a CorgiController?
            if (controller == null)
            {
                return;
            }

            //Is it the player?
            if (controller.tag != "Player")
            {
                return;
            }

            // Transform.Find with a plain name searches direct children only and gives null if
            // none matches.
            var drone = controller.transform.Find("DronePos");
            triggerTarget.targetPosition = drone;
            triggerTarget.enabled = true;
        }
    }

    /// <summary>
    /// Enables the player's controller, health and boss encroachment only while the HUD is visible.
    /// </summary>
    public class EnableOnlyWhenHud : MonoBehaviour {
        CorgiController corgi;

        Health hp;
        BossEncroach enc;

        void Start() {
            // Only the first player in the level manager is handled.
            var player = Singleton<LevelManager>.Instance.Players[0];

            // On every view change, the components are on only while the visible view is named
            // exactly "Hud", and off for any other view.
            HUDManager.Instance.viewChangeEvent.Subscribe(u => {
                var views = HUDManager.Instance.viewVisible;
                SetComponentState(views == "Hud");
            });
            corgi = player.GetComponent<CorgiController>();


            hp = player.GetComponent<Health>();
            enc = player.GetComponentInChildren<BossEncroach>();
        }

        void SetComponentState(bool state) {
            corgi.enabled = state;
            hp.enabled = state;
            // The boss encroachment is toggled through its IsEnabled flag, not the component's
            // enabled flag.
            enc.IsEnabled = state;
        }
    }
}
