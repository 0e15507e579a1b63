using UnityEngine;

namespace WELRIVEX
{
    //---------------------------
    // Abstract class for all states used by
    // StateMachine<T>.
    //---------------------------
    public abstract class State : MonoBehaviour
    {
        /// <summary>
        /// Zero until a derived SetStateID assigns it, so every state that never sets an id shares
        /// key 0 in the machine.
        /// </summary>
        protected int m_stateID;

        /// <summary>
        /// The machine reads this in AddState, so it must be set before Start runs; Init does that
        /// from Awake.
        /// </summary>
        public int StateID
        {
            // Unique state id. Used as the key for the state in
            // the state machine dictionary.
            get { return m_stateID; }

            // Set by derived classes
            protected set { m_stateID = value; }
        }

        // Method called when this state is switched to by the
        // state machine. Start animations, change behavior here.
        public abstract void OnEnter();

        // Method called when another state is switched to by the
        // state machine. Stop animations, change behavior here.
        public abstract void OnExit();

        // Called every frame.
        public abstract void UpdateState(float deltaTime);

        // Abstract method for setting the StateID.
        protected abstract void SetStateID();

        // Called when the script is being loaded.
        // Allows the loading of resources before the
        // first frame update occurs.
        public virtual void Awake() { Init(); }

        // Initializes the object's state.
        // Called from Awake, before Start.
        protected virtual void Init()
        {
            // Set state ID in Awake so states can be
            // added during Start.
            SetStateID();
        }

        /// <summary>
        /// string.Format gets a string already built by concatenation, so it acts only as a
        /// pass-through.
        /// </summary>
        public override string ToString()
        {
            // Implement your derived class of State and
            // override ToString to print useful debug info here.
            return string.Format("State ID: " + m_stateID);
        }
    }
}
