/*
 * Keeps a list of registered tutorials so that each one's three event subscriptions can later be
 * detached one at a time, or all at once by Clear. The handlers read the tutorial passed with each
 * event, so one set of handlers serves every registered tutorial.
 */
using System.Collections.Generic;
using System;
using Alvotia;
using Alvotia.Tutorials;
using UnityEngine;

namespace Beldabex
{
    /// <summary>
    /// Forwards tutorial begin, step and completion events to BeldabexAnalytics; begin and step logging
    /// each need a flag on the tutorial, completion is always logged.
    /// </summary>
    public class BeldabexTutorialAnalytics
    {
        /// <summary>
        /// Flag strings looked up in Tutorial.Flags; a tutorial lacking one of them still reports
        /// completion.
        /// </summary>
        public const string k_beginAnalyticsEnabled = "begin_analytics_enabled";
        public const string k_stepAnalyticsEnabled = "step_analytics_enabled";

        private List<Tutorial> m_tutorials;

        public BeldabexTutorialAnalytics()
        {
            m_tutorials = new List<Tutorial>();
        }

        /// <summary>
        /// Subscribes without checking for duplicates, so adding the same tutorial twice makes each
        /// of its events log twice until it is removed twice.
        /// </summary>
        public void AddTutorial(Tutorial tutorial)
        {
            tutorial.OnBegin += handleTutorialBegan;
            tutorial.OnStepComplete += handleTutorialStepComplete;
            tutorial.OnComplete += handleTutorialComplete;
            m_tutorials.Add(tutorial);
        }

        public void RemoveTutorial(Tutorial tutorial)
        {
            m_tutorials.Remove(tutorial);
            tutorial.OnBegin -= handleTutorialBegan;
            tutorial.OnStepComplete -= handleTutorialStepComplete;
            tutorial.OnComplete -= handleTutorialComplete;
        }

        /// <summary>
        /// Removes from the end of the list so the index stays valid as RemoveTutorial shrinks it;
        /// each pass detaches all three handlers.
        /// </summary>
        public void Clear()
        {
            while(m_tutorials.Count > 0)
            {
                var index = m_tutorials.Count - 1;
                RemoveTutorial(m_tutorials[index]);
            }
        }

        private void handleTutorialBegan(Tutorial tutorial)
        {
            if(tutorial.Flags.Contains(k_beginAnalyticsEnabled))
            {
                Singleton<BeldabexAnalytics>.Instance.LogTutorialBegan(tutorial.Name);
            }
        }

        private void handleTutorialStepComplete(Tutorial tutorial, int stepIndex, TimeSpan stepTime)
        {
            if(tutorial.Flags.Contains(k_stepAnalyticsEnabled))
            {
                Singleton<BeldabexAnalytics>.Instance.LogTutorialStepComplete(tutorial.Name, stepIndex, stepTime);
            }
        }

        private void handleTutorialComplete(Tutorial tutorial, TimeSpan completionTime)
        {
            Singleton<BeldabexAnalytics>.Instance.LogTutorialComplete(tutorial.Name, completionTime);
        }
    }
}
