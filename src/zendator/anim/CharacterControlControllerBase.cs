using zendator.anim;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Serialization;
using uFrame.Attributes;
using uFrame.MVVM.ViewModels;
using UnityEngine;


namespace zendator.anim
{
    /// <summary>
    /// Routes each CharacterControl command to an overridable method. Each Handler method unwraps
    /// the command and passes its sender, cast to CharacterControlViewModel, to the method of the
    /// same name, which does nothing here.
    /// </summary>
    public class CharacterControlControllerBase : uFrame.MVVM.Controller
    {
        private IViewModelManager _CharacterControlViewModelManager;
        private CharacterControlViewModel _Dustin;
        /// <summary>
        /// Filled by the container under the "CharacterControl" key. InitializeCharacterControl and
        /// DisposingViewModel use it without a null check, so injection must happen before either
        /// runs.
        /// </summary>
        [Inject("CharacterControl")]
        public IViewModelManager CharacterControlViewModelManager
        {
            get { return _CharacterControlViewModelManager; }
            set { _CharacterControlViewModelManager = value; }
        }
        /// <summary>
        /// Resolved under the "Dustin" key. Nothing in this class reads it.
        /// </summary>
        [Inject("Dustin")]
        public CharacterControlViewModel Dustin
        {
            get { return _Dustin; }
            set { _Dustin = value; }
        }

        /// <summary>
        /// Returns all of the view models currently in the CharacterControlViewModelsManager
        /// </summary>
        public System.Collections.Generic.IEnumerable<CharacterControlViewModel> CharacterControlViewModels
        {
            // Filters again on each enumeration, so later Add and Remove calls show up. Entries of
            // other types are skipped.
            get { return CharacterControlViewModelManager.OfType<CharacterControlViewModel>(); }
        }
        /// <summary>
        /// Sets up the controller.  This is called after all dependencies are resolved.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
        }
        /// <summary>
        /// Initializes the view model when it's created
        /// </summary>
        /// <param name="viewModel">The view model to initialize</param>
        public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Only CharacterControlViewModel instances can go through here. The as cast gives null
            // for any other type, and InitializeCharacterControl dereferences it at once.
            InitializeCharacterControl(viewModel as CharacterControlViewModel);
        }
        /// <summary>
        /// Creates a new instance of a CharacterControl and assigns it a new GUID
        /// </summary>
        /// <returns>A new instance of CharacterControlViewModel</returns>
        public virtual CharacterControlViewModel CreateCharacterControl()
        {
            // A new GUID string as identifier gives every call a distinct view model.
            return Create(Guid.NewGuid().ToString()) as CharacterControlViewModel;
        }
        /// <summary>
        /// Creates a empty (no parameters set) instance of CharacterControl
        /// </summary>
        /// <returns>A new instance of CharacterControlViewModel</returns>
        public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
        {
            // Only the EventAggregator is passed in. Command bindings and manager registration
            // come from Initialize.
            return new CharacterControlViewModel(EventAggregator);
        }
        /// <summary>
        /// Initializes the command and event bindings for a CharacterControlViewModel instance.  Don't call this unless you know what you're doing.  *Very important for this method to fire*
        /// </summary>
        /// <param name="viewModel">The CharacterControl instance to initialize.</param> 
        public virtual void InitializeCharacterControl(CharacterControlViewModel viewModel)
        {
            
            // Each assignment replaces any Action already set on that command, so rebinding a view
            // model does not add a second handler.
            viewModel.PlayRequest.Action = PlayRequestHandler;
            
            viewModel.LevelDone.Action = LevelDoneHandler;
            
            viewModel.CancelOverlay.Action = CancelOverlayHandler;
            
            viewModel.OverlayTimeElapsed.Action = OverlayTimeElapsedHandler;
            
            viewModel.GrippedRope.Action = GrippedRopeHandler;
            
            viewModel.JumpPressed.Action = JumpPressedHandler;
            
            viewModel.PreHappy.Action = PreHappyHandler;
            
            viewModel.Respawned.Action = RespawnedHandler;
            
            viewModel.inAir.Action = inAirHandler;
            
            viewModel.GripReleased.Action = GripReleasedHandler;
            
            viewModel.PlayingAnimationComplete.Action = PlayingAnimationCompleteHandler;
            
            viewModel.PreGround.Action = PreGroundHandler;
            
            viewModel.PreLook.Action = PreLookHandler;
            
            viewModel.Died.Action = DiedHandler;
            
            // Registered only after every command is bound, so code enumerating the manager sees
            // fully wired view models.
            CharacterControlViewModelManager.Add(viewModel);
        }
        /// <summary>
        /// This method is called whenever a CharacterControl is disposed
        /// </summary>
        /// <param name="viewModel">The CharacterControl being disposed</param>
        public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            // Removed so that CharacterControlViewModels no longer yields a disposed view model.
            CharacterControlViewModelManager.Remove(viewModel);
        }
        /// <summary>
        /// This method is invoked when the LevelDone command is received.
        /// </summary>
        public virtual void LevelDone(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the CancelOverlay command is received.
        /// </summary>
        public virtual void CancelOverlay(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the OverlayTimeElapsed command is received.
        /// </summary>
        public virtual void OverlayTimeElapsed(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the GrippedRope command is received.
        /// </summary>
        public virtual void GrippedRope(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the JumpPressed command is received.
        /// </summary>
        public virtual void JumpPressed(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the PreHappy command is received.
        /// </summary>
        public virtual void PreHappy(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the Respawned command is received.
        /// </summary>
        public virtual void Respawned(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the inAir command is received.
        /// </summary>
        public virtual void inAir(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the GripReleased command is received.
        /// </summary>
        public virtual void GripReleased(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the PlayingAnimationComplete command is received.
        /// </summary>
        public virtual void PlayingAnimationComplete(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the PreGround command is received.
        /// </summary>
        public virtual void PreGround(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the PreLook command is received.
        /// </summary>
        public virtual void PreLook(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// This method is invoked when the Died command is received.
        /// </summary>
        public virtual void Died(CharacterControlViewModel viewModel)
        {
        }
        
        /// <summary>
        /// Handler for the PlayRequest command
        /// </summary>
        public virtual void PlayRequestHandler(PlayRequestCommand command)
        {
            // The as cast gives null when the sender is not a CharacterControlViewModel, so
            // overrides of PlayRequest must allow a null view model. The argument is passed
            // through as it is.
            PlayRequest(command.Sender as CharacterControlViewModel, command.Argument);
        }
        
        /// <summary>
        /// Handler for the LevelDone command
        /// </summary>
        public virtual void LevelDoneHandler(LevelDoneCommand command)
        {
            // Same rule as PlayRequestHandler: a sender of another type arrives as null. This
            // applies to every handler below.
            LevelDone(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the CancelOverlay command
        /// </summary>
        public virtual void CancelOverlayHandler(CancelOverlayCommand command)
        {
            CancelOverlay(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the OverlayTimeElapsed command
        /// </summary>
        public virtual void OverlayTimeElapsedHandler(OverlayTimeElapsedCommand command)
        {
            OverlayTimeElapsed(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the GrippedRope command
        /// </summary>
        public virtual void GrippedRopeHandler(GrippedRopeCommand command)
        {
            GrippedRope(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the JumpPressed command
        /// </summary>
        public virtual void JumpPressedHandler(JumpPressedCommand command)
        {
            JumpPressed(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the PreHappy command
        /// </summary>
        public virtual void PreHappyHandler(PreHappyCommand command)
        {
            PreHappy(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the Respawned command
        /// </summary>
        public virtual void RespawnedHandler(RespawnedCommand command)
        {
            Respawned(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the inAir command
        /// </summary>
        public virtual void inAirHandler(inAirCommand command)
        {
            inAir(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the GripReleased command
        /// </summary>
        public virtual void GripReleasedHandler(GripReleasedCommand command)
        {
            GripReleased(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the PlayingAnimationComplete command
        /// </summary>
        public virtual void PlayingAnimationCompleteHandler(PlayingAnimationCompleteCommand command)
        {
            PlayingAnimationComplete(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the PreGround command
        /// </summary>
        public virtual void PreGroundHandler(PreGroundCommand command)
        {
            PreGround(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the PreLook command
        /// </summary>
        public virtual void PreLookHandler(PreLookCommand command)
        {
            PreLook(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Handler for the Died command
        /// </summary>
        public virtual void DiedHandler(DiedCommand command)
        {
            Died(command.Sender as CharacterControlViewModel);
        }
        
        /// <summary>
        /// Called when the PlayRequest command is invoked.
        /// </summary>
        public virtual void PlayRequest(CharacterControlViewModel viewModel, AnimaitonPlayRequest arg)
        {
        }
        
    }
}
