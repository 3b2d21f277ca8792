/*
 * Subclass of CharacterAnimationLoaderBase whose Load only forwards to the base, so it adds no
 * registrations of its own.
 */
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.StateMachines;
using uFrame.Attributes;
using uFrame.IOC;
using zendator.anim;

namespace zendator.anim {
    public class CharacterAnimationLoader : CharacterAnimationLoaderBase {
        
        public override void Load() {
            base.Load();
        }
    }
}
