/*
 * PlayEndAnim state, entered on LevelComplete; it declares no transitions and Compose adds none,
 * so only its fixed name sets it apart.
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
    
    
    public class PlayEndAnim : uFrame.MVVM.StateMachines.State {
        
        public override string Name {
            get {
                return "PlayEndAnim";
            }
        }
    }
}
