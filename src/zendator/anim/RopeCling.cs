/*
 * RopeCling state, entered on Grip from JumpStart, JumpEnd or JumpHang; its one transition,
 * GripRelease, is set by the machine's Compose and leads to JumpHang.
 */
using UnityEngine;
namespace zendator.anim {
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.Logging;
    using uFrame.MVVM.EventDispatcher;
    using uFrame.MVVM.StateMachines;
    
    
    public class RopeCling : uFrame.MVVM.StateMachines.State {

        StateTransition _GripRelease;
        
        public StateTransition GripRelease
        {
            get {
                return _GripRelease;
            }
            set {
                _GripRelease = value;
            }
        }
        
        public override string Name {
            get {
                return "RopeCling";
            }
        }
        
        /// <summary>
        /// Forwards GripRelease to the base State's Transition; GripRelease is null before Compose
        /// runs.
        /// </summary>
        public virtual void GripReleaseTransition() {
            base.Transition(this.GripRelease);
        }
    }
}
