/*
 * Keeps the undo panel shown once the arrangement has flowers or undo history, and enables its
 * button only while the undo stack is non-empty. The button is wired to ArrangementCtrl.Undo once
 * in Awake. The controller's events are subscribed only while this component is enabled. This
 * class shows the panel but never hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
    public class ArrangementUndoPanelCtrl : MonoBehaviour
    {
        [SerializeField]
        private ArrangementCtrl m_arrangementCtrl = null;

        [SerializeField]
        private AnimatedPanel m_panel = null;

        [SerializeField]
        private Button m_button = null;

        private void Awake()
        {
            m_button.onClick.AddListener(m_arrangementCtrl.Undo);
        }

        private void OnEnable()
        {
            m_arrangementCtrl.OnUndoStackCountChanged += handleUndoStackCountChanged;
            m_arrangementCtrl.OnArrangementChanged += handleArrangementChanged;

            // Undo history: panel shown, button enabled. Flowers but no history: panel shown,
            // button disabled. Neither: the panel state is left untouched.
            if (m_arrangementCtrl.UndoStackCount > 0)
            {
                m_panel.Show(this);
                m_button.interactable = true;
            }
            else if (m_arrangementCtrl.arrangement != null && m_arrangementCtrl.arrangement.GetFlowerCount() > 0)
            {
                m_panel.Show(this);
                m_button.interactable = false;
            }
        }

        private void OnDisable()
        {
            m_arrangementCtrl.OnUndoStackCountChanged -= handleUndoStackCountChanged;
            m_arrangementCtrl.OnArrangementChanged -= handleArrangementChanged;
        }

        private void handleArrangementChanged(ArrangementCtrl sender, ArrangementData previousArrangement, ArrangementData currentArrangement)
        {
            // An arrangement change is handled exactly like a change in the undo count.
            handleUndoStackCountChanged();
        }

        private void handleUndoStackCountChanged()
        {
            if (!m_panel.isShowing)
            {
                m_panel.Show(this);
            }

            m_button.interactable = m_arrangementCtrl.UndoStackCount > 0;
        }
    }
}
