/*
 * Loads the level that follows levelInPlay in the vault's current adventure.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace zendator.ui
{
    public class GoToNextLevel : BaseButton
    {
        public override void ButtonPress()
        {
            Level next = VaultManager.Instance.adventure.LevelAfterThis(VaultManager.Instance.levelInPlay);
            next.LoadLevel();
        }
    }
}
