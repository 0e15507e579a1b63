/*
 * Gates a tutorial manager on the local player and stores each tutorial's completion as a player
 * resource keyed by the configured prefix plus the tutorial name. GetTutorialComplete and
 * SetTutorialComplete both build that key through GetResourceKey, so changing resourceKeyPrefix
 * means completions stored under the old prefix are no longer matched. play() starts nothing
 * without a local player and a matching certificate, and it rebuilds analytics from the Tutorials
 * list before handing off to the base class.
 */
using UnityEngine;

using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{
    public class BeldabexTutorialManager : TutorialManager
    {
        private BeldabexTutorialAnalytics tutorialAnalytics;

        [SerializeField]
        private string m_certificateId = "tutorial_cert";

        [SerializeField]
        private string resourceKeyPrefix = "TutorialComplete_";


        /// <summary>
        /// With the default prefix, a tutorial named "Intro" maps to the key
        /// "TutorialComplete_Intro".
        /// </summary>
        private string GetResourceKey(string tutorialName)
        {
            return resourceKeyPrefix + tutorialName;
        }


        public override bool GetTutorialComplete(string tutorialName)
        {
            // With no local player, every tutorial reads as incomplete.
            return PlayerManager.Instance.LocalPlayer != null && PlayerManager.Instance.LocalPlayer.Resources.Contains(GetResourceKey(tutorialName));
        }


        public override void SetTutorialComplete(string tutorialName)
        {
            if (PlayerManager.Instance.LocalPlayer != null)
            {
                PlayerManager.Instance.LocalPlayer.Resources.SetCount(GetResourceKey(tutorialName), 1);

                if (AllowDebug)
                {
                    DebugLog(string.Format("Tutorial {0} set complete.", tutorialName));
                }
            }
            else
            {
                if (AllowDebug)
                {
                    DebugLog(string.Format("Failed to mark Tutorial {0} as complete.", tutorialName));
                }
            }
        }


        private void InitAnalytics()
        {
            // An existing analytics object is cleared and refilled rather than replaced, so
            // repeated play() calls do not pile up duplicate tutorials.
            if (tutorialAnalytics == null)
            {
                tutorialAnalytics = new BeldabexTutorialAnalytics();
            }
            else
            {
                tutorialAnalytics.Clear();
            }

            for (var i = 0; i < Tutorials.Count; i++)
            {
                tutorialAnalytics.AddTutorial(Tutorials[i]);
            }
        }


        public override void play()
        {
            if (PlayerManager.Instance.LocalPlayer == null)
            {
                return;
            }

            // A null or empty certificate id turns the check off. Otherwise the player must hold
            // that certificate, or play() returns silently.
            if (string.IsNullOrEmpty(m_certificateId) || PlayerManager.Instance.LocalPlayer.HasCertificate(m_certificateId))
            {
                InitAnalytics();

                base.play();
            }
        }
    }
}
