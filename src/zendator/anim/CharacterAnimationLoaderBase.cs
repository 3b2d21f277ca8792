/*
 * Registers the character-control pieces with the dependency container when the loader runs: a
 * view model manager for CharacterControlViewModel, the CharacterControlController, and one
 * CharacterControlViewModel stored under the name Dustin.
 */
using uFrame.Kernel;
using uFrame.Attributes;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM;
using zendator.anim;

namespace zendator.anim {
    public class CharacterAnimationLoaderBase : uFrame.Kernel.SystemLoader {
        
        private CharacterControlViewModel _Dustin;
        
        private CharacterControlController _CharacterControlController;
        
        /// <summary>
        /// Built on first read with CreateViewModel under the name Dustin and then cached. There is
        /// no setter, so this one cached instance is the one Load registers.
        /// </summary>
        [uFrame.IOC.InjectAttribute("Dustin")]
        public virtual CharacterControlViewModel Dustin {
            get {
                if ((this._Dustin == null)) {
                    this._Dustin = this.CreateViewModel<CharacterControlViewModel>("Dustin");
                }
                return _Dustin;
            }
        }
        
        /// <summary>
        /// Resolved lazily through Container.CreateInstance. The as cast gives null if the result
        /// is not a CharacterControlController. A value set before Load is the one that gets
        /// registered.
        /// </summary>
        [uFrame.IOC.InjectAttribute()]
        public virtual CharacterControlController CharacterControlController {
            get {
                if ((this._CharacterControlController == null)) {
                    this._CharacterControlController = this.Container.CreateInstance(typeof(CharacterControlController)) as CharacterControlController;
                }
                return _CharacterControlController;
            }
            set {
                this._CharacterControlController = value;
            }
        }
        
        /// <summary>
        /// Each registration reads a lazy property, so the controller and the Dustin view model are
        /// created here unless they already exist.
        /// </summary>
        public override void Load() {
            Container.RegisterViewModelManager<CharacterControlViewModel>(new ViewModelManager<CharacterControlViewModel>());
            Container.RegisterController<CharacterControlController>(this.CharacterControlController);
            Container.RegisterViewModel<CharacterControlViewModel>(this.Dustin, "Dustin");
        }
    }
}
