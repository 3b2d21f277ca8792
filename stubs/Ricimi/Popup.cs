// Stand-in for Ricimi's UI popup kit (Ricimi): PopupOpener makes an active copy of its popup prefab
// under the scene's Canvas (or under the opener's parent when there is none); Popup.Close destroys
// the popup. SceneTransition is only referenced by src. No open/close animation is played.
using UnityEngine;

namespace Ricimi {
    public class Popup : MonoBehaviour {
        public void Close() {
            Destroy(gameObject);
        }
    }

    public class PopupOpener : MonoBehaviour {
        public GameObject popupPrefab;

        public void OpenPopup() {
            var canvas = FindObjectOfType<Canvas>();
            var parent = canvas != null ? canvas.transform : transform.parent;
            var popup = Instantiate(popupPrefab, parent);
            popup.SetActive(true);
        }
    }

    public class SceneTransition : MonoBehaviour { }
}
