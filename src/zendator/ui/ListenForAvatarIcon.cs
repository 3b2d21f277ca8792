/*
 * Shows the latest character icon from characterUIIcon in this object's Image. AddTo ties the
 * subscription to the GameObject, so it ends when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using UniRx;

namespace zendator.ui
{
    public class ListenForAvatarIcon : MonoBehaviour
    {
        void Start()
        {
            Image img = GetComponent<Image>();
            Singleton<StrangeEventManager>.Instance.characterUIIcon
            .Subscribe((Sprite c) =>
            {
                img.sprite = c;
            })
            .AddTo(gameObject);
        }
    }
}
