/*
 * Counts seconds down while running, through a per-Update-frame UniRx subscription made on the
 * first Resume only. Pause just stops ticks. On reaching zero, it stops, disposes the subscription
 * and emits timePassed once.
 */
using System;
using UniRx;
using UnityEngine;

namespace zendator {
    /// <summary>
    /// A pausable countdown. Resume starts it; timePassed fires once when the time has run out.
    /// </summary>
    public class CountDownTimer {
        public Subject<Unit> timePassed = new Subject<Unit>();
        private float remaining;
        private bool running;
        private IDisposable tick;

        public CountDownTimer(float seconds) {
            remaining = seconds;
        }

        public void Pause() {
            running = false;
        }

        public void Resume() {
            running = true;
            if(tick == null)
                tick = Observable.IntervalFrame(1, FrameCountType.Update).Subscribe(f => Tick());
        }

        private void Tick() {
            if(!running)
                return;
            remaining -= Time.deltaTime;
            // For example, 2 seconds at frames of 0.5 seconds emits on the fourth tick, when
            // remaining reaches 0.
            if(remaining > 0f)
                return;
            running = false;
            tick.Dispose();
            timePassed.OnNext(Unit.Default);
        }
    }
}
