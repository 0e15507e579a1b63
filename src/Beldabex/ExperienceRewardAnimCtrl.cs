/*
 * Plays a pooled particle reward animation for experience. It is triggered either by the player's
 * experience-gained event or by an animation request for the "xp" resource. Listeners are attached
 * and removed through the base class hooks. Both paths end in handleExperienceGained, which
 * animates only when an origin object is given.
 */
using UnityEngine;
using Alvotia;
using Alvotia.Progression.Experience;

namespace Beldabex
{
    public class ExperienceRewardAnimCtrl : RewardAnimCtrl
    {
        // Particle Prefab to designate resource
        [SerializeField] private GameObject m_iconPrefab = null;

        protected override void Awake()
        {
            base.Awake();
            // Generate object pool
            if (m_iconPrefab != null)
            {
                // Builds a pool sized 5 for the icon prefab before any animation runs.
                m_iconPrefab.CreatePool(5);
            }
        }
        protected override void AddEventListener()
        {
            // Experience is checked as well as the player, and RemoveEventListener uses the same
            // guard, so subscribing and unsubscribing stay symmetric.
            if (m_player != null && m_player.Experience != null)
            {
                m_player.Experience.ExperienceGainedEvent += handleExperienceGained;
            }
        }

        protected override void RemoveEventListener()
        {
            if (m_player != null && m_player.Experience != null)
            {
                m_player.Experience.ExperienceGainedEvent -= handleExperienceGained;
            }
        }

        /// <summary>
        /// Handle out HandleAnimationRequest
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="amount"></param>
        /// <param name="origin"></param>
        protected override void HandleAnimationRequest(string resourceId, int amount, GameObject origin)
        {
            if (!resourceId.Equals("xp"))
            {
                return;
            }

            // Requests for any other resource id return early. The manager argument is null here
            // because the handler never reads it.
            handleExperienceGained(null, amount, origin);
        }

        private void handleExperienceGained(ExperienceManager<BeldabexLevelData> manager, int experienceGained, GameObject origin)
        {
            // Gains reported without an origin object update nothing and play no animation.
            if(origin != null)
            {
                // ResetView is called on the prefab itself, and only when it carries a
                // UISingleView.
                var view = m_iconPrefab.GetComponent<UISingleView>();
                if(view != null)
                {
                    view.ResetView();
                }
                ShowRewardAnimation(experienceGained, origin, m_iconPrefab);
            }
        }
    }
}
