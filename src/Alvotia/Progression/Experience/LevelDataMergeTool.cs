namespace Alvotia.Progression.Experience
{
    using System;
    using System.Collections.Generic;

    public static class LevelDataMergeTool
    {
        /// <summary>
        /// Merges one state into the to another, increasing counts where necessary. Items will be marked as new if the id 
        /// could not be found in the object we are merging to
        /// </summary>
        /// <param name="toState">Merge target</param>
        /// <param name="fromState">The data to merge in</param>
        public static void MergeStates(Dictionary<string, StateData> toState, Dictionary<string, StateData> fromState)
        {
            foreach (var stateKey in fromState)
            {
                StateData toValue = null;
                toState.TryGetValue(stateKey.Key, out toValue);

                if (toValue != null)
                {
                    // This is the same instance as toValue, so the count is updated in place
                    // inside toState.
                    StateData state = toState[stateKey.Key];
                    state.Count = Math.Max(toValue.Count, stateKey.Value.Count);
                }
                else 
                {
                    // The incoming object itself is stored, not a copy, so it is shared with
                    // fromState and its IsNew flag changes there too. It is keyed by its ID, not
                    // by the fromState key.
                    StateData fromValue = stateKey.Value;
                    fromValue.IsNew = true;
                    toState[fromValue.ID] = fromValue;
                }
            }
        }

        /// <summary>
        /// Creates a differential set of states which represents the changes that need to be made to the current state
        /// to be able to reach the target state
        /// </summary>
        /// <param name="currentState">The origin state</param>
        /// <param name="targetState">Target state</param>
        /// <returns>Differnetial state</returns>
        public static Dictionary<string, StateData> CreateStateDiff(Dictionary<string, StateData> currentState, Dictionary<string, StateData> targetState)
        {
            if (currentState == null && targetState == null) 
            { 
                throw new ArgumentNullException("currentState, targetState", "values cannot be null"); 
            }
            // With one side null the other dictionary is returned as it is, not as a new diff.
            if (currentState == null) { return targetState; }
            if (targetState == null) { return currentState; }

            Dictionary<string, StateData> differential = new Dictionary<string, StateData>();

            foreach (var state in targetState)
            {
                StateData inCurrentState = null;
                currentState.TryGetValue(state.Key, out inCurrentState);

                if (inCurrentState != null)
                {
                    StateData diffState = new StateData(inCurrentState);
                    diffState.IsNew = false;
                    // Target 5 against current 3 gives a diff of 2; target 2 against current 3
                    // gives 0 and no entry.
                    int diffCount = Math.Max(0, state.Value.Count - inCurrentState.Count);
                    if (diffCount > 0)
                    {
                        diffState.Count = diffCount;
                        differential[state.Key] = diffState;
                    }
                }
                else
                {
                    StateData stateValue = state.Value;
                    differential[state.Key] = new StateData(stateValue.ID, stateValue.Tag, stateValue.Count, true);
                }
            }

            return differential;
        }
    }

    public class StateData
    {
        public string ID;
        public int Tag;
        public int Count;
        public bool IsNew;

        public StateData(StateData data) : this(data.ID, data.Tag, data.Count, data.IsNew)
        {
            
        }

        public StateData(string id, int tag, int count, bool isNew = false)
        {
            this.ID = id;
            this.Tag = tag;
            this.Count = count;
            this.IsNew = isNew;
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}, IsNew: {2}", ID, Count, IsNew);
        }
    }
}
