/*
 * Tutorial condition that checks whether every tutorial listed before a target tutorial is
 * complete, skipping names in an exclusion list; m_invert then applies XOR to the result. The
 * target is the named tutorial, or the current one when no name is given. A first pass over the
 * manager's list finds the target, and a second pass checks only the entries before it. Before
 * inversion, the result is false when there is no player manager or local player, and true when
 * there is no tutorial manager.
 */
using System;

namespace Beldabex
{
	public class GTC_AllPreviousTutorialsComplete : Alvotia.Tutorials.ITutorialCondition
	{
		private readonly string m_tutorialName;
		private readonly string[] m_excludeTutorialNames;
		private readonly bool m_invert;

		private GTC_AllPreviousTutorialsComplete() {}
		
		public GTC_AllPreviousTutorialsComplete(string tutorialName)
		{
			m_tutorialName = tutorialName;
			m_invert = false;
			m_excludeTutorialNames = new string[0];
		}

		public GTC_AllPreviousTutorialsComplete(string tutorialName, bool invert)
		{
			m_tutorialName = tutorialName;
			m_invert = invert;
			m_excludeTutorialNames = new string[0];
		}

		public GTC_AllPreviousTutorialsComplete(string tutorialName, string[] excludeTutorialNames)
		{
			m_tutorialName = tutorialName;
			m_invert = false;
			// The exclusion array must not be null. Because it is copied, later edits to the
			// caller's array do not change this condition.
			m_excludeTutorialNames = new string[excludeTutorialNames.Length];
			excludeTutorialNames.CopyTo(m_excludeTutorialNames, 0);
		}
		
		public GTC_AllPreviousTutorialsComplete(string tutorialName, string[] excludeTutorialNames, bool invert)
		{
			m_tutorialName = tutorialName;
			m_invert = invert;
			m_excludeTutorialNames = new string[0];

			m_excludeTutorialNames = new string[excludeTutorialNames.Length];
			excludeTutorialNames.CopyTo(m_excludeTutorialNames, 0);
		}

		public bool Evaluate()
		{
			if (Alvotia.Singleton<PlayerManager>.Instance == null)
			{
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
			var index = -1;
			for (var i = 0; i < tutorials.Count; ++i)
			{
				// The reference comparison is reached only when the name is still empty, that is,
				// when no name was passed and the current tutorial is null or has an empty name.
				if (!string.IsNullOrEmpty(currentTutorialName))
				{
					if (currentTutorialName.Equals(tutorials[i].Name))
					{
						index = i;
						break;
					}
				}
				else if (Alvotia.Tutorials.TutorialManager.Instance.CurrentTutorial == tutorials[i])
				{
					index = i;
					break;
				}
			}

			// Only tutorials before the target are checked, less the excluded ones, so
			// allCompleted is true when the target is first or not found.
			for (var i = 0; i < index; ++i)
			{
				// Example: with order A, B, C, D, target C and B excluded, only A is checked. The
				// first incomplete tutorial ends the loop.
				if (Array.IndexOf(m_excludeTutorialNames, tutorials[i].Name) >= 0)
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
