// Stand-in for Unity's Animator, AnimatorStateInfo and RuntimeAnimatorController, written for this
// project's build. No clips are played: an Animator keeps its parameters and its current state,
// whose time runs with the player loop (normalizedTime = time in the state / the state's length).
// A controller, when one is set, lists the states (name, length and the animation events of the
// state's clip; the first is the default) and the transitions that parameters, triggers or the end
// of a state take. An event calls its method on the Animator's GameObject (as SendMessage does)
// when the state's time passes the event's time. Play, like the engine's,
// takes effect on the Animator's next update; disabling the Animator or its object resets it.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        public class State
        {
            public string name;
            public float length = 1.0f;
            public Event[] events = new Event[0];
        }

        /// <summary>An animation event of a state's clip: functionName at time seconds (given
        /// stringParameter when the method takes one).</summary>
        [Serializable]
        public class Event
        {
            public string functionName;
            public float time;
            public string stringParameter;
        }

        public enum ConditionMode
        {
            If = 1,
            IfNot = 2,
            Greater = 3,
            Less = 4,
            Equals = 6
        }

        /// <summary>From a state ("" = any state) to another, when the condition holds and, if
        /// exitTime is above 0, the state's normalized time has reached it.</summary>
        [Serializable]
        public class Transition
        {
            public string from = "";
            public string to;
            public string parameter = "";
            public ConditionMode mode = ConditionMode.If;
            public float threshold;
            public float exitTime;
        }

        public State[] m_States = new State[0];
        public Transition[] m_Transitions = new Transition[0];

        internal State FindState(int hash)
        {
            foreach (State s in m_States)
            {
                if (Animator.StringToHash(s.name) == hash || Animator.StringToHash(Animator.BaseLayer + s.name) == hash)
                {
                    return s;
                }
            }
            return null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal int m_shortNameHash;
        internal int m_fullPathHash;
        internal float m_normalizedTime;
        internal float m_length;

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_shortNameHash || hash == m_fullPathHash;
        }

        public int shortNameHash
        {
            get { return m_shortNameHash; }
        }

        public float normalizedTime
        {
            get { return m_normalizedTime; }
        }

        public float length
        {
            get { return m_length; }
        }
    }

    public class Animator : Behaviour
    {
        internal const string BaseLayer = "Base Layer.";

        private static uint[] s_crcTable;

        [SerializeField]
        private RuntimeAnimatorController m_Controller;

        private readonly Dictionary<int, float> m_parameters = new Dictionary<int, float>();
        private readonly HashSet<int> m_triggers = new HashSet<int>();
        // The running state is not copied by Instantiate: a copy starts afresh.
        [NonSerialized]
        private bool m_hasState, m_hasPending;
        [NonSerialized]
        private int m_stateHash, m_stateFullHash, m_pendingHash;
        [NonSerialized]
        private float m_stateLength, m_stateTime, m_pendingTime;

        public float speed { get; set; } = 1.0f;

        /// <summary>The engine's name hash: the CRC-32 of the UTF-8 name.</summary>
        public static int StringToHash(string name)
        {
            if (s_crcTable == null)
            {
                uint[] table = new uint[256];
                for (uint i = 0; i < 256; ++i)
                {
                    uint c = i;
                    for (int k = 0; k < 8; ++k)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[i] = c;
                }
                s_crcTable = table;
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc = s_crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        //
        // Parameters
        //
        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            m_triggers.Add(id);
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            m_parameters[id] = value ? 1.0f : 0.0f;
        }

        public float GetFloat(int id)
        {
            float value;
            return m_parameters.TryGetValue(id, out value) ? value : 0.0f;
        }

        //
        // States
        //
        public void Play(string stateName)
        {
            Play(StringToHash(stateName), -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash)
        {
            Play(stateNameHash, -1, float.NegativeInfinity);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (m_Controller != null && m_Controller.FindState(stateNameHash) == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            m_hasPending = true;
            m_pendingHash = stateNameHash;
            m_pendingTime = float.IsNegativeInfinity(normalizedTime) ? 0.0f : normalizedTime;
        }

        /// <summary>The old Stop: it ends recorder playback, so outside it nothing changes.</summary>
        [Obsolete("Animator.Stop is obsolete. Use Animator.StopPlayback instead")]
        public void Stop()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (m_hasState)
            {
                info.m_shortNameHash = m_stateHash;
                info.m_fullPathHash = m_stateFullHash;
                info.m_length = m_stateLength;
                info.m_normalizedTime = m_stateLength > 0.0f ? m_stateTime / m_stateLength : 1.0f;
            }
            return info;
        }

        /// <summary>Moves the Animator on by deltaTime seconds, as the engine's update does.</summary>
        public void Update(float deltaTime)
        {
            if (m_hasPending)
            {
                m_hasPending = false;
                Enter(m_pendingHash);
                m_stateTime = m_pendingTime * m_stateLength;
            }
            else if (!m_hasState && m_Controller != null && m_Controller.m_States.Length > 0)
            {
                Enter(StringToHash(m_Controller.m_States[0].name));
            }
            float before = m_stateTime;
            m_stateTime += deltaTime * speed;
            if (m_Controller == null)
            {
                return;
            }
            RuntimeAnimatorController.State current = m_Controller.FindState(m_stateHash);
            if (current != null)
            {
                foreach (RuntimeAnimatorController.Event e in current.events)
                {
                    if (e.time > before && e.time <= m_stateTime)
                    {
                        gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.RequireReceiver);
                    }
                }
            }
            // A few transitions may follow each other within one update.
            for (int guard = 0; guard < 8; ++guard)
            {
                RuntimeAnimatorController.Transition taken = null;
                foreach (RuntimeAnimatorController.Transition t in m_Controller.m_Transitions)
                {
                    if (CanTake(t))
                    {
                        taken = t;
                        break;
                    }
                }
                if (taken == null)
                {
                    return;
                }
                m_triggers.Remove(StringToHash(taken.parameter));
                float carried = taken.exitTime > 0.0f ? m_stateTime - taken.exitTime * m_stateLength : 0.0f;
                Enter(StringToHash(taken.to));
                m_stateTime = Math.Max(0.0f, carried);
            }
        }

        /// <summary>On disable the engine drops the Animator's state and parameters; it starts
        /// afresh when enabled again.</summary>
        internal override void EngineDisabled()
        {
            m_parameters.Clear();
            m_triggers.Clear();
            m_hasState = false;
            m_hasPending = false;
        }

        private bool CanTake(RuntimeAnimatorController.Transition t)
        {
            if (!string.IsNullOrEmpty(t.from) ? StringToHash(t.from) != m_stateHash : StringToHash(t.to) == m_stateHash)
            {
                return false;
            }
            if (t.exitTime > 0.0f && (m_stateLength > 0.0f ? m_stateTime / m_stateLength : 1.0f) < t.exitTime)
            {
                return false;
            }
            if (string.IsNullOrEmpty(t.parameter))
            {
                return t.exitTime > 0.0f;
            }
            int id = StringToHash(t.parameter);
            float value = GetFloat(id);
            switch (t.mode)
            {
                case RuntimeAnimatorController.ConditionMode.If:
                    return value != 0.0f || m_triggers.Contains(id);
                case RuntimeAnimatorController.ConditionMode.IfNot:
                    return value == 0.0f && !m_triggers.Contains(id);
                case RuntimeAnimatorController.ConditionMode.Greater:
                    return value > t.threshold;
                case RuntimeAnimatorController.ConditionMode.Less:
                    return value < t.threshold;
                case RuntimeAnimatorController.ConditionMode.Equals:
                    return value == t.threshold;
                default:
                    return value != t.threshold;
            }
        }

        private void Enter(int hash)
        {
            RuntimeAnimatorController.State state = m_Controller != null ? m_Controller.FindState(hash) : null;
            m_hasState = true;
            m_stateHash = state != null ? StringToHash(state.name) : hash;
            m_stateFullHash = state != null ? StringToHash(BaseLayer + state.name) : hash;
            m_stateLength = state != null ? state.length : 0.0f;
            m_stateTime = 0.0f;
        }
    }
}
