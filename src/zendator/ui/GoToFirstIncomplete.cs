/*
 * Loads the adventure's next level to play and makes that adventure the current one in
 * VaultManager.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace zendator.ui
{
    public class GoToFirstIncomplete : BaseButton
    {
        public Adventure adventure;

        public override void ButtonPress()
        {
            adventure.NextLevelToPlay().LoadLevel();
            VaultManager.Instance.adventure = adventure;
        }
    }
}
