using UnityEngine;

namespace zendator {
    /// <summary>
    /// Base for trigger zones that react to the player (tag "Player"); _collider is the player's
    /// collider.
    /// </summary>
    public class TriggerBase: MonoBehaviour {
        protected Collider2D _collider;

        void OnTriggerEnter2D(Collider2D c) {
            if(IsPlayer(c))
                TriggerEnter();
        }

        void OnTriggerStay2D(Collider2D c) {
            if(IsPlayer(c))
                TriggerStay();
        }

        void OnTriggerExit2D(Collider2D c) {
            if(IsPlayer(c))
                TriggerExit();
        }

        private bool IsPlayer(Collider2D c) {
            if(c.tag != "Player")
                return false;
            _collider = c;
            return true;
        }

        public virtual void TriggerEnter() {
        }

        public virtual void TriggerStay() {
        }

        public virtual void TriggerExit() {
        }
    }
}
