using UnityEngine;

namespace PushLv1 {
    /// <summary>
    /// This has no behaviour; both Unity callbacks below are empty.
    /// </summary>
    public class PushLv1: MonoBehaviour {
        // Use this for initialization
        void Start() {

        }

        // Update is called once per frame
        void Update() {

        }
    }
}
