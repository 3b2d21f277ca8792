/*
 * Keeps one tracked popup instance under this transform, and Zenject injects the HUDManager
 * through Construct. Spawn replaces any previous popup, resets the new one's local placement, and
 * starts the HUD animation named by _popupHud.
 */
using UnityEngine;
using Zenject;
using DG.Tweening;

namespace zendator.ui
{
    public class PopupSpawnPoint : MonoBehaviour
    {
        public HUDManager _hud;
        GameObject spawned;
        public string _popupHud = "Popup";
        [Inject]
        public void Construct(HUDManager hud)
        {
            _hud = hud;
        }
        public void Spawn(GameObject prefab)
        {
            Despawn();
            spawned = Instantiate(prefab, this.transform);
            spawned.SetActive(true);
            spawned.transform.localScale = Vector3.one;
            spawned.transform.localPosition = Vector3.zero;
            _hud.AnimCg(_popupHud);
           
        }
        public void Despawn()
        {
            if (spawned == null)
            {
                return;
            }
            // Destroy takes effect at the end of the frame, so the old and new popups coexist
            // until then.
            Destroy(spawned);
        }
        public class Factory : Zenject.Factory<PopupSpawnPoint>
        {
        }
    }
}
