using UnityEngine;
using System.Collections.Generic;

namespace Alvotia.UserInterface {
    // Used to deal with the detail of how to apply Undo data
    public interface IUndoItem<T> {
        void ApplyUndo(T ctrl);
    }

    /// <summary>
    /// Each entry in the change list is one recorded step, made of every item added since the last
    /// RecordState. Emptied lists go back to the pool to be reused.
    /// </summary>
    public class UndoStack<T> { // This class case the creator to choose which data to store and how to use them

        private Stack<List<IUndoItem<T>>> m_listPool; // Spare changes
        private List<List<IUndoItem<T>>> m_changeStack; // All recorded changes
        private List<IUndoItem<T>> m_pendingChanges; // changes not yet recorded

        private Dictionary<string, List<IUndoItem<T>>> m_itemPools = new Dictionary<string, List<IUndoItem<T>>>();

        public readonly T Ctrl; //UndoStack belongs to which MonoBehavior
        public readonly int Capacity;

        public System.Action<UndoStack<T>> OnRecordState;
        public System.Action<UndoStack<T>> OnUndo;
        public System.Action<UndoStack<T>> OnClear;
        public System.Action<UndoStack<T>> OnChange;

        private UndoStack() { }

        // Two ways of initialization
        public UndoStack(T ctrl) : this(ctrl, -1) { }
        public UndoStack(T ctrl, int capacity) {
            Ctrl = ctrl;
            Capacity = capacity;

            // A negative capacity means no limit. A capacity of zero keeps Clear from doing
            // anything.
            if(capacity < 0) {
                m_changeStack = new List<List<IUndoItem<T>>>();
                m_listPool = new Stack<List<IUndoItem<T>>>();
            } else {
                m_changeStack = new List<List<IUndoItem<T>>>(capacity);
                m_listPool = new Stack<List<IUndoItem<T>>>(capacity);
            }
        }

        public int Count {
            get { return m_changeStack.Count; }
        }

        // Generally means user did something irreversible
        public void Clear() {
            // With zero capacity Clear returns before touching the stack or raising events.
            if(Capacity == 0) {
                return;
            }

            if(Count > 0) {
                // Cleared step lists are dropped and do not go back to the pool.
                m_changeStack.Clear();
                
                if(OnClear != null) {
                    OnClear(this);
                }
                if(OnChange != null) {
                    OnChange(this);
                }
            }
        }

        // Called whenever an action happens which will affect the stack in the future if RecordState is(not) called.
        public void AddItem(IUndoItem<T> item) {
            // With zero capacity nothing is kept, matching Clear.
            if(Capacity == 0) {
                return;
            }
            // The first item after a record or discard opens a new step. A pooled list is used
            // first, then a new one if there is room, and when full the oldest step is removed and
            // its list reused.
            if(m_pendingChanges == null) {
                // Get from listPool if listPool is not empty
                if(m_listPool.Count > 0) {
                    m_pendingChanges = m_listPool.Pop();
                }
                // Create a list if the changeStack is not full(or capacity is negative)
                else if(Capacity < 0 || m_changeStack.Count < Capacity) {
                    m_pendingChanges = new List<IUndoItem<T>>();
                } else { // end of the stack, reuse the oldest pendingChanges
                    m_pendingChanges = m_changeStack[0];
                    m_changeStack.RemoveAt(0);
                    m_pendingChanges.Clear();
                }
            }

            m_pendingChanges.Add(item);
        }

        // pendingChanges -> changeStack
        public void RecordState() {
            // Recording with no pending items does nothing and raises no events.
            if(m_pendingChanges != null) {
                m_changeStack.Add(m_pendingChanges);
                m_pendingChanges = null;
                
                if(OnRecordState != null) {
                    OnRecordState(this);
                }
                if(OnChange != null) {
                    OnChange(this);
                }
            }
        }

        // restore pendingChanges
        public void DiscardState() {
            // Pending items are thrown away without being undone, and their list goes back to the
            // pool.
            if(m_pendingChanges != null) {
                m_pendingChanges.Clear();
                m_listPool.Push(m_pendingChanges);
                m_pendingChanges = null;
            }
        }

        // do change (rollback)
        public void Undo() {
            // Pending, unrecorded items are discarded without being undone before the last
            // recorded step is rolled back.
            DiscardState();

            if(Count > 0) {
                List<IUndoItem<T>> undoneChanges = m_changeStack[m_changeStack.Count - 1];
                m_changeStack.RemoveAt(m_changeStack.Count - 1);
                // Items are undone newest first, the reverse of the order they were added, so
                // later changes are reverted before the ones they built on.
                while(undoneChanges.Count > 0) {
                    int undoneChangesLastIndex = undoneChanges.Count - 1;
                    undoneChanges[undoneChangesLastIndex].ApplyUndo(Ctrl);
                    undoneChanges.RemoveAt(undoneChangesLastIndex);
                }
                m_listPool.Push(undoneChanges);
                
                if(OnUndo != null) {
                    OnUndo(this);
                }
                if(OnChange != null) {
                    OnChange(this);
                }
            }
        }
    }
}
