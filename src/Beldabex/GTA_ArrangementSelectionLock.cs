/*
 * Tutorial action that finds the first ArrangementView in the loaded scene and sets its
 * LockSelection flag to the value given at construction; if no such view exists, nothing happens.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTA_ArrangementSelectionLock : ITutorialAction
    {
        private readonly bool m_arrangementSelectionLocked;

        private GTA_ArrangementSelectionLock() { }

        public GTA_ArrangementSelectionLock(bool arrangementSelectionLocked)
        {
            m_arrangementSelectionLocked = arrangementSelectionLocked;
        }

        public void Invoke()
        {
            ArrangementView arrangementView = Object.FindObjectOfType<ArrangementView>();
            if (arrangementView != null)
            {
                arrangementView.LockSelection = m_arrangementSelectionLocked;
            }
        }
    }
}
