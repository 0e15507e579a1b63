/*
 * Loads the player as a startup node that depends on V5Node. ProcessNode loads the game resources,
 * spawns the Player prefab under PlayerManager, waits for it to become active, then initializes it
 * with ServiceSession.UserID and requests its profile. OnLoadComplete sets m_syncComplete, which
 * releases the coroutine's second wait; on failure it shows a connection error dialog whose
 * dismissal requests the profile again. Once loaded, the player becomes PlayerManager's current
 * player, the user ID goes to the native bridge and the tutorial starts.
 */
using Nucleus.Hive;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Alvotia.SceneManagement;
using Alvotia;
using Alvotia.Tutorials;
using Alvotia.Store;
using Alvotia.ResourceManagement;
using Alvotia.RestfulService;

namespace Beldabex
{
    [CreateAssetMenu(fileName = "Player", menuName = "Managers/Beldabex/Player")]
    [Serializable]
    public class PlayerNode : HiveDrone
    {
        [NonSerialized]
        private float m_Progress;

        private Player m_player;
        /// <summary>
        /// Written only by OnLoadComplete; cleared at the start of ProcessNode so a rerun waits for
        /// a new load rather than passing on an earlier success.
        /// </summary>
        private bool m_syncComplete;

        public override float processProgress
        {
            get
            {
                return m_Progress;
            }
        }

        public override Type[] typeDependencies
        {
            get
            {
                // V5Node is listed as the dependency that configures ServiceSession before this
                // node reads ServiceSession.UserID.
                return new Type[] { typeof(V5Node) };
            }
        }

        public override void OnInitialize()
        {
        }

        public override IEnumerator ProcessNode(bool isRetrying)
        {
            m_syncComplete = false;
            Debug.Log("PlayerNode.ProcessNode: Started");
            m_Progress = 0f;

            BeldabexResources.Load();
            // Progress stays at 0.5 through both waits, since it moves to 1 only after the profile
            // has loaded and the tutorial has started.
            m_Progress = 0.5f;

            var playerObj = ResourceManager.Inventory.CreateResourceAtPathParentedTo("Prefabs/Beldabex/Player/Player", Singleton<PlayerManager>.Instance.transform);

            m_player = playerObj.GetComponent<Player>();

            // Initialize is deferred until the spawned player is active, so its own setup has run.
            yield return new WaitUntil(() =>
            {
                return m_player.isActiveAndEnabled == true;
            });

            m_player.Initialize(ServiceSession.UserID, true);
            m_player.Load(ProfileFlags.Profile, OnLoadComplete);

            // Waits until a load succeeds; failures show a dialog that retries, so this can wait
            // indefinitely.
            yield return new WaitUntil(() =>
            {
                return m_syncComplete == true;
            });

            // The spawned player is handed to PlayerManager only after a load has succeeded.
            Singleton<PlayerManager>.Instance.CurrentPlayer = m_player;

            BeldabexNativeBridge.SetCrashlyticsUserId(ServiceSession.UserID);

            TutorialManager.Play();

            m_Progress = 1f;
            Debug.Log("PlayerNode.ProcessNode: Complete");
        }

        private void OnLoadComplete(bool success, Exception[] exceptions)
        {
            // Only success releases the wait in ProcessNode.
            m_syncComplete = success;

            if (!success)
            {
                Debug.Log("PlayerNode.ProcessNode: Failed");

                var resource = Resources.Load("Prefabs/Beldabex/Dialogs/ConnectionErrorDlg") as GameObject;
                var dlg = Singleton<DialogManager>.Instance.PushDialog(resource, "connection_error_dialog", true, "default_layer") as BaseDialog;
                dlg.Description = "Failed to load player profile. Please check your internet connection and try again.";
                // Retries when the dialog is dismissed, reusing this callback, so a failure loops
                // back here.
                dlg.DialogDestroyedEvent += delegate (BaseDialog dialog)
                {
                    m_player.Load(ProfileFlags.Profile, OnLoadComplete);
                };
            }
        }
    }
}
