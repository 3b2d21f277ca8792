/*
 * Dead state of the character animation machine; its one transition, Revived, is filled in by the
 * machine's Compose and leads back to Idle.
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
    
    
    public class Dead : uFrame.MVVM.StateMachines.State {

        StateTransition _Revived;
        
        public StateTransition Revived
        {
            get {
                return _Revived;
            }
            set {
                _Revived = value;
            }
        }
        
        public override string Name {
            get {
                return "Dead";
            }
        }
        
        /// <summary>
        /// Passes Revived to the base State's Transition; Revived is null until Compose assigns it.
        /// </summary>
        public virtual void RevivedTransition() {
            base.Transition(this.Revived);
        }
    }
}
