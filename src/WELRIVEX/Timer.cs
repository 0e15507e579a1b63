using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELRIVEX
{
    //---------------------------
    // A simple timer component with a push model for creating
    // event driven timers that fire callbacks for interested
    // objects. Allows multiple modes. Extendable for user-defined
    // timer modes.
    //---------------------------
    public class Timer : MonoBehaviour
    {
        // Enum definiting the current state of the Timer
        public enum State
        {
            /// <summary>
            /// A new Timer starts Stopped; only Run sets Running.
            /// </summary>
            Running = 0,
            Stopped
        }

        // Enum definiting the mode of the Timer
        public enum Mode
        {
            FreeRun = 0,
            Timeout,
        }

        /// <summary>
        /// Receives the timer that finished so one handler can serve several timers.
        /// </summary>
        public delegate void TimerFinishHandler(Timer timer);

        public bool m_debug;    // Intended to prevent Debug.LogWarnings from
                                // being printed from within methods. Can be
                                // helpful when calling method every frame.

        protected IEnumerator m_coroutine;    // Sub-coroutine that exists
                                              // during running of Timer

        protected State m_state = State.Stopped;   // Current Timer state    
        /// <summary>
        /// Accumulates Time.deltaTime, so it follows scaled time and does not advance while
        /// timeScale is 0.
        /// </summary>
        protected double m_elapsedTime;            // Actual ellapsed time

        /// <summary>
        /// Setting the Timeout property switches the mode to Timeout; writing this field in the
        /// inspector does not.
        /// </summary>
        [SerializeField]
        protected double m_timeout;                // Max time if Mode.Timeout
        /// <summary>
        /// The mode chosen in the inspector takes effect only when Start sends it through
        /// TimerMode.
        /// </summary>
        [SerializeField]
        protected Mode m_mode;                     // Current Timer Mode

        //---------------------------
        // Properties
        //---------------------------
        public State CurrentState { get { return m_state; } }
        public double ElapsedTime
        { 
            get { return m_elapsedTime; }
            protected set { m_elapsedTime = value; } 
        }

        public double Timeout
        {
            // For Mode.Timeout. Returns seconds for the timeout.
            get { return m_timeout; }
            // Any assignment, including 0, forces Mode.Timeout, so with Timeout at 0 the timer
            // finishes on its first update.
            set
            {
                m_timeout = value;
                TimerMode = Mode.Timeout;   // Auto update TimerMode
                // Check if we've already set the timeout before states run.
                if (m_state == State.Running)
                {
                    // Timeout shouldn't really be changed during running.
                    if (m_debug) { Debug.Log("Timer.Timeout: WARNING - timeout changed while running."); }
                }
            }
        }

        /// <summary>
        /// Negative once ElapsedTime passes Timeout, and meaningless in FreeRun, where Timeout may
        /// be 0.
        /// </summary>
        public double TimeLeft  // Same
        { get { return Timeout - ElapsedTime; } }

        public Mode TimerMode
        {
            // Changing the mode need not stop the timer.
            get { return m_mode; }
            // Replacing m_timerMethod while running takes effect on the next frame of UpdateTimer.
            set
            {
                m_mode = value;
                // Set the timer method
                switch (m_mode)
                {
                    case Mode.Timeout:
                        {
                            if(m_debug) { Debug.Log("Timer.TimerMode: Mode.Timeout"); }
                            // Method to be called when "Run" is invoked
                            m_timerMethod = TimeoutTimer;
                        }
                        break;
                    // FreeRun clears the callback, so the timer counts up forever and never fires
                    // TimerFinishedEvent.
                    default:                                // Mode.FreeRun
                        {
                            if (m_debug) { Debug.Log("Timer.SwitchMode: Mode.FreeRun"); }
                            // No method needed for default timer.
                            m_timerMethod = null;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reassigning the serialized mode binds m_timerMethod; without it a Timeout-mode timer
        /// would never check its limit.
        /// </summary>
        private void Start() { TimerMode = m_mode; }    // Set our timer mode so we aren't using default.
        /// <summary>
        /// Ends the coroutine loop when the component is destroyed.
        /// </summary>
        private void OnDestroy() { Stop(); }
        private void SetupDefaults()
        {
            // Restore to normal state
            ElapsedTime = 0.0;
            // This assignment switches the mode to Timeout, so the next line is needed to end in
            // FreeRun.
            Timeout = 0.0;
            TimerMode = Mode.FreeRun;
            // After defaults the timer is Stopped, which is why ResetAndRun calls Run afterward.
            Stop();
        }

        //---------------------------
        // Public methods
        //---------------------------
        public void Run()
        {
            // Runs a new coroutine as a member, making controlling
            // and tracking easier.
            if (m_state != State.Running)
            {
                m_state = State.Running;
                // Started by name so that StopCoroutine with the same name can end it.
                StartCoroutine("UpdateTimer");
                if (m_debug) { Debug.Log("Timer.Run: Now running"); }
            }
            else if(m_debug) { Debug.Log("Timer.Run: Cannot run, already running"); }
        }

        public void Stop()
        {
            // Stops our coroutine and change state if needed.
            m_state = State.Stopped;
            // Also called from inside UpdateTimer through TimeoutTimer; setting Stopped first
            // ensures the loop exits either way.
            StopCoroutine("UpdateTimer");
            if (m_debug) { Debug.Log("Timer.Stop: Stopped successfully"); }
        }

        // Resets and runs the Timer. Pass true to have the timer revert to
        // default settings to run the default timer.
        public void ResetAndRun(bool backToDefaults = false)
        {
            // With defaults the reset stops the timer, so Run starts a new coroutine; without them
            // a running timer just keeps going from 0.
            Reset(backToDefaults);
            Run();
        }

        public void Reset(bool backToDefaults = false)
        {
            // Only ElapsedTime is cleared on the plain path; mode, timeout and running state stay
            // as they are.
            if (backToDefaults) { SetupDefaults(); }    // Call our reset function
            else { ElapsedTime = 0.0; }

            // Check if we reset while timer was still running.
            if (m_state == State.Running)
            { 
                // Shouldn't be reseting when timer is running unless intended.
                if (m_debug) { Debug.Log("Timer.Reset: WARNING - Reset while running"); } 
            }
            if (m_debug) { Debug.Log("Timer.Reset: Reset successful"); }
        }

        //---------------------------
        // Coroutines
        //---------------------------
        private IEnumerator UpdateTimer()
        {
            // So we can track this timer and use Stop
            while (m_state != State.Stopped)    // While timer is running
            {
                // Time is added before the check, so the first frame already counts, and the event
                // fires on the frame ElapsedTime first reaches the limit: with Timeout 1.0 and 0.4
                // s frames it fires at 1.2.
                ElapsedTime += Time.deltaTime;  // Updates timer

                // Passes the timer the ElapsedTime for the current update each
                // frame. The ideal situation is to set the time once and not check
                // the inbuilt "if (ElapsedTime >= m_timeout)" each frame (also a lot
                // less flexible), though some assumptions do not allow for this (time
                // changes, or other conditions). Using a delegate also introduces
                // overhead through this per-frame call. The object could also subscribe
                // to an update event, but introduced overhead would also be subscription
                // and unsubscription to the event. 
                if(m_timerMethod != null) { m_timerMethod(ElapsedTime); }

                if (m_debug) { Debug.Log("Timer.UpdateTimer: ElapsedTime = " + ElapsedTime); }
                if (m_debug) { Debug.Log("Timer.UpdateTimer: DeltaTime = " + Time.deltaTime); }
                yield return null;
            }
            yield break;
        }

        //---------------------------
        // Public, subscriber-based events
        //---------------------------
        public event TimerFinishHandler TimerFinishedEvent;

        //---------------------
        // Event Callbacks
        //---------------------
        private void TimeoutTimer(double elapsedTime)
        {
            // Uses >= so an exact match also finishes.
            if (elapsedTime >= Timeout)
            {
                // Stopped before firing so a handler may call Run or ResetAndRun to restart the
                // timer without Run refusing.
                Stop();
                // Fire our event here
                FireTimerFinishedEvent();
            }
        }

        private void FireTimerFinishedEvent()
        {
            // The event fires only from TimeoutTimer, that is, only in Timeout mode.
            if (m_debug) { Debug.Log("Timer.FireTimerFinishedEvent: Timer finished"); }
            // Check explicity if there is a method to invoke on this event.
            if (TimerFinishedEvent != null) { TimerFinishedEvent(this); }
        }

        // Assigns the current timer method to the appropriate function for
        // the current state.
        private delegate void TimerMethod(double elapsedTime);
        private TimerMethod m_timerMethod;
    }
}
