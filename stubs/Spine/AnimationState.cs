// Stand-in for Spine's runtime (namespace Spine): the animation state without a skeleton renderer.
// Per track it keeps the current entry and the entries queued behind it; time comes from
// SkeletonAnimation.Update. A non-looping entry ends after its animation's length; a looping one
// plays on until something is queued behind it, which then starts at the end of the current loop.
// A queued entry starts `delay` seconds after the one before it ends. Events come from the host
// through FireEvent, as the skeleton file's event keys would.
using System;
using System.Collections.Generic;

namespace Spine {
    public class EventData {
        internal EventData(string name) { Name = name; }
        public string Name { get; }
    }

    public class Event {
        internal Event(EventData data) { Data = data; }
        public EventData Data { get; }
    }

    public class Animation {
        internal Animation(string name, float duration) { Name = name; Duration = duration; }
        public string Name { get; }
        internal float Duration { get; }
    }

    public class TrackEntry {
        internal bool loop;
        internal float time, startAt;
        internal TrackEntry next;
        public Animation Animation { get; internal set; }
        internal int TrackIndex;
        // Track time at which this entry ends on its own; a loop never does.
        public float TrackEnd { get { return loop ? float.MaxValue : Animation.Duration; } }

        internal float EndOfPass() {
            var d = Animation.Duration;
            if (!loop || d <= 0f) return d;
            return d * Math.Max(1f, (float)Math.Ceiling(time / d));
        }
    }

    // Holds no bones, so the setup pose has nothing to restore.
    public class Skeleton {
        public void SetToSetupPose() { }
    }

    public class AnimationState {
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);
        public event TrackEntryEventDelegate Event;

        readonly Func<string, float> length;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(Func<string, float> length) { this.length = length; }

        public TrackEntry GetCurrent(int trackIndex) {
            TrackEntry e;
            return tracks.TryGetValue(trackIndex, out e) ? e : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
            var e = Entry(trackIndex, animationName, length(animationName), loop);
            tracks[trackIndex] = e;
            return e;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
            return Queue(Entry(trackIndex, animationName, length(animationName), loop), delay);
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay) {
            return Queue(Entry(trackIndex, "<empty>", mixDuration, false), delay);
        }

        public void ClearTrack(int trackIndex) { tracks.Remove(trackIndex); }

        public void ClearTracks() { tracks.Clear(); }

        public void FireEvent(string eventName, int trackIndex = 0) {
            if (Event != null) Event(GetCurrent(trackIndex), new Spine.Event(new EventData(eventName)));
        }

        public void Update(float delta) {
            foreach (var i in new List<int>(tracks.Keys)) {
                var e = tracks[i];
                e.time += delta;
                while (e.next != null && e.time >= e.next.startAt) {
                    e.next.time = e.time - e.next.startAt;
                    e = e.next;
                }
                if (e.next == null && !e.loop && e.time >= e.Animation.Duration) tracks.Remove(i);
                else tracks[i] = e;
            }
        }

        TrackEntry Entry(int trackIndex, string name, float duration, bool loop) {
            return new TrackEntry { Animation = new Animation(name, duration), TrackIndex = trackIndex, loop = loop };
        }

        TrackEntry Queue(TrackEntry e, float delay) {
            var last = GetCurrent(e.TrackIndex);
            if (last == null) {
                e.time = -delay;
                tracks[e.TrackIndex] = e;
                return e;
            }
            while (last.next != null) last = last.next;
            e.startAt = last.EndOfPass() + delay;
            last.next = e;
            return e;
        }
    }
}
