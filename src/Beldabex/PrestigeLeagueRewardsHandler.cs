/*
 * Shows prestige league rewards one dialog at a time and credits them to the local player. On
 * Start it subscribes to the local player's league RewardsPendingEvent. OnPendingRewards and
 * OnStateChanged each decide whether the moment suits a dialog, and if so they call ShowRewards.
 * ShowRewards pulls the pending IDs and rewards from the league, fills a dialog for the first ID,
 * and claims and credits that reward at once. When the dialog closes it drops that reward and,
 * while more remain, chains ShowRewards to the dialog's destruction. m_pendingRewardIDs and
 * m_pendingRewards are shared state that the close listener trims in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Alvotia;

namespace Beldabex
{
    public class PrestigeLeagueRewardsHandler : MonoBehaviour
    {
        const string k_rewardsDlgFilePath = "Prefabs/Beldabex/Prestige/PrestigeChallengeRewardsDlg";
        const string k_leaderboardDlgID = "tournament_leaderboard";
        [SerializeField]
        EconomyPathCatalog m_ecoPathCat;
        [SerializeField]
        Alvotia.DragAndDropCtrl m_dragAndDropCtrl;

        protected PrestigeRewardsView m_view;
        protected Player m_player;
        protected PrestigeLeagueData m_prestigeLeague;
        protected PlayerRankData m_playerData = new PlayerRankData();

        List<int> m_pendingRewardIDs = new List<int>();
        Dictionary<int, LeagueResultData> m_pendingRewards = new Dictionary<int, LeagueResultData>();

        private void Start()
        {
            InitPlayerRefs();
        }

        void OnDestroy()
        {
            if (m_prestigeLeague != null)
            {
                m_prestigeLeague.RewardsPendingEvent -= OnPendingRewards;
            }

            if (m_player != null)
            {
                m_player = null;
            }
        }

        protected void InitPlayerRefs()
        {
            // Runs only while no player is cached, so repeated calls don't subscribe to the league
            // event more than once. OnDestroy removes the handler.
            if (m_player == null)
            {
                m_player = Singleton<PlayerManager>.Instance.LocalPlayer;

                if (m_prestigeLeague == null)
                {
                    m_prestigeLeague = Singleton<PlayerManager>.Instance.LocalPlayer.PrestigeLeague;
                }

                if (m_prestigeLeague != null)
                {
                    m_prestigeLeague.RewardsPendingEvent += OnPendingRewards;
                }
            }
        }

        void CreateRewardsDlg()
        {
            m_view = Singleton<DialogManager>.Instance.PushDialog(Resources.Load(k_rewardsDlgFilePath) as GameObject, "tournament_rewards", false, "default_layer") as PrestigeRewardsView;

            if (m_view != null)
            {
                m_view.DialogDestroyedEvent += OnDialogDestroyed;
            }
        }

        protected void OnDialogDestroyed(IDialog dialog)
        {
            if (m_view != null)
            {
                m_view.DialogDestroyedEvent -= OnDialogDestroyed;
                m_view.ResetItems();
            }
        }

        protected void OnPendingRewards(int rewardsID)
        {
            // && binds tighter than ||. The method leaves if there is no DialogManager, if a
            // FlowerShopScene is present, or if a PlayerManager exists whose current player is not
            // local.
            if (Singleton<DialogManager>.Instance == null || FlowerShopScene.Instance != null || Singleton<PlayerManager>.Instance != null && !Singleton<PlayerManager>.Instance.CurrentPlayer.isLocal)
            {
                return;
            }

            // Rewards show straight away only over the tournament leaderboard dialog or during a
            // Race state. Otherwise OnStateChanged picks them up on the return to FreeRoam.
            if (Singleton<DialogManager>.Instance.ActiveDialog != null && Singleton<DialogManager>.Instance.ActiveDialog.ID == k_leaderboardDlgID || OverWorldScene.Instance != null && OverWorldScene.Instance.OverWorldCtrl.CurrentState.StateID == (int)OverWorldState.OverWorldStateID.Race)
            {
                ShowRewards();
            }
        }

        public void OnStateChanged(OverWorldState.OverWorldStateID stateID)
        {
            if (stateID != OverWorldState.OverWorldStateID.FreeRoam)
            {
                return;
            }

            // handle the scenario where we are checking for pending rewards AFTER the first pass.
            // in this scenario we need to check when we have returned from a race.
            if (Singleton<DialogManager>.Instance.DialogCount == 0 || Singleton<DialogManager>.Instance.ActiveDialog != null && Singleton<DialogManager>.Instance.ActiveDialog.ID == k_leaderboardDlgID)
            {
                if (Singleton<PlayerManager>.Instance.CurrentPlayer.isLocal)
                {
                    ShowRewards();
                }
            }
        }

        /// <summary>
        /// The dialog parameter lets this method be subscribed to DialogDestroyedEvent for
        /// chaining. A direct call passes null.
        /// </summary>
        protected void ShowRewards(BaseDialog dialog = null)
        {
            if (m_prestigeLeague != null)
            {
                m_prestigeLeague.GetPendingRewardIDs(out m_pendingRewardIDs);
                m_prestigeLeague.GetRewards(ref m_pendingRewards);
            }

            if (m_pendingRewards.Count <= 0)
            {
                // no rewards to show (and none without league data)
                return;
            }

            if (dialog != null)
            {
                // Unhook from the closing dialog before CreateRewardsDlg replaces m_view, or the
                // old reference would be lost with the handler still attached.
                m_view.DialogDestroyedEvent -= ShowRewards;
            }

            // create the view, show the player's info and assign the view's action on close
            CreateRewardsDlg();

            if (m_view != null)
            {
                // Assumes the first pending ID is a key of m_pendingRewards; otherwise the
                // dictionary indexer throws KeyNotFoundException.
                LeagueResultData rewards = m_pendingRewards[m_pendingRewardIDs[0]];

                // set player UI information
                m_playerData.results = rewards;
                m_playerData.name = m_player.Settings.GetTag("garden_name", "Local Garden");
                m_playerData.level = m_player.Experience.Level;
                m_view.SetPlayerData(m_playerData);

                // set rewards UI information
                KeyValuePair<string, int>[] rewardItems = rewards.Rewards;
                for (int i = 0; i < rewardItems.Length; i++)
                {
                    // The same index i ties each created reward UI to its selectable slot and to
                    // its row in the view.
                    GameObject uiInstance = BeldabexUIFactory.Instance.CreateUI(rewardItems[i].Key, m_ecoPathCat).AddInventorySelectable(i, m_dragAndDropCtrl).GetUI();
                    m_view.SetRewardItemData(uiInstance.transform as RectTransform, rewardItems[i].Value, i);
                }

                // once the view closes, move on to the next pending reward if there is one
                m_view.SetListener((bool retVal, GameObject origin) =>
                {
                    // Runs when the view reports closing. The reward shown is the first entry in
                    // both collections, so removing index 0 advances the queue.
                    m_pendingRewards.Remove(m_pendingRewardIDs[0]);
                    m_pendingRewardIDs.RemoveAt(0);

                    if (m_pendingRewardIDs.Count > 0)
                    {
                        // The next ID is shown only after this dialog is destroyed, so the
                        // following reward dialog waits for this one to go.
                        m_view.DialogDestroyedEvent += ShowRewards;
                    }
                    else
                    {
                        m_pendingRewards.Clear();
                        m_pendingRewardIDs.Clear();
                    }
                });

                // Claiming happens as soon as the dialog is filled, not when it closes. It uses
                // index 0, which the listener above has not yet removed.
                KeyValuePair<string, int>[] rewardsList = m_prestigeLeague.ClaimRewards(m_pendingRewardIDs[0]).Rewards;

                for (int i = 0; i < rewardsList.Length; i++)
                {
                    m_player.Resources.IncrementCount(rewardsList[i].Key, rewardsList[i].Value, m_view.gameObject, true, -1);
                }

                m_player.MarkComponentDirty(Player.PlayerComponent.Inventory);
            }
        }
    }
}
