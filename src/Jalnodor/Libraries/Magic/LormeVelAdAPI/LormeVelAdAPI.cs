/*
 * Wraps an Android ad plugin for Unity: one instance registers itself in PreInitialize, and
 * Initialize starts the native side and creates a persistent GameObject bridge. After that, static
 * members forward show and query calls through JNI to cached Java handles. Native events arrive as
 * messages on the bridge component, which passes each one to the static listener if one is set.
 * The manifest's lormeveladapi node is pushed to native code at start and again on each
 * ManifestCheckCompleted event. Calls must run in the order PreInitialize, Initialize, then the
 * static API; on platforms other than Android, queries return false or 0 and show calls do
 * nothing.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System;
using System.Collections.Generic;
using TinyJSON;

namespace Jalnodor.Libraries.Magic.LormeVelAdAPI
{
    /// <summary>
    /// Only one reason exists, so any skip string from native code other than this member's exact
    /// name fails in Enum.Parse inside the bridge.
    /// </summary>
    public enum LormeVelAdAPISkipReason {
        LormeVelAdAPISkipReasonImpressionsControl
    }

    /// <summary>
    /// Receives every ad event relayed by LormeVelAdAPIObjCBridge; the methods run only while
    /// LormeVelAdAPI.listener is non-null, and there is no queue for events missed while it is
    /// null.
    /// </summary>
    public interface ILormeVelAdAPIListener
    {
        void OnAdLoaded();
        void OnAdFailedToLoad();
        void OnAdShown();
        void OnAdDismissed();
        void OnAdSkipped(LormeVelAdAPISkipReason reason);
        void OnAdClicked();
        void OnRewardedVideoAdLoaded();
        void OnRewardedVideoAdFailedToLoad();
        void OnRewardedVideoAdFailedToPlay();
        void OnRewardedVideoAdShown();
        void OnRewardedVideoAdDismissed();
        void OnRewardedVideoAdSkipped(LormeVelAdAPISkipReason reason);
        void OnRewardedVideoAdClicked();
        void OnRewardedVideoAdWillLeaveApplication();
        void OnRewardedVideoAdShouldReward();
    }

    [System.Serializable]
    public class LormeVelAdAPI
    {
        public const string SDK_VERSION = "DarkMatter::3.3.0.0";

        #region Public Vars

        /// <summary>
        /// Set once in _LormeVelAdAPI_Init and never disposed, so the Java class handle lives for
        /// the whole app; every native wrapper below does nothing while it is still null.
        /// </summary>
        static AndroidJavaClass LormeVelAdAPILibrary = null;
        /// <summary>
        /// Filled together with _activityContext during Android init; OnPaused and OnResume skip
        /// their calls while it is null.
        /// </summary>
        static AndroidJavaObject _mediabrixAPIInstance = null;
        static AndroidJavaObject _activityContext = null;

        /// <summary>
        /// Component added to the GameObject whose name is handed to the native plugin, so native
        /// events are delivered to these methods by name. The [Preserve] attributes keep Unity's
        /// code stripping from removing them, since no managed code calls them directly.
        /// </summary>
        public class LormeVelAdAPIObjCBridge : MonoBehaviour
        {
            #region Public Memebers

            [Preserve]
            public void _onAdLoaded()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnAdLoaded();
            }
            
            [Preserve]
            public void _onAdFailedToLoad()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnAdFailedToLoad();
            }

            [Preserve]
            public void _onAdShown()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnAdShown();
            }

            [Preserve]
            public void _onAdDismissed()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnAdDismissed();
            }

            [Preserve]
            public void _onAdSkipped(string reason)
            {
                // The reason string must match an enum member name exactly, e.g.
                // "LormeVelAdAPISkipReasonImpressionsControl"; any other text throws
                // ArgumentException, and null throws ArgumentNullException, before the listener is
                // reached.
                if (LormeVelAdAPI.listener != null) 
                    LormeVelAdAPI.listener.OnAdSkipped((LormeVelAdAPISkipReason) System.Enum.Parse(typeof(LormeVelAdAPISkipReason), reason));
            }

            [Preserve]
            public void _onAdClicked()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnAdClicked();
            }

            [Preserve]
            public void _onRewardedVideoAdLoaded()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdLoaded();
            }
            
            [Preserve]
            public void _onRewardedVideoAdFailedToLoad()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdFailedToLoad();
            }

            [Preserve]
            public void _onRewardedVideoAdFailedToPlay()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdFailedToPlay();
            }

            [Preserve]
            public void _onRewardedVideoAdShown()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdShown();
            }

            [Preserve]
            public void _onRewardedVideoAdDismissed()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdDismissed();
            }
            
            [Preserve]
            public void _onRewardedVideoAdSkipped(string reason)
            {
                // Parsed the same way as _onAdSkipped, so an unknown reason string throws here
                // instead of reaching the listener.
                if (LormeVelAdAPI.listener != null) 
                    LormeVelAdAPI.listener.OnRewardedVideoAdSkipped((LormeVelAdAPISkipReason) System.Enum.Parse(typeof(LormeVelAdAPISkipReason), reason));
            }

            [Preserve]
            public void _onRewardedVideoAdClicked()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdClicked();
            }

            [Preserve]
            public void _onRewardedVideoAdWillLeaveApplication()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdWillLeaveApplication();
            }

            [Preserve]
            public void _onRewardedVideoAdShouldReward()
            {
                if (LormeVelAdAPI.listener != null) LormeVelAdAPI.listener.OnRewardedVideoAdShouldReward();
            }
            #endregion
        }

        #endregion

        #region Protected Vars

        /// <summary>
        /// Set only by PreInitialize; the static accessors dereference it directly, so calling
        /// ShowAd or the other static methods before PreInitialize throws NullReferenceException.
        /// </summary>
        static private LormeVelAdAPI _instance = null;

        static private LormeVelAdAPI Instance
        {
            get { return _instance; }
        }

        static private bool _enabled = true;
        /// <summary>
        /// Defaults to true. Turning it from false to true on an existing instance runs Initialize
        /// right away, while turning it from true to false throws once the instance has
        /// initialized; setting the same value again does nothing.
        /// </summary>
        static public bool enabled
        {
            get { return _enabled; }
            set 
            {
                bool oldVal = _enabled;
                _enabled = value;

                if(!oldVal) //  Changing from FALSE to TRUE
                {
                    if( (value == true) && (_instance != null))
                    {
                        _instance.Initialize();
                    }
                }
                else if(oldVal && !value) // Changing from TRUE to FALSE
                {
                    if( (_instance != null) && (_instance.initialized) )
                        throw new Exception("Attempted to disable LormeVelAdAPI after it has already initialized.  You're too late!");
                }
            }
        }

        /// <summary>
        /// Not serialized, so a deserialized copy always starts uninitialized and must go through
        /// Initialize again.
        /// </summary>
        [NonSerializedAttribute]
        bool _initialized = false;
        public bool initialized
        { 
            get { return _initialized; } 
            private set { _initialized = value; }
        }

        /// <summary>
        /// Cleared by PreInitialize, so a listener assigned before that call is lost; assign it
        /// afterwards.
        /// </summary>
        static public ILormeVelAdAPIListener listener { get; set; }
        #endregion

        #region Manifest Keys
        const string MANIFEST_KEY = "lormeveladapi";
        #endregion

        /// <summary>
        /// Not serialized; it is created only on Android during Initialize and is otherwise left
        /// null.
        /// </summary>
        [NonSerializedAttribute]
        private LormeVelAdAPIObjCBridge _bridge = null;

        #region Smart Up API 

        /// <summary>
        /// False unless enabled is set, an instance exists, that instance has initialized, and the
        /// platform is Android; the IPhonePlayer test is already covered by the Android test. In
        /// the editor, for example, every check passes up to the platform test, so the getter
        /// returns false without calling into native code.
        /// </summary>
        static public bool adReady
        {
            get
            {
                bool result = false;

                if(LormeVelAdAPI.enabled)
                    if(LormeVelAdAPI._instance != null)
                        if(LormeVelAdAPI._instance._initialized)
                            if(Application.platform != RuntimePlatform.IPhonePlayer)
                                if(Application.platform == RuntimePlatform.Android)
                                    result = _LormeVelAdAPI_IsAdReady();

                return result;
            }
        }

        /// <summary>
        /// Gated by the same chain as adReady, so it reports false whenever native code has not
        /// been set up, even if an ad could be on screen.
        /// </summary>
        static public bool adShowing
        {
            get
            {
                bool result = false;
                
                if(LormeVelAdAPI.enabled)
                    if(LormeVelAdAPI._instance != null)
                        if(LormeVelAdAPI._instance._initialized)
                            if(Application.platform != RuntimePlatform.IPhonePlayer)
                            if(Application.platform == RuntimePlatform.Android)
                                result = _LormeVelAdAPI_IsAdShowing();
                
                return result;
            }
        }

        /// <summary>
        /// Gated the same way as adReady, but it asks native code about the rewarded-video slot
        /// instead of the interstitial one.
        /// </summary>
        static public bool rewardedVideoAdReady
        {
            get
            {
                bool result = false;
                
                if(LormeVelAdAPI.enabled)
                    if(LormeVelAdAPI._instance != null)
                        if(LormeVelAdAPI._instance._initialized)
                            if(Application.platform != RuntimePlatform.IPhonePlayer)
                                if(Application.platform == RuntimePlatform.Android)
                                    result = _LormeVelAdAPI_IsRewardedVideoAdReady();

                return result;
            }
        }

        #endregion

        #region Unity Accessor

        /// <summary>
        /// Must run once, before Initialize and any static call; a second instance calling it
        /// throws, so exactly one object can own the static state.
        /// </summary>
        public void PreInitialize()
        {
            if(_instance != null)
                throw new Exception("There is more then one instance of the LormeVelAdAPI in the project");

            _instance = this;
            listener = null;
            _bridge = null;
            
            Magic.AddSDKVersion(SDK_VERSION);
        }
        
        /// <summary>
        /// Does nothing while enabled is false; the enabled setter calls it later when the flag
        /// turns true. Each call adds another ManifestCheckCompleted subscription, so later
        /// manifest checks resend the node.
        /// </summary>
        public void Initialize()
        {
            if(enabled)
            {
                if(Manifest.Instance != null)
                {
                    Manifest.Instance.ManifestCheckCompleted += UpdateValuesFromManifest;

                    if(Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        throw new Exception("LormeVelAdAPI::Initialize() - ERROR Missing UNITY_IOS compile flag.");
                    }
                    else if(Application.platform == RuntimePlatform.Android)
                    {
                        // The base plugin is initialized with the game credentials before the ad
                        // plugin, which is given the bridge object's name in the following calls.
                        _Magic_Bridge_Init(Magic.gameID, Magic.gameToken, Debug.isDebugBuild);

                        GameObject lormevelAdObject = new GameObject("LormeVelAdAPIObjCBridge");
                        _bridge = lormevelAdObject.AddComponent<LormeVelAdAPIObjCBridge>();
                        // Keeps the bridge alive across scene loads so native callbacks still have
                        // a target after the first scene unloads.
                        UnityEngine.Object.DontDestroyOnLoad(lormevelAdObject);

                        _LormeVelAdAPI_Init(lormevelAdObject.name, Debug.isDebugBuild);
                        // Throws when the manifest has no lormeveladapi node, which leaves
                        // initialized false after the native side has already started.
                        UpdateValuesFromManifest(Manifest.Instance, false, null, true);
                    }

                    // Reached on non-Android platforms such as the editor as well, so initialized
                    // becomes true there even though no native code was started.
                    initialized = true;
                }
                else
                {
                    throw new Exception("LormeVelAdAPI::Initialize() - Failed - Manifest.Instance is null.");
                }
            }
        }
        
        /// <summary>
        /// LormeVelAdAPI is not a MonoBehaviour, so Unity does not invoke this on its own; it has
        /// an effect only when a caller forwards the pause state after Initialize.
        /// </summary>
        public void OnApplicationPause(bool paused)
        {
            if(_initialized)
            {
                if(paused)
                {
                    OnPaused();
                }
                else
                {
                    OnResume();
                }
            }
        }

        #endregion
        
        #region Public Static Accessors

        static public void ShowAd(string placement)
        {
            Instance.ShowAnAd(placement);
        }

        static public void ShowRewardedVideoAd(string placement)
        {
            Instance.ShowARewardedVideoAd(placement);
        }

        static public void SetAdNetworkEnabled(string adNetworkName, bool enabled)
        {
            Instance.SetAnAdNetworkEnabled(adNetworkName, enabled);
        }

        /// <summary>
        /// Returns 0 when uninitialized or not on Android, and -1 when initialized on Android but
        /// the Java class handle is missing; otherwise it returns the native count.
        /// </summary>
        static public int RemainingAttemptsForPlacement(string placement)
        {
            return Instance.RemainingAttemptsForAPlacement(placement);
        }

        #endregion

        #region Protected API

        /// <summary>
        /// Silently ignored before Initialize; on IPhonePlayer the branch is empty, so no ad is
        /// requested.
        /// </summary>
        private void ShowAnAd(string placement)
        {
            if(_initialized)
            {
                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
                else if(Application.platform == RuntimePlatform.Android)
                {
                    _LormeVelAdAPI_ShowAd(placement);
                }
            }
        }

        private void ShowARewardedVideoAd(string placement)
        {
            if(_initialized)
            {
                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
                else if(Application.platform == RuntimePlatform.Android)
                {
                    _LormeVelAdAPI_ShowRewardedVideoAd(placement);
                }
            }
        }

        /// <summary>
        /// Has the signature of a ManifestCheckCompleted handler. A failed check leaves the native
        /// settings as they were. Only the lormeveladapi node is sent, wrapped under its own key,
        /// e.g. {"lormeveladapi":{...}}.
        /// </summary>
        void UpdateValuesFromManifest(Manifest manifest, bool error, string errorReason, bool manifestChanged)
        {
            // A failed manifest check sends nothing, so the native side keeps whatever settings it
            // received last.
            if(!error)
            {
                if(Application.platform == RuntimePlatform.IPhonePlayer)
                {
                }
                else if(Application.platform == RuntimePlatform.Android)
                {
                    //  Manifest sync;
                    Dictionary<string, object> lormeveladapiDict       = manifest.GetValue< Dictionary<string, object> >(null, MANIFEST_KEY);

                    if(lormeveladapiDict != null)
                    {
                        Dictionary<string,object> manifestToSync        = new Dictionary<string, object>();

                        manifestToSync.Add(MANIFEST_KEY, lormeveladapiDict);

                        string json = JSON.Dump(manifestToSync);
                        _Manifest_Bridge_Sync(json);
                    }
                    else
                        throw new Exception ("LormeVelAdAPI::UpdateValuesFromManifest() - Current manifest is missing the lormeveladapi node.");
                }
            }
        }

        /// <summary>
        /// Unlike the show calls, this does not check _initialized; before Android init, the
        /// wrapper finds LormeVelAdAPILibrary null and the request is dropped. The bool result from
        /// native code is discarded.
        /// </summary>
        private void SetAnAdNetworkEnabled(string adNetworkName, bool enabled)
        {
            if(Application.platform != RuntimePlatform.IPhonePlayer)
                if(Application.platform == RuntimePlatform.Android)
                    _LormeVelAdAPI_SetAdNetworkEnabled(adNetworkName, enabled);
        }

        /// <summary>
        /// Starts at 0, so every path that skips the native call reports no remaining attempts.
        /// </summary>
        private int RemainingAttemptsForAPlacement(string placement)
        {
            int result = 0;
            if(_initialized)
            {
                if(Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    if(Application.platform == RuntimePlatform.Android)
                    {
                        result = _LormeVelAdAPI_RemainingAttemptsForPlacement(placement);
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Passes the activity captured at init to the native pause hook; does nothing if native
        /// init never ran.
        /// </summary>
        private void OnPaused()
        {
            if (_mediabrixAPIInstance != null)
                _mediabrixAPIInstance.Call("onPause", _activityContext);
        }
        
        private void OnResume()
        {
            if (_mediabrixAPIInstance != null)
                _mediabrixAPIInstance.Call("onResume", _activityContext);
        }
        #endregion

        #region Platform Specific Behaviors
        
        private static void _Manifest_Bridge_Sync(string manifestJSON)
        {
            // The Java class handle is released after each call; only LormeVelAdAPILibrary and the
            // two objects below are kept for the life of the app.
            using(var magicClass            = new AndroidJavaClass("com.jalnodor.magic.MagicUnityPlugin" ))            
                magicClass.CallStatic( "externallySetManifest", manifestJSON );
        }
        
        /// <summary>
        /// Passes isDebug from Debug.isDebugBuild, so development builds start the native side in
        /// debug mode.
        /// </summary>
        static void _Magic_Bridge_Init(string gameID, string gameToken, bool isDebug)
        {
            using(var magicClass            = new AndroidJavaClass("com.jalnodor.magic.MagicUnityPlugin" ))
                magicClass.CallStatic( "init", gameID, gameToken, isDebug);
        }

        /// <summary>
        /// Only the objectName is forwarded to the plugin's init, and the isDebug parameter is not
        /// used. The method then caches three handles for the life of the app: the ad class, the
        /// native API singleton, and the current Unity activity.
        /// </summary>
        void _LormeVelAdAPI_Init(string objectName, bool isDebug)
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                using(var magicClass            = new AndroidJavaClass("com.jalnodor.lormeveladapi.LormeVelAdAPIUnityPlugin" ))
                    magicClass.CallStatic( "init", objectName);

                LormeVelAdAPILibrary = new AndroidJavaClass("com.jalnodor.lormeveladapi.LormeVelAdAPI");

                using (var mediabrixAPIClass = new AndroidJavaClass("com.mediabrix.android.api.MediabrixAPI"))
                    _mediabrixAPIInstance = mediabrixAPIClass.CallStatic<AndroidJavaObject>("getInstance");
                
                // The activity is captured once at init; OnPaused and OnResume reuse this same
                // reference later.
                using (var unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    _activityContext = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        static void _LormeVelAdAPI_ShowAd(string placement)
        {
            if(LormeVelAdAPILibrary != null)
                LormeVelAdAPILibrary.CallStatic( "show", placement);
        }

        static bool _LormeVelAdAPI_IsAdReady()
        {
            bool result = false;

            if(LormeVelAdAPILibrary != null)
                result = LormeVelAdAPILibrary.CallStatic<bool>("isReady");

            return result;
        }

        static bool _LormeVelAdAPI_IsAdShowing()
        {
            bool result = false;
            
            if(LormeVelAdAPILibrary != null)
                result = LormeVelAdAPILibrary.CallStatic<bool>("isShowing");
            
            return result;
        }

        static void _LormeVelAdAPI_ShowRewardedVideoAd(string placement)
        {
            if(LormeVelAdAPILibrary != null)
                LormeVelAdAPILibrary.CallStatic( "showRewarded", placement);
        }
        
        static bool _LormeVelAdAPI_IsRewardedVideoAdReady()
        {
            bool result = false;
            
            if(LormeVelAdAPILibrary != null)
                result = LormeVelAdAPILibrary.CallStatic<bool>("isRewardedReady");

            return result;
        }

        /// <summary>
        /// Returns false when the class handle is missing, which callers cannot tell apart from
        /// native code declining the change.
        /// </summary>
        static bool _LormeVelAdAPI_SetAdNetworkEnabled(string adNetworkName, bool enabled)
        {
            bool result = false;
            
            if(LormeVelAdAPILibrary != null)
                result = LormeVelAdAPILibrary.CallStatic<bool>("setAdNetworkEnabled", adNetworkName, enabled);
            
            return result;
        }

        /// <summary>
        /// Starts at -1 rather than 0, so a missing class handle is distinguishable from a
        /// placement with no attempts left, e.g. a result of -1 versus 0.
        /// </summary>
        static int _LormeVelAdAPI_RemainingAttemptsForPlacement(string placement)
        {
            int result = -1;
            
            if(LormeVelAdAPILibrary != null)
                result = LormeVelAdAPILibrary.CallStatic<int>("remainingAttempts", placement);
            
            return result;
        }


        #endregion
    }

}
