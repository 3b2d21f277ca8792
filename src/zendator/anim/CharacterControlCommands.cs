/*
 * Declares the command types for the character-control view model, one class per command. Every
 * class derives from ViewModelCommand, and all but PlayRequestCommand add no members, so they
 * carry no data beyond the base type. PlayRequestCommand is the only one with a payload: an
 * AnimaitonPlayRequest in its Argument property.
 */
using uFrame.MVVM;
using uFrame.MVVM.StateMachines;
using uFrame.MVVM.ViewModels;

namespace zendator.anim {
    public class PlayRequestCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
        
        /// <summary>
        /// Holds the request handed along with the command. It stays null until a caller assigns
        /// it, because nothing here gives it a default.
        /// </summary>
        private AnimaitonPlayRequest _Argument;
        
        public AnimaitonPlayRequest Argument {
            get {
                return _Argument;
            }
            set {
                _Argument = value;
            }
        }
    }
    
    public class LevelDoneCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class CancelOverlayCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class OverlayTimeElapsedCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class GrippedRopeCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class JumpPressedCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class PreHappyCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class RespawnedCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class inAirCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class GripReleasedCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class PlayingAnimationCompleteCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class PreGroundCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class PreLookCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
    
    public class DiedCommand : uFrame.MVVM.ViewModels.ViewModelCommand {
    }
}
