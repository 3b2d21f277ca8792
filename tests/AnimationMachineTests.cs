/*
 * Drives the character animation view model through its commands and observable properties, and
 * checks which Control and Overlay states follow. In the stub properties every assignment
 * notifies, and a trigger moves a machine only when the current state holds a transition for it.
 * Two tests round-trip data: the view model through a dictionary-backed serializer stream, and a
 * play request through its JSON text. The last test resets the shared host and creates a loader
 * and a view inside a loading scope. It then steps once so the view binds to the view model the
 * loader registered.
 */
using System.Collections.Generic;
using System.Linq;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using UnityEngine;
using Xunit;
using zendator.anim;

public class AnimationMachineTests {
    /// <summary>
    /// Builds a view model with no kernel or aggregator; null is accepted because the stub
    /// ViewModel constructor never reads its aggregator argument.
    /// </summary>
    static CharacterControlViewModel Hero() {
        return new CharacterControlViewModel(null);
    }

    [Fact]
    public void TriggerWithoutTransitionFromCurrentStateLeavesIt() {
        var vm = Hero();
        Assert.IsType<Idle>(vm.Control);
        vm.ExecuteinAir();
        vm.ExecuteGripReleased();
        vm.ExecutePlayingAnimationComplete();
        Assert.IsType<Idle>(vm.Control);
        vm.ExecuteLevelDone();
        Assert.IsType<PlayEndAnim>(vm.Control);
        vm.ExecuteDied();
        vm.xSpeed = 3f;
        Assert.IsType<PlayEndAnim>(vm.Control);
    }

    [Fact]
    public void DeadLeavesOnlyOnRevived() {
        var vm = Hero();
        vm.xSpeed = 2f;
        Assert.IsType<Run>(vm.Control);
        vm.ExecuteDied();
        Assert.IsType<Dead>(vm.Control);
        vm.xSpeed = 0f;
        vm.xSpeed = 4f;
        vm.isGrounded = false;
        vm.ExecuteJumpPressed();
        vm.ExecuteGrippedRope();
        vm.ExecuteLevelDone();
        vm.ExecutePreGround();
        Assert.IsType<Dead>(vm.Control);
        vm.ExecuteRespawned();
        Assert.IsType<Idle>(vm.Control);
    }

    [Fact]
    public void IdleRunsWhileMovingAndStopsBack() {
        var vm = Hero();
        vm.xSpeed = 0.05f;
        Assert.IsType<Idle>(vm.Control);
        vm.xSpeed = 1.5f;
        Assert.IsType<Run>(vm.Control);
        vm.xSpeed = 1.7f;
        Assert.IsType<Run>(vm.Control);
        vm.xSpeed = 0f;
        Assert.IsType<Idle>(vm.Control);
    }

    [Fact]
    public void JumpLandsThroughJumpEndAfterGroundDelay() {
        // Grounded first and then airborne enters JumpStart, and the finished animation moves it
        // on to JumpHang.
        var vm = Hero();
        vm.isGrounded = true;
        vm.isGrounded = false;
        Assert.IsType<JumpStart>(vm.Control);
        vm.ExecutePlayingAnimationComplete();
        Assert.IsType<JumpHang>(vm.Control);
        // Landing counts only after enough time off the ground. At 0.1 the state stays JumpHang;
        // at 0.3 it enters JumpEnd and the timer is reset to 0. The delay therefore lies between
        // 0.1 and 0.3.
        vm.timeSinceGrounded = 0.1f;
        vm.isGrounded = true;
        Assert.IsType<JumpHang>(vm.Control);
        vm.timeSinceGrounded = 0.3f;
        vm.isGrounded = true;
        Assert.IsType<JumpEnd>(vm.Control);
        Assert.Equal(0f, vm.timeSinceGrounded);
        // PreGround finishes the landing in JustGrounded, from which a speed of 2 starts running.
        vm.ExecutePreGround();
        Assert.IsType<JustGrounded>(vm.Control);
        vm.xSpeed = 2f;
        Assert.IsType<Run>(vm.Control);
    }

    [Fact]
    public void OverlayWaitsPlaysAndReturns() {
        // In WaitForTrigger an elapsed timer does nothing. PreLook arms WaitForLook, which ignores
        // PreHappy. The next elapsed timer plays the animation, and the one after returns to
        // waiting.
        var vm = Hero();
        Assert.IsType<WaitForTrigger>(vm.Overlay);
        vm.ExecuteOverlayTimeElapsed();
        Assert.IsType<WaitForTrigger>(vm.Overlay);
        vm.ExecutePreLook();
        Assert.IsType<WaitForLook>(vm.Overlay);
        vm.ExecutePreHappy();
        Assert.IsType<WaitForLook>(vm.Overlay);
        vm.ExecuteOverlayTimeElapsed();
        Assert.IsType<PlayAnimation>(vm.Overlay);
        vm.ExecuteOverlayTimeElapsed();
        Assert.IsType<WaitForTrigger>(vm.Overlay);
        vm.ExecutePreHappy();
        Assert.IsType<WaitForHappy>(vm.Overlay);
        // CancelOverlay drops an armed WaitForHappy straight back to WaitForTrigger.
        vm.ExecuteCancelOverlay();
        Assert.IsType<WaitForTrigger>(vm.Overlay);
    }

    /// <summary>
    /// Serializer stream backed by a dictionary. Each Serialize call overwrites its key, and each
    /// Deserialize call casts the stored object. A missing name therefore throws
    /// KeyNotFoundException, and a value written as another type throws InvalidCastException.
    /// </summary>
    class Stream : ISerializerStream {
        public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public bool DeserializeBool(string name) { return (bool)Values[name]; }
        public float DeserializeFloat(string name) { return (float)Values[name]; }
        public string DeserializeString(string name) { return (string)Values[name]; }
        public void SerializeBool(string name, bool value) { Values[name] = value; }
        public void SerializeFloat(string name, float value) { Values[name] = value; }
        public void SerializeString(string name, string value) { Values[name] = value; }
    }

    [Fact]
    public void ViewModelStatesSurviveWriteAndRead() {
        // Both machines and the speed are written out and read into a fresh view model. The copy
        // must come back in Run and WaitForHappy with speed 2, not in its own starting states.
        var vm = Hero();
        vm.isGrounded = true;
        vm.xSpeed = 2f;
        vm.ExecutePreHappy();
        var stream = new Stream();
        vm.Write(stream);
        var copy = Hero();
        copy.Read(stream);
        Assert.IsType<Run>(copy.Control);
        Assert.IsType<WaitForHappy>(copy.Overlay);
        Assert.Equal(2f, copy.xSpeed);
    }

    [Fact]
    public void PlayRequestSurvivesSerializeDeserialize() {
        // A full round trip overwrites every field, so track 7 becomes 2. The partial JSON sets
        // only animation, from its number, and leaves track 3 and loop true as they were: absent
        // keys keep current values.
        var req = new AnimaitonPlayRequest { animation = CharacterAnimationTypes.jumpHang, loop = true, setAnimation = true, track = 2 };
        var back = new AnimaitonPlayRequest { track = 7 };
        back.Deserialize(req.Serialize());
        Assert.Equal(CharacterAnimationTypes.jumpHang, back.animation);
        Assert.True(back.loop);
        Assert.True(back.setAnimation);
        Assert.Equal(2, back.track);
        var partial = new AnimaitonPlayRequest { track = 3, loop = true };
        partial.Deserialize("{\"animation\": 7}");
        Assert.Equal(CharacterAnimationTypes.win, partial.animation);
        Assert.Equal(3, partial.track);
        Assert.True(partial.loop);
    }

    /// <summary>
    /// Records Control state names and play requests instead of animating, so the test can see
    /// exactly what the bindings deliver.
    /// </summary>
    class RecordingView : TempCharVNBase {
        public readonly List<string> States = new List<string>();
        public readonly List<PlayRequestCommand> Requests = new List<PlayRequestCommand>();
        public override void ControlChanged(uFrame.MVVM.StateMachines.State arg1) { States.Add(arg1.Name); }
        public override void PlayRequestExecuted(PlayRequestCommand command) { Requests.Add(command); }
    }

    [Fact]
    public void LoaderRegistersDustinAndViewBindsToIt() {
        // Host.Reset comes first so the view cannot resolve a view model registered by an earlier
        // test.
        Host.Reset();
        CharacterAnimationLoader loader;
        RecordingView view;
        using (Host.Loading()) {
            loader = new GameObject("loader").AddComponent<CharacterAnimationLoader>();
            view = new GameObject("hero").AddComponent<RecordingView>();
            view._isGrounded = true;
        }
        // Creating the objects does not bind the view; binding waits for Host.Step. After it,
        // Start resolves the loader's Dustin instead of making a new view model.
        Assert.False(view.IsBound);
        Host.Step();
        Assert.True(view.IsBound);
        var dustin = loader.Dustin;
        Assert.Same(dustin, view.CharacterControl);
        Assert.Same(dustin, loader.CharacterControlController.Dustin);
        // The controller's manager holds Dustin exactly once.
        Assert.Equal(new[] { dustin }, loader.CharacterControlController.CharacterControlViewModels.ToArray());
        dustin.xSpeed = 3f;
        dustin.xSpeed = 0f;
        // Only Run and Idle are recorded: the Idle the machine began in was entered before
        // binding, so it is not reported.
        Assert.Equal(new[] { "Run", "Idle" }, view.States);
        view.ExecutePlayRequest(new AnimaitonPlayRequest { animation = CharacterAnimationTypes.run });
        // Signal.OnNext stamps the sender, so the recorded command carries Dustin as Sender along
        // with the requested animation.
        Assert.Same(dustin, Assert.Single(view.Requests).Sender);
        Assert.Equal(CharacterAnimationTypes.run, view.Requests[0].Argument.animation);
    }
}
