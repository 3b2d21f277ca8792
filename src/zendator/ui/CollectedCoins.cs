/*
 * Shows the money collected in the current level, refreshing five times a second starting 0.2 s
 * after Start.
 */
using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.UI;
using zendator;

namespace zendator.ui
{
    public class CollectedCoins : MonoBehaviour
    {
        public Text text;
        void Start()
        {
            InvokeRepeating("CheckBalance", 0.2f, 0.2f);
        }
        void CheckBalance()
        {
           
            text.text = Singleton<InLevelResourceManager>.Instance.resources.money.ToString();
        }
    }

}
