/*
 * Drives a full-screen black sprite and a camera colour filter to darken the view.
 * UpdsideDownPortalOpen tweens the sprite's alpha up and fades it back to transparent whenever the
 * given timer's timePassed stream emits. SetUpsideDown applies a fixed darkness at once and
 * enables the filter on the same GameObject.
 */
using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UniRx;

namespace zendator{
    public class CameraAnimation :Singleton<CameraAnimation>
    {
        public byte br_UdownPortal = 70;
        public float br_UdownPortal_len = 1f;
        public float br_totalLen = 5f;
        
        // Use this for initialization
        void Start()
        {

        }
        public SpriteRenderer black;

        public void UpdsideDownPortalOpen(CountDownTimer timer)
        {
            black.gameObject.SetActive(true);
            // Color32 alpha runs 0–255 and converts to Color as value/255, so the default 70 gives
            // about 0.27 opacity, reached over br_UdownPortal_len seconds.
            Color targetAlpha = new Color32(0, 0, 0, br_UdownPortal);
            DOTween.To(() => black.color, (Color c) => black.color = c, targetAlpha, br_UdownPortal_len);
            timer.timePassed.Subscribe(t =>
            {
                PortalOpenRevert();
            });
        }
        void PortalOpenRevert()
        {
         
            Color targetAlpha = new Color32(0, 0, 0, 0);
            DOTween.To(() => black.color, (Color c) => black.color = c, targetAlpha, br_UdownPortal_len);
        }
        public byte ug_bright;
        public void SetUpsideDown()
        {

            CameraFilterPack_Colors_Adjust_PreFilters filter = GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>();

            black.gameObject.SetActive(true);
            filter.enabled = true;
            Color targetAlpha = new Color32(0, 0, 0, ug_bright);

            black.color = targetAlpha;

        }
        public void SetNormal()
        {


        }
    }
}
