/*
 * Tutorial condition that is true when the named tutorial is recorded as complete, with m_invert
 * flipping every result through XOR.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_TutorialComplete : ITutorialCondition
    {
        private readonly string m_tutorialName;
        private readonly bool m_invert;

        private GTC_TutorialComplete() { }

        public GTC_TutorialComplete(string tutorialName)
        {
            m_tutorialName = tutorialName;
            m_invert = false;
        }

        public GTC_TutorialComplete(string tutorialName, bool invert)
        {
            m_tutorialName = tutorialName;
            m_invert = invert;
        }

		public bool Evaluate()
		{
            const bool error = false;
            const bool defaultCondition = true;

            if(PlayerManager.Instance == null)
            {
                // A missing player manager or local player counts as an error and yields false, or
                // true when inverted.
                return m_invert ^ error;
            }

            if(PlayerManager.Instance.LocalPlayer == null)
            {
                return m_invert ^ error;
            }

            if (string.IsNullOrEmpty(m_tutorialName))
            {
                // An empty or null name counts as satisfied: true, or false when inverted.
                return m_invert ^ defaultCondition;
            }

            bool complete = TutorialManager.Instance.GetTutorialComplete(m_tutorialName);

			return m_invert ^ complete;
		}
	}
}
