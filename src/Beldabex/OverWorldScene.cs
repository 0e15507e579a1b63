/*
 * Loads the overworld scene: after the base loading it loads HUDScene, then checks whether this
 * scene is active in the SceneManager. If it is, the current player's map and the local player's
 * prestige league load in turn, each waiting on its callback. The result is stored in
 * GameDataManager's local-map flag, the screen is kept awake, and the scene name goes to the
 * crash-reporting bridge. Start connects overworld state changes to the league rewards handler;
 * OnDestroy disconnects them and clears Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Alvotia;
using Alvotia.SceneManagement;
using Alvotia.ResourceManagement;
using UniRx;
using UnityEngine;

namespace Beldabex
{
    public class OverWorldScene : BeldabexScene
    {
        public const string k_sceneName = "OverWorldScene";

        public bool m_allowDebug = true;

        [SerializeField] private OverWorldCtrl m_overWorldCtrl;

        [SerializeField] private PrestigeLeagueCtrl m_leagueCtrl = null;
        [SerializeField] private PrestigeLeagueRewardsHandler m_leagueRewardsHndlr = null;

        /// <summary>
        /// Debug logging needs a development build as well as the inspector flag.
        /// </summary>
        public bool AllowDebug { get { return Debug.isDebugBuild && m_allowDebug; } }

        public static OverWorldScene Instance { get; private set; }

        public OverWorldCtrl OverWorldCtrl { get { return m_overWorldCtrl; } }

        void Awake()
        {
            Instance = this;
        }

        protected void Start()
        {
            // Marks the map as not the local player's; LoadScene sets the flag again from the
            // active-scene check.
            GameDataManager.Instance.m_isLocalPlayerMap = false;
            m_overWorldCtrl.OverworldStateChangedEvent += m_leagueRewardsHndlr.OnStateChanged;
        }

        protected void OnDestroy()
        {
           
            m_overWorldCtrl.OverworldStateChangedEvent -= m_leagueRewardsHndlr.OnStateChanged;
            Instance = null;
        }

        public override IEnumerator LoadScene( ProgressDelegate progressDelegate = null)
        {
            //load base scene, derived classes can be special cases
            yield return base.LoadScene(progressDelegate);

            SceneManager sceneMgr = SceneManager.Instance;

            yield return sceneMgr.LoadScene("HUDScene");

            //check to see if this scene is local player map so debug cheats still work. 
            //note when checking SceneManager.IsSceneActive(k_sceneName), this scene is still active until the end of LoadScene_cr. Make sure to not short circuit this.
            bool isLocalPlayer = GameDataManager.Instance.m_isLocalPlayerMap = Alvotia.SceneManagement.SceneManager.Instance.IsSceneActive(k_sceneName);
            // Map and league load only for the active scene; a visited or inactive load skips
            // both.
            if(isLocalPlayer)
            {
                // Yielding a started coroutine waits for it to finish, so the map is fully loaded
                // before league initialization begins.
                yield return StartCoroutine(LoadMap());
                yield return StartCoroutine(LoadPrestigeLeague());
            }

            // Keeps the device display from dimming while the overworld is shown.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            //Send scene to crashlytics
            BeldabexNativeBridge.SetCrashlyticsString("scene", k_sceneName);
        }

        protected virtual IEnumerator LoadMap()
        { 
            //load the player reference into Garden scene
            Player player = PlayerManager.Instance.CurrentPlayer;
            // Binds and loads only a map that has no controller yet, so a map already attached to
            // a controller is not loaded again.
            if (player != null && player.Map != null && player.Map.MapCtrl == null)
            {
                player.Map.MapCtrl = m_overWorldCtrl.MapCtrl;

                //the the player load the garden
                bool waiting = true;
                Action<bool, Exception[]> handler = (success, errors) =>
                {
                    waiting = false;
                    if (AllowDebug)
                    {
                        Debug.LogFormat("<color=brown>World Loaded</color> {0}", success ? "successfully" : "with errors: " + errors);
                    }
                };
                // The handler clears waiting whether or not the load succeeded, so a failed load
                // still lets LoadScene continue.
                player.Load(4, handler);

                yield return new WaitUntil(() => !waiting);
            }
        }

        protected virtual IEnumerator LoadPrestigeLeague()
        {
            Player player = PlayerManager.Instance.LocalPlayer;

            // Needs a local player with league data; the handler ignores the result and only ends
            // the wait.
            if (player != null && player.isLocal && player.PrestigeLeague != null)
            {
                bool waiting = true;
                Action<TournamentRequestResult> handler = (TournamentRequestResult result)=>
                {
                    waiting = false;
                };

                m_leagueCtrl.InitializeLeague(BeldabexResources.PrestigeLeagueConfigs, player, handler);
                yield return new WaitWhile(() => waiting);
            }
        }

        /// <summary>
        /// Provides an <see cref="IEnumerator"/> to unload a scene
        /// </summary>
        /// <param name="progressDelegate"></param>
        /// <returns></returns>
        public override IEnumerator UnloadScene(ProgressDelegate progressDelegate = null)
        {
            //let the libray unload things
            yield return base.UnloadScene(progressDelegate);

            // Dialogs are cleared only after the base unload has saved the player and run
            // dependencies.
            DialogManager.Instance.ClearDialogs();
        }
    }
}
