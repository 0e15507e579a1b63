/*
 * Loads another player by id as a preload dependency for a visit. It runs the base dependency,
 * starts the PlayerManager load coroutine, then waits until OnLoadComplete sets proceed. On
 * failure it restores CurrentPlayer to the local player and logs each exception. Proceed is set
 * either way, so the dependency finishes once the callback fires. Priority 0 places it after any
 * higher-priority dependencies in BeldabexScene's descending order.
 */
using System;
using System.Collections;
using UnityEngine;
using Alvotia;

namespace Beldabex
{
    public class VisitationLoadDependency : Alvotia.SimpleLoadDependency
    {
        public string PlayerID { get; private set; }

        private bool proceed = false;

        /// <summary>
        /// The private constructor leaves the id constructor as the only way to create one.
        /// </summary>
        private VisitationLoadDependency() { }
        public VisitationLoadDependency(string playerID)
        {
            PlayerID = playerID;
            Priority = 0;
        }

        /// <summary>
        /// This entry point for loading dependencies. The method should suspend execution
        /// until the task is done.
        /// </summary>
        public override IEnumerator RunDependency_cr()
        {
            yield return base.RunDependency_cr();

            // Resetting proceed makes a reused instance wait for a fresh callback.
            proceed = false;
            // The wait that follows covers a callback that arrives after this coroutine has
            // already returned.
            yield return PlayerManager.Instance.LoadPlayerID_cr(PlayerID, OnLoadComplete);

            // wait for the player load to complete
            yield return new WaitUntil(() =>
            {
                bool tmp = true;
                return proceed == tmp;
            });
        }

        /// <param name="success"></param>
        /// <param name="exceptions"></param>
        private void OnLoadComplete(bool success, System.Exception[] exceptions)
        {
            if (!success)
            {
                PlayerManager.Instance.CurrentPlayer = PlayerManager.Instance.LocalPlayer;

                // On failure the exceptions array must be non-null, since its length is read
                // directly.
                for (int i = 0; i < exceptions.Length; i++)
                {
                    Debug.LogErrorFormat("VisitationLoadDependency failed loading the player. Message: {0}", exceptions[i]);
                }
            }

            proceed = true;
        }
    }
}
