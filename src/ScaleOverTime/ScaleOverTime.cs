/*
 * Each time the object is enabled, it is reset to a uniform startScale and a DOTween tween scales
 * it to a uniform endScale over duration seconds.
 */
using DG.Tweening;
using UnityEngine;

namespace ScaleOverTime
{
    public class ScaleOverTime : MonoBehaviour
    {
        public float startScale = 1;
        public float endScale = 2;
        public float duration = 0.5f;

        void OnEnable()
        {
            transform.localScale = new Vector3(startScale, startScale, startScale);
            transform.DOScale(new Vector3(endScale, endScale, endScale), duration);
        }

        void OnDisable()
        {

        }
    }

}
