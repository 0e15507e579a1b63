/*
 * Three tutorial actions drive the shared ArrowManager singleton. One hides the arrow. The other
 * two store an offset, a text and an input delay when they are constructed, and pass those values
 * to the manager's flower-arrow or order-arrow method when invoked. Each Invoke returns without
 * any effect when no ArrowManager instance exists.
 */
using UnityEngine;
using Alvotia.Tutorials;



namespace Beldabex
{
    public class GTA_HideArrow : ITutorialAction
    {
        public void Invoke()
        {
            if (ArrowManager.Instance == null)
            {
                return;
            }

            ArrowManager.Instance.Hide();
        }
    }

    public class GTA_ShowArrangementFlowerArrow : ITutorialAction
    {
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        /// <summary>
        /// The parameterless constructor is private, so every instance must be built with an
        /// offset, a text and an input delay.
        /// </summary>
        private GTA_ShowArrangementFlowerArrow()
        {
        }

        public GTA_ShowArrangementFlowerArrow(Vector2 offset, string text, int inputDelay)
        {
            m_offset = offset;
            m_text = text;
            m_inputDelay = inputDelay;
        }

        public void Invoke()
        {
            if (ArrowManager.Instance == null)
            {
                return;
            }

            ArrowManager.Instance.ShowArrangemetnFlowerArrow(m_offset, m_text, m_inputDelay);
        }
    }

    public class GTA_ShowArrangementOrderArrow : ITutorialAction
    {
        private readonly Vector2 m_offset;
        private readonly string m_text;
        private readonly int m_inputDelay;

        private GTA_ShowArrangementOrderArrow()
        {
        }

        /// <summary>
        /// Values are captured once and stay fixed, so invoking the same action again shows the
        /// same arrow with the same delay.
        /// </summary>
        public GTA_ShowArrangementOrderArrow(Vector2 offset, string text, int inputDelay)
        {
            m_offset = offset;
            m_text = text;
            m_inputDelay = inputDelay;
        }

        public void Invoke()
        {
            if (ArrowManager.Instance == null)
            {
                return;
            }

            ArrowManager.Instance.ShowArrangementOrderArrow(m_offset, m_text, m_inputDelay);
        }
    }
}
