/*
 * Loads another scene a tenth of a second after Start. It uses the static OverrideNextLevel when
 * that is non-empty, and the NextLevel field otherwise.
 */
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace zendator
{
    public class InstantNextScene : MonoBehaviour
    {
        public static string OverrideNextLevel;
        public string NextLevel;

        // Use this for initialization
        void Start()
        {
            Invoke("Inv", .1f);
        }

        void Inv()
        {
            if (!string.IsNullOrEmpty(OverrideNextLevel))
            {
                // The static override is not cleared here, so later instances use it too.
                NextLevel = OverrideNextLevel;
            }
            LoadingSceneManager.LoadScene(NextLevel);
        }
    }
}
