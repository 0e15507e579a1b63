using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELRIVEX
{
    //---------------------------
    // A generic abstract state machine implemented as a component. 
    // Takes a class derived from State as it's type. The states
    // are ideally added through the inspector. The states can also
    // be added with AddState.
    //---------------------------
    public abstract class StateMachine<T> : MonoBehaviour
                                            where T : State
    {
        /// <summary>
        /// When false, duplicate adds, unknown ids and repeat switches fail silently with no log.
        /// </summary>
        public bool m_allowDebug;   // Intended to prevent Debug.LogWarnings from
                                    // being printed from within methods. Can be
                                    // helpful when calling method every frame.
        //---------------------------
        // Protected attributes.

        [SerializeField]
        protected int m_initialStateIndex;      // Initial state to switch to at start.

        // List provides a editable interface in the Unity inspector. Can
        // provide a list of states instead of adding them manually.
        [SerializeField]
        protected List<T> m_states = new List<T>();

        // Dictionary provides an efficient key-based (StateID) data structure
        // for the states in the machine.
        protected Dictionary<int, T> m_mappedStates = new Dictionary<int, T>();

        //---------------------------
        // Public attributes.

        // Current state object of the machine.
        // Change with SwitchState.
        public T CurrentState { get; protected set; }

        // The ID for the state that was the current state
        // before the last call to SwitchState.
        public int PrevStateID { get; protected set; }

        /// <summary>
        /// AddState runs in list order, so when two list entries share an id the first one listed
        /// is kept.
        /// </summary>
        protected virtual void Start()
        {
            // States can be added through the inspector in 'm_states'
            // instead of using 'AddState' directly. If 'AddState' isn't used
            // to initialize the states, the states need to be handles
            // by adding them manually, as below.
            foreach(T state in m_states) { AddState(state); }

            // If at least one state was added, switch to the initial state.
            if (m_mappedStates.Count > 0) { SwitchState(m_initialStateIndex); }
        }

        /// <summary>
        /// Time.deltaTime is passed in so states scale per-frame work by real frame time.
        /// </summary>
        protected virtual void Update()
        {
            // Important to check if the current state is null, otherwise a
            // NullReferenceException will be thrown from within the state machine
            // script. The Unity object comparison also treats destroyed
            // components as null.
            if (CurrentState != null) { CurrentState.UpdateState(Time.deltaTime); }
        }

        // Add a state to the hash map if it doesn't exist with the
        // default id. Returns true if the state was added. 
        public bool AddState(T state)
        {
            // Only add the state if it doesn't already exist in the dictionary
            // We can use the State.StateID as the dictionary's hash key.
            if (!m_mappedStates.ContainsKey(state.StateID))
            {
                // Dictionary uses the state.StateID property as a key.
                m_mappedStates[state.StateID] = state;
                // Neither OnEnter nor the current state is touched here; adding only registers the
                // state.
                return true;    // State was added successfully.
            }
            else
            {
                // A duplicate id leaves the state already stored in place; the new one is dropped.
                if (m_allowDebug)
                {
                    // A state whose StateID is never set reports 0 here.
                    Debug.LogWarning("Alvotia.StateMachine.AddState: " + state.StateID +
                " - Key already exists in states dictionary. Please use a" +
                " different key to define this state.");
                }

                // Callers may check this to detect an id collision.
                return false;    // Could not add new state.
            }
        }

        // Switches to a new state in the machine.
        public virtual void SwitchState(int stateID)
        {
            // First check that the dictionary contains a mapped state explicitly.
            if (!m_mappedStates.ContainsKey(stateID))
            {
                // An unknown id leaves CurrentState and PrevStateID unchanged.
                if (m_allowDebug)
                {
                    Debug.LogWarning("Alvotia.StateMachine.SwitchState: " + stateID +
                    " - Key does not exist in states dictionary. Please specify" +
                    " a valid state ID");
                }

                // Despite the Start call, m_initialStateIndex is used as a state id, not a list
                // index; with ids 10 and 20 an index of 0 matches nothing.
                return;
            }

            // Update our current state's reference to the new state if
            // our current state isn't null (first SwitchState called).
            if (CurrentState != null)
            {
                // Check if we are already in the same state.
                if (stateID == CurrentState.StateID)
                {
                    // Already running, do nothing.
                    if (m_allowDebug)
                    {
                        // Switching to the current id never reruns OnExit or OnEnter.
                        Debug.LogWarning("Alvotia.Game.SwitchState: " + stateID +
                                    " - State is already running");
                    }
                    return;
                }

                // OnExit runs before CurrentState changes, so the old state can still read the
                // machine as it was.
                CurrentState.OnExit();          // Call the current state cleanup.
                // On the first switch CurrentState is null, so PrevStateID stays at its default of
                // 0.
                PrevStateID = CurrentState.StateID;
            }

            // Now update our current state with the new state and call OnEnter.
            CurrentState = m_mappedStates[stateID];

            // Only enter the state if it is a live Unity object.
            if (CurrentState != null) { CurrentState.OnEnter(); }
        }
    }
}
