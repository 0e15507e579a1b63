/*
 * Tutorial condition that is true while the named tutorial is running, XORed with m_invert; a
 * tutorial already marked complete also counts as true.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class GTC_TutorialRunning : ITutorialCondition
    {
        private readonly string m_tutorialName;
        private readonly bool m_invert;

        private GTC_TutorialRunning() { }
        public GTC_TutorialRunning(string tutorialName)
        {
            m_tutorialName = tutorialName;
            m_invert = false;
        }

        public GTC_TutorialRunning(string tutorialName, bool invert)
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
                // A missing player manager or local player yields false, or true when inverted.
                return m_invert ^ error;
            }

            if(PlayerManager.Instance.LocalPlayer == null)
            {
                return m_invert ^ error;
            }

            if (string.IsNullOrEmpty(m_tutorialName))
            {
                return m_invert ^ defaultCondition;
            }

            // Completion is checked before running state, so a finished tutorial satisfies the
            // condition even though it no longer runs.
            if(TutorialManager.Instance.GetTutorialComplete(m_tutorialName))
            {
                return m_invert ^ defaultCondition;
            }

            Tutorial tut = TutorialManager.Instance.GetTutorial(m_tutorialName);
			
            // A name that TutorialManager does not know is treated as not running.
            bool running = tut != null && tut.IsRunning;
			
            return m_invert ^ running;
		}
	}
}
