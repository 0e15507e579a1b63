/*
 * Tutorial condition that is true when every tutorial other than the current one, and other than
 * an optionally named one, is complete; m_invert then flips the result by XOR. Before inversion,
 * it returns false when there is no player manager or local player, and true when there is no
 * tutorial manager.
 */
using System;

namespace Beldabex
{
	public class GTC_AllOtherTutorialsComplete : Alvotia.Tutorials.ITutorialCondition
	{
		private readonly string m_tutorialName;
		private readonly bool m_invert;

		public GTC_AllOtherTutorialsComplete()
		{
			m_tutorialName = null;
			m_invert = false;
		}

		public GTC_AllOtherTutorialsComplete(bool invert)
		{
			m_tutorialName = null;
			m_invert = invert;
		}
		
		public GTC_AllOtherTutorialsComplete(string tutorialName)
		{
			m_tutorialName = tutorialName;
			m_invert = false;
		}

		public GTC_AllOtherTutorialsComplete(string tutorialName, bool invert)
		{
			m_tutorialName = tutorialName;
			m_invert = invert;
		}

		public bool Evaluate()
		{
			if (Alvotia.Singleton<PlayerManager>.Instance == null)
			{
				// m_invert ^ false equals m_invert, so an inverted condition returns true here.
				return m_invert ^ false;
			}

			if (Alvotia.Singleton<PlayerManager>.Instance.LocalPlayer == null)
			{
				return m_invert ^ false;
			}
			
			if (Alvotia.Tutorials.TutorialManager.Instance == null)
			{
				return m_invert ^ true;
			}

			var currentTutorialName = m_tutorialName;
			if (string.IsNullOrEmpty(currentTutorialName) && Alvotia.Tutorials.TutorialManager.Instance.CurrentTutorial != null)
			{
				currentTutorialName = Alvotia.Tutorials.TutorialManager.Instance.CurrentTutorial.Name;
			}
			
			var allCompleted = true;
			var tutorials = Alvotia.Tutorials.TutorialManager.Instance.Tutorials;
			// Example: with tutorials A, B and C, B current and A named, only C is checked, so the
			// result is C's completion. The loop stops at the first incomplete tutorial.
			for (var i = 0; i < tutorials.Count; ++i)
			{
				if (tutorials[i] == Alvotia.Tutorials.TutorialManager.Instance.CurrentTutorial)
				{
					continue;
				}

				if (!string.IsNullOrEmpty(m_tutorialName) && m_tutorialName.Equals(tutorials[i].Name))
				{
					continue;
				}
				
				if (Alvotia.Tutorials.TutorialManager.Instance.GetTutorialComplete(tutorials[i].Name) == false)
				{
					allCompleted = false;
					break;
				}
			}
			
			return m_invert ^ allCompleted;
		}
	}
}
