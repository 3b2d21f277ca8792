using zendator.anim;
using uFrame.IOC;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Attributes;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace zendator.anim
{
    /// <summary>
    /// Game-side subclass. The base methods it overrides are empty, so behavior added here is the
    /// only behavior these commands get.
    /// </summary>
    public class CharacterControlController : CharacterControlControllerBase
    {
        public override void InitializeCharacterControl(CharacterControlViewModel viewModel)
        {
            // Keep this base call. It binds every command to its handler and registers the view
            // model with the manager, and without it no command reaches this controller.
            base.InitializeCharacterControl(viewModel);
        }
        /// <summary>
        /// This method is invoked when the GrippedRope command is received.
        /// </summary>
        public override void GrippedRope(CharacterControlViewModel viewModel)
        {
            // Each override below only calls the empty base method. Game logic can go before or
            // after that call.
            base.GrippedRope(viewModel);
        }
        
        /// <summary>
        /// This method is invoked when the JumpPressed command is received.
        /// </summary>
        public override void JumpPressed(CharacterControlViewModel viewModel)
        {
            base.JumpPressed(viewModel);
        }
        
        /// <summary>
        /// This method is invoked when the Respawned command is received.
        /// </summary>
        public override void Respawned(CharacterControlViewModel viewModel)
        {
            base.Respawned(viewModel);
        }
        
        /// <summary>
        /// This method is invoked when the GripReleased command is received.
        /// </summary>
        public override void GripReleased(CharacterControlViewModel viewModel)
        {
            base.GripReleased(viewModel);
        }
        
        /// <summary>
        /// This method is invoked when the PlayingAnimationComplete command is received.
        /// </summary>
        public override void PlayingAnimationComplete(CharacterControlViewModel viewModel)
        {
            base.PlayingAnimationComplete(viewModel);
        }
        
        /// <summary>
        /// This method is invoked when the Died command is received.
        /// </summary>
        public override void Died(CharacterControlViewModel viewModel)
        {
            base.Died(viewModel);
        }
        
    }
}
