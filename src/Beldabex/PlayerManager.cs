/*
 * Tracks a local player and an optional other player, and CurrentPlayer prefers the other one.
 * Setting either property destroys the game object of the player being replaced and raises
 * LocalPlayerSetEvent or CurrentPlayerSetEvent. LoadPlayerID_cr spawns a player prefab under the
 * singleton, loads it with OnLoadComplete as callback, and makes it current once a load succeeds.
 * A failed load shows a connection error dialog and retries when that dialog is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Alvotia;
using Alvotia.ResourceManagement;
using Object = UnityEngine.Object;
using UnityEngine;
using Alvotia.RestfulService;

namespace Beldabex
{
    public class PlayerManager : Singleton<PlayerManager>
    {
        private const string PLAYER_RESOURCE_PATH = "Prefabs/Beldabex/Player/Player";
        private const string DIALOG_PATH_CONNECTION_ERROR = "Prefabs/Beldabex/Dialogs/ConnectionErrorDlg";
        private const int LOAD_ALL = 63;

        public delegate void PlayerSyncResults(bool success, Exception[] exceptions);
        public delegate void PlayerChangeDelegate(Player player);

        public event PlayerChangeDelegate LocalPlayerSetEvent;
        public event PlayerChangeDelegate CurrentPlayerSetEvent;

        public bool m_allowDebug = false;

        public Player CurrentPlayer
        {
            get { return m_otherPlayer != null ? m_otherPlayer : m_localPlayer; }
            set
            {
                // lastPlayer is read before any change, so the event below fires only when the
                // effective current player actually differs.
                Player lastPlayer = CurrentPlayer;
                if (value == null)
                {
                    // Null clears both players; the local one goes through the LocalPlayer setter,
                    // so its object is destroyed and LocalPlayerSetEvent fires with null.
                    if (m_otherPlayer != null)
                    {
                        Destroy(m_otherPlayer.gameObject);
                        m_otherPlayer = null;
                    }
                    if(m_localPlayer != null)
                    {
                        LocalPlayer = null;
                    }
                }
                else if (value == m_localPlayer)
                {
                    if (m_otherPlayer != null)
                    {
                        Destroy(m_otherPlayer.gameObject);
                        m_otherPlayer = null;
                    }
                }
                else
                {
                    // A new local player replaces the old one through LocalPlayer after any other
                    // player is dropped, so the new local player becomes current.
                    if (value.isLocal)
                    {
                        if (m_otherPlayer != null)
                        {
                            Destroy(m_otherPlayer.gameObject);
                            m_otherPlayer = null;
                        }

                        LocalPlayer = value;
                    }
                    else if (m_otherPlayer == value)
                    {
                        // Reassigning the same other player returns early, so its object is not
                        // destroyed and no event fires.
                        return;
                    }
                    else
                    {
                        if (m_otherPlayer != null)
                        {
                            Destroy(m_otherPlayer.gameObject);
                            m_otherPlayer = null;
                        }

                        m_otherPlayer = value;
                    }
                }

                if (CurrentPlayer != lastPlayer && CurrentPlayerSetEvent != null)
                {
                    CurrentPlayerSetEvent(CurrentPlayer);
                }
            }
        }

        public Player LocalPlayer
        {
            get { return m_localPlayer; }
            set
            {
                // Only players with isLocal set may be stored here; a non-local player throws,
                // while null is allowed and clears the slot.
                if(value != null && value.isLocal == false)
                { 
                    throw new Exception(string.Format("Cannot set player {0} as the LocalPlayer because its isLocal field is false.", value.playerID));
                }

                if(value == m_localPlayer) { return; }

                if(m_localPlayer != null)
                {
                    Destroy(m_localPlayer.gameObject);
                    m_localPlayer = null;
                }

                m_localPlayer = value;
                if (LocalPlayerSetEvent != null)
                {
                    LocalPlayerSetEvent(value);
                }
            }
        }

        void Awake()
        {
            // Debug can stay enabled only in a development build; in other builds the serialized
            // flag is forced off.
            m_allowDebug = UnityEngine.Debug.isDebugBuild && m_allowDebug;
        }

        public IEnumerator LoadPlayerID_cr(string id, PlayerSyncResults results)
        {
            m_requestResults = results;
            m_syncComplete = false;

            m_nextPlayer = ResourceManager.Inventory.CreateResourceAtPathParentedTo(PLAYER_RESOURCE_PATH, Instance.transform).GetComponent<Player>();
            // Initialize and Load wait until the spawned player component is active and enabled.
            yield return new WaitUntil(() => m_nextPlayer.isActiveAndEnabled);

            m_nextPlayer.Initialize(id, false);
            m_nextPlayer.Load(LOAD_ALL, OnLoadComplete);

            // This wait ends only after a successful load; a failure leaves m_syncComplete false,
            // so the coroutine keeps waiting through retries.
            yield return new WaitUntil(() => m_syncComplete);
            Instance.CurrentPlayer = m_nextPlayer;
        }

        private void OnLoadComplete(bool success, Exception[] exceptions)
        {
            m_syncComplete = success;
            if (!success)
            {
                Debug.Log("PlayerNode.ProcessNode: Failed");

                var dlg = DialogManager.Instance.PushDialog(UnityEngine.Resources.Load(DIALOG_PATH_CONNECTION_ERROR) as GameObject, "connection_error_dialog", true, "default_layer") as BaseDialog;
                dlg.Description = "Failed to load player profile. Please check your internet connection and try again.";
                dlg.DialogDestroyedEvent += (obj) =>
                {
                    // Retries the same player with the same callback once the dialog is destroyed,
                    // with no limit on attempts.
                    m_nextPlayer.Load(LOAD_ALL, OnLoadComplete);
                };
            }

            // The results callback runs on every attempt, including failed ones that will be
            // retried.
            if (m_requestResults != null)
            {
                m_requestResults(success, exceptions);
            }
        }

        private bool m_syncComplete = false;
        private Player m_nextPlayer;
        private PlayerSyncResults m_requestResults;

        /// <summary>
        /// The player that is registered with the server as the "owner" of this shared garden. LevelUp XP, tutorial steps, and earned resources should only go to this player.
        /// </summary>
        private Player m_localPlayer;

        /// <summary>
        /// The player that is sharing the garden under the factory instance of the game.
        /// </summary>
        private Player m_otherPlayer;     
    }
}
