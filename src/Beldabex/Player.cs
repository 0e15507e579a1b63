/*
 * Owns a player's data components and keeps them persisted to a local store and a remote store.
 * Components are grouped by the PlayerComponent flags; each group is serialized to one JSON
 * document under its own storage key. A change event from any component marks its group dirty in
 * three bitmasks. Two coroutines started by Initialize then drain those masks: one writes dirty
 * groups locally every few seconds, and the other uploads the locally cached copies to remote
 * storage and re-raises failed uploads through BeldabexErrorHandler until they are resolved.
 * Loading reads both stores per group and keeps the copy with the newer timestamp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;
using Alvotia;
using Alvotia.Parsing;
using Alvotia.DataManagement;
using Alvotia.Network;
using Alvotia.Inventory;
using Alvotia.Progression.Experience;
using Alvotia.RestfulService;
using Alvotia.Ads;

namespace Beldabex
{
    /// <summary>
    /// Initialize must run before any save, load or dirty-tracking works, because it builds the
    /// group and key tables and subscribes to component change events; lifecycle callbacks trigger
    /// an immediate local save and a forced upload.
    /// </summary>
    public class Player : MonoBehaviour
    {    
        #region Subclasses

        /// <summary>
        /// Selects the document layout written by SerializeComponentsToJsonString: Version_1 puts
        /// the timestamp and the component nodes side by side at the root, and Version_2 nests the
        /// component nodes under a "data" entry next to a "version" field.
        /// </summary>
        public enum SerializationVersion : byte
		{
            Version_1 = 0x00,
            Version_2 = 0x01
        }

        /// <summary>
        /// Each group has one bit, so a set of groups travels as a single mask; All is 0x3F. For
        /// example, Inventory | World is 0x06, and Load counts two requests for it.
        /// </summary>
        [System.Flags]
        public enum PlayerComponent
        {
            Undefined       = 0x00,
            Profile         = 0x01,
            Inventory       = 0x02,
            World           = 0x04,
            GameState       = 0x08,
            CustomContent   = 0x10,
            Recovery        = 0x20,
            All             = Profile | Inventory | World | GameState | CustomContent | Recovery 
        }
        
        /// <summary>
        /// Holds the serialized text between SerializeComponentsToJsonString and the storage call,
        /// so CacheComponents can reuse one instance for every group it writes.
        /// </summary>
        protected class JsonWrapper
        {
            public string json;
        }

        #endregion Subclasses

        #region Events
        
        /// <summary>
        /// Raised by RemoteSaveRoutine at the start of each upload cycle, before the connection
        /// check.
        /// </summary>
        public event Action<Player> SaveStartedEvent;
        /// <summary>
        /// Raised after ExecuteRemoteSave has finished, meaning no remote-dirty bits remain and
        /// every recorded save error has been resolved.
        /// </summary>
        public event Action<Player> SaveCompletedEvent;
        /// <summary>
        /// Raised by ResetPlayer only after every group has been reset.
        /// </summary>
        public event Action<Player> PlayerResetEvent;
        
        #endregion Events

        #region Constants

        /// <summary>
        /// Shared by both document layouts: the writer stores server time as a Unix-time string,
        /// and the loader reads it with AsInt to decide which copy is newer.
        /// </summary>
        private const string k_timestampKey = "timestamp";
        private const string k_versionKey = "version";
        private const string k_dataKey = "data";
        
        #endregion Constants

        #region Player Properties

        private string m_playerID = string.Empty;
        public string playerID { get { return m_playerID; } }

        private bool m_isLocal = true;
        public bool isLocal { get { return m_isLocal; } }

        public bool m_allowDebug = true;
        /// <summary>
        /// Logging checks vary: some paths test this property, which also requires a development
        /// build, while others test only m_allowDebug.
        /// </summary>
        public bool AllowDebug { get { return m_allowDebug && Debug.isDebugBuild; } }

        #endregion Player Properties
        
        #region Player Components
        
        private VersionComponent m_version;  
        public VersionData Version {
            get {
                if(m_version == null) {
                    m_version = GetComponent<VersionComponent>();
                }
                // When no VersionComponent is attached, the version reads as 0.0.0, so the check
                // in Initialize never finds it newer than the app version.
                return (m_version != null) ? m_version.Version : new VersionData(0, 0, 0);
            }
        }
        
        /// <summary>
        /// Does nothing if no VersionComponent is attached to this GameObject.
        /// </summary>
        public void SetVersion(VersionData version) {
            if(m_version == null) {
                m_version = GetComponent<VersionComponent>();
            }
            if(m_version != null) {
                m_version.Version = version;
            }
        }       
        
        private ResourcesComponent m_resources;
        public Inventory<ItemData> Resources {
            get {
                if(m_resources == null) {
                    m_resources = GetComponent<ResourcesComponent>();
                }
                // Returns null when no ResourcesComponent is attached; the certificate methods
                // test for that before using it.
                return (m_resources != null) ? m_resources.Resources : null;
            }
        }

        /// <summary>
        /// Certificates are entries in the Resources inventory; one is held when its count is
        /// greater than zero. A null or empty id counts as held, and a missing inventory counts as
        /// not held.
        /// </summary>
        public bool HasCertificate(string certificateId) {

            if(Resources == null) {
                if(m_allowDebug) {
                    Debug.LogError(string.Format(
                        "Failed to get certificate \"{0}\" because Player.Resources does not exist.", 
                        certificateId
                    ));
                }
                return false;
            }

            if(string.IsNullOrEmpty(certificateId)) {
                if(m_allowDebug) {
                    Debug.LogWarning("Player.HasCertificate returned true because the given certificateId is null or empty.");
                }
                return true;
            }

            int count = 0;
            // A missing entry makes TryGetCount return false, so the && short-circuits to false
            // without reading the count.
            return Resources.TryGetCount(certificateId, out count) && count > 0;
        }

        /// <summary>
        /// Grants a certificate by setting its count to exactly 1, so repeated grants do not stack.
        /// It returns false for an empty id, a missing inventory, or any exception thrown by
        /// SetCount.
        /// </summary>
        public bool AddCertificate(string certificateId, GameObject origin = null) {

            if(string.IsNullOrEmpty(certificateId)) {
                if(m_allowDebug) {
                    Debug.LogError("Failed to add certificate because the given certificateId is null or empty.");
                }
                return false;
            }

            if(Resources == null) {
                if(m_allowDebug) {
                    Debug.LogError(string.Format(
                        "Failed to add certificate \"{0}\" because Player.Resources does not exist.", 
                        certificateId
                    ));
                }
                return false;
            }

            bool success = true;

            try {
                // The arguments after the count are passed to the inventory as they stand; any
                // exception from it is caught below and reported as false.
                Resources.SetCount(certificateId, 1, origin, true, 18);
            }
            catch(Exception exception) {
                if(m_allowDebug) {
                    Debug.LogError(string.Format(
                        "Failed to add certificate \"{0}\" because of the error: {1}", certificateId, 
                        exception.Message
                    ));
                }
                success = false;
            }

            if(success && m_allowDebug) {
                Debug.Log(string.Format("Certificate \"{0}\" successfully added.", certificateId));
            }

            return success;
        }

        /// <summary>
        /// Deletes the whole certificate entry rather than lowering its count. A null or empty id
        /// returns false, while a missing Resources inventory returns true.
        /// </summary>
        public bool RemoveCertificate(string certificateId) {

            if(string.IsNullOrEmpty(certificateId)) {
                if(m_allowDebug) {
                    Debug.LogError("Failed to remove certificate because the given certificateId is null or empty.");
                }
                return false;
            }

            if(Resources == null) {
                if(m_allowDebug) {
                    Debug.LogError(string.Format(
                        "Certificate \"{0}\" was not removed it did not exist in Player.Resources.", 
                        certificateId
                    ));
                }
                return true;
            }

            bool success = true;

            try {
                // A false return from RemoveEntry is logged and returned as failure; an exception
                // also yields false.
                success = Resources.RemoveEntry(certificateId);
                if(!success && m_allowDebug) {
                    Debug.LogError(string.Format(
                        "Failed to remove certificate \"{0}\" because of an unknown error.", 
                        certificateId
                    ));
                }
            }
            catch(Exception exception) {
                if(m_allowDebug) {
                    Debug.LogError(string.Format(
                        "Failed to add certificate \"{0}\" because of the error: {1}", certificateId, 
                        exception.Message
                    ));
                }
                success = false;
            }

            if(success && m_allowDebug) {
                Debug.Log(string.Format("Certificate \"{0}\" successfully removed.", certificateId));
            }

            return success;
        }

        private GreenhouseComponent m_greenhouse;
        public FixedSizeInventory<GreenhouseItemData> Greenhouse {
            get {
                if(m_greenhouse == null) {
                    m_greenhouse = GetComponent<GreenhouseComponent>();
                }
                // Like Resources, this returns null instead of throwing when no
                // GreenhouseComponent is attached.
                return (m_greenhouse != null) ? m_greenhouse.Inventory : null;
            }
        }
        
        private ExperienceManager<BeldabexLevelData> m_experience;
        public ExperienceManager<BeldabexLevelData> Experience {
            get {
                if(m_experience == null) {
                    // There is no null check on GetComponent here, so if the ExperienceComponent
                    // is missing this throws a NullReferenceException rather than returning null.
                    // LoadProfile's null test only covers a manager that is itself null.
                    m_experience = GetComponent<ExperienceComponent>().XpManager;
                }
                return m_experience;
            }
        }
        
        private MapComponent m_map;
        public MapComponent Map {
            get {
                if(m_map == null) {
                    m_map = GetComponent<MapComponent>();
                }
                return m_map;
            }
        }

        private OrderBoardComponent m_orderBoardComponent;
        /// <summary>
        /// This and the getters below have no guard, so a missing component on this GameObject
        /// throws a NullReferenceException when first read. Unity's overloaded == also treats a
        /// destroyed component as null, which makes the getter fetch it again.
        /// </summary>
        public OrderBoardData<OrderData> OrderBoard {
            get {
                if(m_orderBoardComponent == null) {
                    m_orderBoardComponent = GetComponent<OrderBoardComponent>();
                }
                return m_orderBoardComponent.OrderBoard;
            }
        }

        private PlayerStatsComponent m_playerStatsComponent;
        public PlayerStatsData PlayerData {
            get {
                if (m_playerStatsComponent == null) {
                    m_playerStatsComponent = GetComponent<PlayerStatsComponent>();
                }
                return m_playerStatsComponent.PlayerStatsData;
            }
        }

        private ItemAquisitionComponent m_itemAquisitionComponent;
        public ItemAquisitionData ItemAquisitionData {
            get {
                if(m_itemAquisitionComponent == null) {
                    m_itemAquisitionComponent = GetComponent<ItemAquisitionComponent>();
                }
                return m_itemAquisitionComponent.ItemAquisitionData;
            }
        }

        private FlowerShopComponent m_flowerShopComponent;
        public FlowerShopData FlowerShopData {
            get {
                if (m_flowerShopComponent == null) {
                    m_flowerShopComponent = GetComponent<FlowerShopComponent>();
                }
                return m_flowerShopComponent.flowerShopData;
            }
        }

        private DecorInventoryComponent m_decorInventoryComponent;
        public FixedSizeInventory<DecorItemData> DecorInventory {
            get {
                if(m_decorInventoryComponent == null) {
                    m_decorInventoryComponent = GetComponent<DecorInventoryComponent>();
                }
                return m_decorInventoryComponent.Inventory;
            }
        }

        private ArrangementLayoutComponent m_arrangementLayoutComponent;
        public ArrangementLayoutData ArrangementLayoutData {
            get {
                if(m_arrangementLayoutComponent == null) {
                    m_arrangementLayoutComponent = GetComponent<ArrangementLayoutComponent>();
                }
                return m_arrangementLayoutComponent.arrangementLayoutData;
            }
        }

        private Settings m_settings;
        public Settings Settings {
            get {
                if(m_settings == null) {
                    m_settings = GetComponent<SettingsComponent>().Settings;
                }
                return m_settings;
            }
        }
        
        private PrestigeLeagueData m_prestigeLeague;
        public PrestigeLeagueData PrestigeLeague {
            get {
                if(m_prestigeLeague == null) {
                    // Caches the league data object itself rather than the component, so the
                    // cached reference is kept even if the component later assigns a different
                    // object to m_leagueData.
                    m_prestigeLeague = GetComponent<PrestigeLeagueComponent>().m_leagueData;
                }
                return m_prestigeLeague;
            }
        }

        private FlowerShopRecoveryComponent m_flowerShopRecoveryComponent;
        public FlowerShopRecoveryData FlowerShopRecovery {
            get {
                if (m_flowerShopRecoveryComponent == null) {
                    m_flowerShopRecoveryComponent = GetComponent<FlowerShopRecoveryComponent>();
                }
                return m_flowerShopRecoveryComponent.flowerShopRecoveryData;
            }
        }

        private AdTrackerComponent m_adTrackerComponent;
        public AdViewTracker AdTracker {
            get {
                if(m_adTrackerComponent == null) {
                    m_adTrackerComponent = GetComponent<AdTrackerComponent>();
                }
                return m_adTrackerComponent.adViewTracker;
            }
        }
        
        private SocialComponent m_socialComponent;
        public SocialData SocialData {
            get {
                if(m_socialComponent == null) {
                    m_socialComponent = GetComponent<SocialComponent>();
                }
                return m_socialComponent.socialData;
            }
        }
        
        #endregion Player Components

        #region Component Groups

        /// <summary>
        /// These six lists are assigned in the inspector and map one-to-one onto PlayerComponent
        /// bits through SetupComponentGroups; a component in a list is saved, loaded and reset with
        /// that group.
        /// </summary>
        [SerializeField]
        public List<JsonableDataComponent> m_profileComponents;
        
        [SerializeField]
        public List<JsonableDataComponent> m_inventoryComponents;

        [SerializeField]
        public List<JsonableDataComponent> m_worldComponents;

        [SerializeField]
        public List<JsonableDataComponent> m_gameStateComponents;
        
        [SerializeField]
        public List<JsonableDataComponent> m_customContentComponents;

        [SerializeField]
        public List<JsonableDataComponent> m_recoveryComponents;

        /// <summary>
        /// Subclasses can override these keys, but SetupComponentGroups copies them into
        /// m_serializationKeys during Initialize, so a change after that has no effect on saving.
        /// </summary>
        protected string m_defaultsKey = "player_defaults";
        protected string m_profileKey = "profile";
        protected string m_inventoryKey = "inventory";
        protected string m_worldKey = "world";
        protected string m_gameStateKey = "state";
        protected string m_customContentKey = "custom";
        protected string m_recoveryContentKey = "recovery";

        /// <summary>
        /// Both tables stay null until Initialize; CacheComponents reports a failure instead of
        /// saving when m_componentGroups is still null.
        /// </summary>
        protected Dictionary<PlayerComponent, List<JsonableDataComponent>> m_componentGroups;
        protected Dictionary<PlayerComponent, string> m_serializationKeys;
        
        #endregion Component Groups

        #region Saving/Loading

        protected JsonStorageHandler m_localStorageHandler = new LocalJsonStorageHandler();
        /// <summary>
        /// Remote saves never serialize live data; PushCacheToRemoteStorage reads what the local
        /// handler has stored and forwards it to this handler.
        /// </summary>
        protected JsonStorageHandler m_remoteStorageHandler = new SolbeNex.V5StorageHandler();
        
        protected Coroutine LocalSaveCoroutine;
        protected Coroutine RemoteSaveCoroutine;
        
        /// <summary>
        /// Initialize overwrites both intervals from PlayerConfigs for local players and sets them
        /// to float.MaxValue for non-local ones, so remote players never reach a save.
        /// </summary>
        [SerializeField] protected float m_uploadInterval = 15f;        // Time between remote saves
        [SerializeField] protected float m_saveInterval = 2f;           // Buffer after last modification before a save
        
        /// <summary>
        /// A mask is drained by copying it and then resetting it to Undefined. Failed groups are
        /// ORed back in, and new changes made during a save are kept for the next pass instead of
        /// being lost.
        /// </summary>
        protected PlayerComponent m_dirtyComponents = PlayerComponent.Undefined;        // Non-pushed component changes
        protected PlayerComponent m_dirtyLocalComponents = PlayerComponent.Undefined;   // Unsaved local changes
        protected PlayerComponent m_dirtyRemoteComponents = PlayerComponent.Undefined;  // Unsaved remote changes

        /// <summary>
        /// One entry per group whose upload failed, keyed by group, so a single group can't hold
        /// two pending errors at once.
        /// </summary>
        protected Dictionary<PlayerComponent, BeldabexErrorHandler.ErrorType> m_saveErrors = 
            new Dictionary<PlayerComponent, BeldabexErrorHandler.ErrorType>();
        
        /// <summary>
        /// Kept as a field so the resolve handler in ProcessFailedRequests can reuse one list and
        /// avoid an allocation on every event.
        /// </summary>
        private List<PlayerComponent> errorsToRemove = new List<PlayerComponent>();
        
        private bool m_initialized = false;
        
        [ReadOnlyField]
        protected float m_elapsedDirtyDownTime = 0.0f;
        protected bool m_forceSave = false;
        protected bool m_allowCompression = true;
        
        #endregion Saving/Loading

        #region Initialization/Saving/Loading   

        public bool IsInitialized { get { return m_initialized; } }

        /// <summary>
        /// Wires everything once per instance: it builds the group tables, subscribes to change
        /// events, and, for a local player, starts the save coroutines and loads the intervals.
        /// Non-local players get listeners and dirty tracking but never save.
        /// </summary>
        public void Initialize(string playerID, bool isLocal = true) {

            if(m_initialized && AllowDebug) {
                Debug.LogWarning("Initialize cannot be called on a Player more than once.");
                return;
            }
            
            m_playerID = playerID;
            m_isLocal = isLocal;
    
            SetupComponentGroups();
            RegisterListeners(m_profileComponents, OnProfileUpdated);
            RegisterListeners(m_inventoryComponents, OnInventoryUpdated);
            RegisterListeners(m_worldComponents, OnWorldUpdated);
            RegisterListeners(m_gameStateComponents, OnGameStateUpdated);
            RegisterListeners(m_customContentComponents, OnCustomContentUpdated);
            RegisterListeners(m_recoveryComponents, OnRecoveryUpdated);
            
            if(m_isLocal) {

                VersionData currentVersion = VersionData.FromString(Application.version);
                // If the stored player data comes from a newer app version than the running one,
                // the save coroutines are not started, so the newer data is not overwritten with
                // this version's format; dirty bits still accumulate.
                if(Version > currentVersion) {
                    if(AllowDebug) {
                        Debug.LogWarning(string.Format("Player version ({0}) is higher than app version ({1}). Data will not be saved.", Version.ToString(), currentVersion.ToString()));
                    }
                }
                else {
                    // StartCoroutine runs each routine up to its first yield before returning, so
                    // the coroutine field is still null when the duplicate-start check inside the
                    // routine runs on this first start.
                    LocalSaveCoroutine = StartCoroutine(LocalSaveRoutine());
                    RemoteSaveCoroutine = StartCoroutine(RemoteSaveRoutine());
                }

                // Load data from configuration
                m_uploadInterval = BeldabexResources.PlayerConfigs.Settings.GetNumber("upload_interval", 15.0f);
                // These values are read after the coroutines have started, but each wait loop
                // re-reads the field every frame, so the configured values take effect straight
                // away.
                m_saveInterval = BeldabexResources.PlayerConfigs.Settings.GetNumber("save_interval", 2.0f);
            }
            else {
                m_uploadInterval = float.MaxValue;
                m_saveInterval = float.MaxValue;
            }
            
            m_initialized = true;
        }
        
        /// <summary>
        /// Must run before RegisterListeners, ExecuteLocalSave and PushCacheToRemoteStorage, which
        /// all look groups and storage keys up in these tables.
        /// </summary>
        protected void SetupComponentGroups() {
            m_componentGroups = new Dictionary<PlayerComponent, List<JsonableDataComponent>> {
                { PlayerComponent.Profile, m_profileComponents },
                { PlayerComponent.Inventory, m_inventoryComponents },
                { PlayerComponent.World, m_worldComponents },
                { PlayerComponent.GameState, m_gameStateComponents },
                { PlayerComponent.CustomContent, m_customContentComponents },
                { PlayerComponent.Recovery, m_recoveryComponents }
            };
            
            m_serializationKeys = new Dictionary<PlayerComponent, string> {
                { PlayerComponent.Profile, m_profileKey },
                { PlayerComponent.Inventory, m_inventoryKey },
                { PlayerComponent.World, m_worldKey },
                { PlayerComponent.GameState, m_gameStateKey },
                { PlayerComponent.CustomContent, m_customContentKey },
                { PlayerComponent.Recovery, m_recoveryContentKey }
            };
        }
        
        /// <summary>
        /// Every change event from a component in the list marks the whole group dirty, because all
        /// of a group's components are written into one document.
        /// </summary>
        protected void RegisterListeners(List<JsonableDataComponent> components, Action<DataComponent> handler) {
            int count = components.Count;
            for(int i = 0; i < count; i++) {
                components[i].DataChangedEvent += handler;
            }
        }
        
        /// <summary>
        /// Only sets a flag: WaitForRemoteSync checks it every frame, ends its wait early and
        /// clears it, so several calls inside one cycle still cause a single upload pass.
        /// </summary>
        public void ForceSave() {
            if (!m_isLocal) {
                if (AllowDebug) {
                    Debug.LogWarning("ForceSave() called on a non-local player.");
                }
                return;
            }
            
            if(m_allowDebug) {
                Debug.Log("Player.ForceSave: forceSave flag set; remote save will occur ASAP.");
            }
            m_forceSave = true;
        }

        /// <summary>
        /// Resets only the custom content group, in memory. It neither saves nor marks the group
        /// dirty itself.
        /// </summary>
        public void ClearCustomContent() {
            if (!m_isLocal) {
                if (AllowDebug) {
                    Debug.LogWarning("ClearCustomContent() called on a non-local player.");
                }
                return;
            }

            if (m_allowDebug) {
                Debug.Log("Player.ResetPlayerAsync: Player custom content is being cleared");
            }

            ResetComponents(m_customContentComponents);
        }

        public void ResetPlayer() {
            if (!m_isLocal) {
                if (AllowDebug) {
                    Debug.LogWarning("ResetPlayer() called on a non-local player.");
                }
                return;
            }

            if (m_allowDebug) {
                Debug.Log("Player.ResetPlayerAsync: Player is resetting");
            }
            
            ResetComponents(m_inventoryComponents);
            ResetComponents(m_worldComponents);
            ResetComponents(m_gameStateComponents);
            ResetComponents(m_recoveryComponents);
            ResetComponents(m_profileComponents);   // Reset the profile last because it has listeners

            if(PlayerResetEvent != null) {
                PlayerResetEvent(this);
            }
        }
        
        /// <summary>
        /// Note: This method will immediately reset the given components. It will not
        /// directly upload updated data or save it to the local storage.
        /// </summary>
        /// <param name="components">Components.</param>
        private void ResetComponents(List<JsonableDataComponent> components) {
            // A null entry in the list throws a NullReferenceException here, unlike the
            // serializers, which skip null entries.
            foreach(JsonableDataComponent component in components) {
                component.Reset();
            }
        }
        
        /// <summary>
        /// Load the specified components.
        /// <param name="components">An ORed flag set with all components to be loaded.</param>
        /// <param name="resultHandler">Callback when load operation completes. The first parameter
        /// indicates success, whereas the second parameter returns any exceptions that were thrown.</param>
        /// </summary>
        public void Load(int components, Action<bool, Exception[]> resultHandler) {

            if (AllowDebug) {
                Debug.Log("Player.LoadPlayer: reached");
            }

            if (components == 0) {
                // An empty mask would leave requests at zero with no loader to call back, so
                // resultHandler would never run; this call throws instead.
                throw new Exception("At least one componenet must be selected.");
            }
            
            List<Exception> exceptions = new List<Exception>();
            
            // The number of loaders started must equal this bit count, because the completion
            // closure counts down from it. With a mask inside 0..All, each set bit starts exactly
            // one loader below.
            components = CommonUtils.ClampInt(components, 0, (int) PlayerComponent.All);
            int requests = CommonUtils.BitCount(components);

            if (AllowDebug) {
                Debug.LogFormat("Player.LoadPlayer: reached components:{0} requests{1}", components, requests);
            }

            // Every loader shares this closure, so requests and exceptions are captured once and
            // updated by each callback in turn.
            Action<bool, Exception> completionHandler = new Action<bool, Exception>((success, error) => {
                if(error != null) {
                    exceptions.Add(error);
                    Debug.LogError(error);
                }
                requests--;
                if(requests <= 0) {
                    if(resultHandler != null) {
                        resultHandler(exceptions.Count <= 0, exceptions.ToArray());
                    }
                }
            });
            
            if((components & (int)PlayerComponent.Inventory) > 0)   LoadInventory(completionHandler);
            if((components & (int)PlayerComponent.World) > 0)       LoadWorld(completionHandler);
            if((components & (int)PlayerComponent.GameState) > 0)   LoadGameState(completionHandler);
            if((components & (int)PlayerComponent.CustomContent) > 0)   LoadCustomContent(completionHandler);
            if((components & (int)PlayerComponent.Recovery) > 0)    LoadRecovery(completionHandler);
            // Profile is loaded last; its wrapper subscribes to level-up events only once its own
            // load has reported back.
            if((components & (int)PlayerComponent.Profile) > 0)     LoadProfile(completionHandler);

            // This runs straight after the load calls return, so it uses whatever arrangement list
            // FlowerShopData holds at that moment.
            var arrangements = this.FlowerShopData.arrangementData;
            List<string> arrangementsIds = new List<string>(arrangements.Count);
            for (int i = 0; i < arrangements.Count; i++) {
                arrangementsIds.Add(arrangements[i].id);
            }
            
            AdTracker.ClearViews("arrangements", arrangementsIds);
        }
        
        /// <summary>
        /// Deprecated; does nothing.
        /// </summary>
        [Obsolete]
        public void Save() { }
        #endregion Initialization/Saving/Loading

        #region Coroutines

        /// <summary>
        /// Each cycle raises the started event, waits for a network connection, uploads until
        /// nothing is dirty, raises the completed event, and then idles for the upload interval or
        /// until ForceSave.
        /// </summary>
        protected IEnumerator RemoteSaveRoutine() {

            // Prevent duplicate coroutines
            if(RemoteSaveCoroutine != null) {
                yield break;
            }

            while(true) {
                FireSaveStartedEvent();
                yield return VerifyConnection();
                yield return ExecuteRemoteSave();
                FireSaveCompletedEvent();
                yield return WaitForRemoteSync();
            }
        }

        /// <summary>
        /// Loops while any remote-dirty bit is set. Each pass first writes the local cache, moves
        /// the dirty mask into pendingSaveRequests, pushes those groups, and waits until every one
        /// has reported. Example: with a dirty mask of 0x06, an Inventory success clears 0x02 from
        /// pending; a World failure puts 0x04 back into the dirty mask and records an error, so the
        /// next pass retries World after ProcessFailedRequests.
        /// </summary>
        protected IEnumerator ExecuteRemoteSave() {

            PlayerComponent pendingSaveRequests = PlayerComponent.Undefined;
            
            Action<bool, Exception, PlayerComponent> resultHandler = new Action<bool, Exception, PlayerComponent>((success, exception, component) => {

                if(AllowDebug) {
                    Debug.LogFormat("Player.ExecuteRemoteSave: save of {0} completed {1}", component.ToString(), success ? "successfully" : "with errors");
                }

                if(!success) {
                    m_dirtyRemoteComponents |= component;
                    m_saveErrors.Add(component, BeldabexErrorHandler.GetErrorTypeForException(exception));
                }

                if((pendingSaveRequests & component) != 0) {
                    // XOR clears exactly this group's bit; the guard keeps a second report for the
                    // same group from setting the bit again.
                    pendingSaveRequests ^= component;
                }
            });

            while((int)m_dirtyRemoteComponents > 0) {

                if(AllowDebug) {
                    Debug.LogFormat("Player.ExecuteRemoteSave: save started for {0}", m_dirtyRemoteComponents.ToString());
                }

                // Writes the current in-memory state to the local store first, because the push
                // below uploads the locally cached copy rather than serializing the components
                // itself.
                ExecuteLocalSave();

                pendingSaveRequests = m_dirtyRemoteComponents;
                m_dirtyRemoteComponents = PlayerComponent.Undefined;

                PushCacheToRemoteStorage(pendingSaveRequests, resultHandler);

                // The wait only ends once every group in the pass has invoked resultHandler.
                yield return new WaitUntil(() => {
                    return (pendingSaveRequests == PlayerComponent.Undefined);
                });

                if(m_saveErrors.Count > 0) {
                    yield return ProcessFailedRequests();
                }
            }

            if (AllowDebug) {
                Debug.Log("Player.ExecuteRemoteSave: finished");
            }
        }

        /// <summary>
        /// For each requested group it loads that group's cached JSON from local storage and saves
        /// it remotely under the same storage key. An empty cache counts as success, since there is
        /// nothing to upload, and a local load failure is reported with the local error.
        /// </summary>
        protected void PushCacheToRemoteStorage(PlayerComponent componentsToPush, Action<bool, Exception, PlayerComponent> resultHandler) {
            
            foreach(var group in m_componentGroups) {

                PlayerComponent component = group.Key;

                if((componentsToPush & component) != 0) {
                    
                    string storageKey = m_serializationKeys[component];

                    if(m_localStorageHandler != null) {
                        m_localStorageHandler.Load(m_playerID, storageKey, string.Empty, (success, error, componentData) => {

                            if (success) {
                                if (!string.IsNullOrEmpty(componentData)) {

                                    // Push player components to remote storage
                                    if (m_remoteStorageHandler != null) {
                                        m_remoteStorageHandler.Save(m_playerID, storageKey, componentData, (remoteSuccess, remoteError) => {
                                            if (resultHandler != null) {
                                                // The reported result is the outcome of the remote save.
                                                resultHandler(remoteSuccess, remoteError, component); // Report on the remote storage save result
                                            }
                                        });
                                    }
                                }
                                else if (resultHandler != null) {
                                    resultHandler(true, null, component); // Nothing cached locally to push
                                }
                            }
                            else if (resultHandler != null) {
                                resultHandler(success, error, component);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Attempts a local write once per save interval, and only if some group is marked locally
        /// dirty.
        /// </summary>
        protected IEnumerator LocalSaveRoutine() {
            
            // Prevent duplicate coroutines
            if(LocalSaveCoroutine != null) {
                yield break;
            }

            while(true) {

                // Wait for some number of seconds, then save
                yield return WaitForLocalSync();
                if((int)m_dirtyLocalComponents != 0) {
                    ExecuteLocalSave();
                }
            }
        }
        
        protected IEnumerator WaitForLocalSync() {

            // A local variable, despite the field-style prefix; each call starts again from zero.
            float m_elapsedDownTime = 0.0f;

            // Hold off on saving for some number of seconds
            while(m_elapsedDownTime < m_saveInterval) {
                // Unscaled time is used, so the interval is counted in real seconds even when
                // Time.timeScale is changed or zero.
                m_elapsedDownTime += Time.unscaledDeltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// Drains the local-dirty mask into CacheComponents. A group whose write fails is ORed back
        /// in and retried on a later pass.
        /// </summary>
        protected void ExecuteLocalSave() {
            
            // Figure out what components to save, update dirty masks
            if(AllowDebug) {
                Debug.LogFormat("Player.ExecuteLocalSave: saving {0}", m_dirtyLocalComponents.ToString());
            }

            // Skip saving world components when no map exists
            if ((m_dirtyLocalComponents & PlayerComponent.World) != 0) {
                // An empty map would overwrite the saved world, so the World bit is cleared only
                // from the local mask here. The remote bit stays set, and the later upload sends
                // whatever world data is already cached.
                if ((Map.MapCtrl == null) || (Map.MapCtrl.Entities.Count <= 0)) {
                    if (AllowDebug) {
                        Debug.LogWarning("Attempted to save the world map, but no map existed. World components were not saved.");
                    }
                    m_dirtyLocalComponents &= ~PlayerComponent.World;
                }
            }

            PlayerComponent components = m_dirtyLocalComponents;
            m_dirtyLocalComponents = PlayerComponent.Undefined;

            CacheComponents(components, (success, error, component) => {
                if(!success) {
                    m_dirtyLocalComponents |= component;
                }
                if(AllowDebug) {
                    if(success) {
                        Debug.LogFormat("ExecuteLocalSave succeeded for component:{0} ", component);
                    }
                    else {
                        Debug.LogErrorFormat("ExecuteLocalSave failed for component:{0} with error:{1}", component, error);
                    }
                }
            });
        }

        /// <summary>
        /// Serializes each requested group into one JSON document and hands it to local storage
        /// under the group's key, reporting per group. If the tables are not built yet, it reports
        /// a single failure carrying the whole requested mask, which ExecuteLocalSave then ORs back
        /// into its dirty mask.
        /// </summary>
        protected void CacheComponents(PlayerComponent componentsToCache, Action<bool, Exception, PlayerComponent> resultHandler) {
            
            if(m_componentGroups == null) {
                if(resultHandler != null) {
                    resultHandler(false, new NullReferenceException("m_componentGroups null; nothing to save"), componentsToCache);
                }
                return;
            }

            // Wrap with a class to cut down on GC
            var jsonWrapper = new JsonWrapper();

            foreach(var group in m_componentGroups) {

                PlayerComponent component = group.Key;

                // Save all specified components
                if((componentsToCache & component) != 0) {

                    // Profile documents keep the flat Version_1 layout; every other group uses
                    // Version_2, whose data may be compressed.
                    SerializationVersion version = (component == PlayerComponent.Profile) ? SerializationVersion.Version_1 : SerializationVersion.Version_2;
                    SerializeComponentsToJsonString(group.Value, jsonWrapper, version);
                    
                    if(m_localStorageHandler != null) {
                        // jsonWrapper.json is read when Save is called, so overwriting it for the
                        // next group does not change the string already passed to the handler.
                        m_localStorageHandler.Save(m_playerID, m_serializationKeys[group.Key], jsonWrapper.json, (success, error) => {
                            if(resultHandler != null) {
                                resultHandler(success, error, component);
                            }
                        });
                    }
                }
            }

            jsonWrapper = null;
        }
        
        #endregion Coroutines

        #region Request Management
        
        /// <summary>
        /// If ConnectionVerifier reports offline, this raises a NetworkConnection error and waits
        /// until BeldabexErrorHandler raises ErrorResolvedEvent; the handler ignores which error
        /// type was resolved.
        /// </summary>
        protected IEnumerator VerifyConnection() {
            
            if (AllowDebug) {
                Debug.Log("Player.VerifyConnection: started");
            }

            ConnectionState connectionState = ConnectionVerifier.currentState;

            // If the device appears offline, notify the user and wait for a connection
            if (connectionState == ConnectionState.OFFLINE) {
                bool waiting = true;
                Action<BeldabexErrorHandler.ErrorType> connectionResolvedHandler = new Action<BeldabexErrorHandler.ErrorType>((error) => {
                    waiting = false;
                });
                BeldabexErrorHandler.Instance.ErrorResolvedEvent += connectionResolvedHandler;
                BeldabexErrorHandler.Instance.HandleError(BeldabexErrorHandler.ErrorType.NetworkConnection);
                yield return new WaitWhile(() => { return waiting; });
                // The handler is removed once the wait ends, so it does not stay subscribed to
                // later resolutions.
                BeldabexErrorHandler.Instance.ErrorResolvedEvent -= connectionResolvedHandler;
            }

            if (AllowDebug) {
                Debug.Log("Player.VerifyConnection: finished");
            }                
        }
        
        /// <summary>
        /// Ends after m_uploadInterval real seconds, or on the first frame after ForceSave sets the
        /// flag. It then clears the flag so the next cycle waits the full interval again.
        /// </summary>
        protected IEnumerator WaitForRemoteSync() {

            float elapsedTime = 0.0f;

            while(elapsedTime < m_uploadInterval && !m_forceSave) {
                elapsedTime += Time.unscaledDeltaTime;
                yield return null;
            }

            m_forceSave = false;
        }
        
        /// <summary>
        /// Raises every recorded save error again and waits until the error handler has resolved
        /// them all. Resolving one error type removes every group that failed with that type.
        /// </summary>
        protected IEnumerator ProcessFailedRequests() {

            // Ensures handlers are not stepped on
            Action<BeldabexErrorHandler.ErrorType> errorHandler = new Action<BeldabexErrorHandler.ErrorType>((error) => {

                // Cache off all of the handled components for the error type
                errorsToRemove.Clear();
                foreach(var pair in m_saveErrors) {
                    if(pair.Value == error) {
                        // Matches are collected first and removed afterwards, because removing
                        // entries from a Dictionary while enumerating it throws an
                        // InvalidOperationException.
                        errorsToRemove.Add(pair.Key);
                    }
                }

                // Remove each cached component from the errors set
                int count = errorsToRemove.Count;
                for(int i = 0; i < count; i++) {
                    m_saveErrors.Remove(errorsToRemove[i]);
                }
            });

            BeldabexErrorHandler.Instance.ErrorResolvedEvent += errorHandler;
            

            // Re-raise errors from failed player components
            foreach(var pair in m_saveErrors) {
                // Each group's error is raised on its own, so two groups that failed with the same
                // type raise that type twice.
                BeldabexErrorHandler.Instance.HandleError(pair.Value);
            }

            yield return new WaitUntil(() => {
                return m_saveErrors.Count <= 0;
            });

            BeldabexErrorHandler.Instance.ErrorResolvedEvent -= errorHandler;
        }
        
        #endregion Request Management
       
        #region Serialization/Deserialization Methods

        /// <summary>
        /// Load all InventoryData associated with this player.
        /// The storage database will be checked first, and then the remote database afterward.
        /// </summary>
        public void LoadInventory(Action<bool, Exception> resultHandler) {            
            LoadComponentsFromStorage(m_inventoryComponents, m_inventoryKey, m_localStorageHandler, m_remoteStorageHandler, resultHandler);
        }

        /// <summary>
        /// Load all player profile data associated with this player.
        /// The storage database will be checked first, and then the remote database afterward.
        /// </summary>
        protected void LoadProfile(Action<bool, Exception> resultHandler) {
            // Wraps the caller's handler so the level-up subscription is made after profile data
            // has been applied and before the caller hears the result.
            Action<bool, Exception> myResultHandler = new Action<System.Boolean, System.Exception>((success, exception) => {
                if(Experience != null) {
                    Experience.LevelReachedEvent += OnLevelUp;
                }
                if(resultHandler != null) {
                    resultHandler(success, exception);
                }
            });
            LoadComponentsFromStorage(m_profileComponents, m_profileKey, m_localStorageHandler, m_remoteStorageHandler, myResultHandler);
        }

        /// <summary>
        /// Load all world data associated with this player.
        /// The storage database will be checked first, and then the remote database afterward.
        /// </summary>
        protected void LoadWorld(Action<bool, Exception> resultHandler) {            
            LoadComponentsFromStorage(m_worldComponents, m_worldKey, m_localStorageHandler, m_remoteStorageHandler, resultHandler);
        }

        /// <summary>
        /// Load all game state data associated with this player.
        /// The storage database will be checked first, and then the remote database afterward.
        /// </summary>
        protected void LoadGameState(Action<bool, Exception> resultHandler) {
            LoadComponentsFromStorage(m_gameStateComponents, m_gameStateKey, m_localStorageHandler, m_remoteStorageHandler, resultHandler);
        }

        protected void LoadCustomContent(Action<bool, Exception> resultHandler) {
            LoadComponentsFromStorage(m_customContentComponents, m_customContentKey, m_localStorageHandler, m_remoteStorageHandler, resultHandler);
        }

        protected void LoadRecovery(Action<bool, Exception> resultHandler) {
            LoadComponentsFromStorage(m_recoveryComponents, m_recoveryContentKey, m_localStorageHandler, m_remoteStorageHandler, resultHandler);
        }
        
        /// <summary>
        /// Saves locally right away and requests a remote save as soon as possible. This is used for
        /// situations such as quitting the game, or minimizing it on a mobile device.
        /// </summary>
        protected void ImmediateSave() {

            if (AllowDebug) {
                Debug.Log("Player.ImmediateSave: reached");
            }

            // The local write runs at once, but the upload only starts when RemoteSaveRoutine
            // reaches its next wait check.
            ExecuteLocalSave();
            ForceSave();
        }
        
        /// <summary>
        /// Serializes DataComponents to a JSON string.
        /// </summary>
        protected void SerializeComponentsToJsonString(List<JsonableDataComponent> components, JsonWrapper jsonWrapper, SerializationVersion version) {
            if(version == SerializationVersion.Version_2) {
                SerializeComponentsToJsonStringV2(components, jsonWrapper);
            }
            else {
                SerializeComponentsToJsonStringV1(components, jsonWrapper);
            }
        }

        /// <summary>
        /// Writes a flat document: the timestamp and each component node stored side by side at the
        /// root, under the component's SerializationKey.
        /// </summary>
        protected void SerializeComponentsToJsonStringV1(List<JsonableDataComponent> components, JsonWrapper jsonWrapper) {
            JSONNode root = new JSONClass();
            DateTime serverTime = ServiceSession.ServerNow;
            root[k_timestampKey] = DateTimeHelper.DateTimeToUnixTime(serverTime).ToString();
            AddComponentsToJsonRoot(components, ref root);
            jsonWrapper.json = root.ToString();
        }

        protected void SerializeComponentsToJsonStringV2(List<JsonableDataComponent> components, JsonWrapper jsonWrapper) {
            JSONClass root = new JSONClass();
            DateTime serverTime = ServiceSession.ServerNow;
            root[k_timestampKey] = DateTimeHelper.DateTimeToUnixTime(serverTime).ToString();
            // The loader checks for version 1 to know that the component nodes sit under the data
            // key rather than at the root.
            root[k_versionKey].AsInt = 1;
            JSONNode dataRoot = new JSONClass();
            AddComponentsToJsonRoot(components, ref dataRoot);
            
            if(m_allowCompression) {
                // When compression is on, data holds a compressed Base64 string instead of a
                // nested object; the loader tells the two apart by the first character.
                root[k_dataKey] = dataRoot.SaveToCompressedBase64();
            }
            else {
                root[k_dataKey] = dataRoot;
            }

            jsonWrapper.json = root.ToString();
        }

        /// <summary>
        /// Null components and components that return a null node are left out, so a missing key in
        /// a saved document means that component wrote nothing.
        /// </summary>
        protected void AddComponentsToJsonRoot(List<JsonableDataComponent> components, ref JSONNode root) {

            int count = components.Count;
            for(int i = 0; i < count; i++) {
                JsonableDataComponent component = components[i];
                if(component != null) {
                    JSONNode componentNode = component.SerializeToJsonNode();
                    if(componentNode != null) {
                        // Components in one group that share a SerializationKey overwrite each
                        // other; the last one in the list wins.
                        root[component.SerializationKey] = componentNode;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the local copy first, then the remote copy if a remote handler exists, and applies
        /// whichever has the newer timestamp. The result passed on is true only when both loads
        /// succeeded, and the error is the local one if present, otherwise the remote one.
        /// </summary>
        protected void LoadComponentsFromStorage(List<JsonableDataComponent> components, string storageKey, JsonStorageHandler localStorage, JsonStorageHandler remoteStorage, Action<bool, Exception> resultHandler) {
            
            if (AllowDebug) {
                Debug.LogFormat("Player.LoadComponentsFromStorage: reached components:{0} storageKey:{1} storageHandler:{2}", components, storageKey, localStorage);
            }
            
            LoadResult<string> result = new LoadResult<string>((localSuccess, localError, localJson) => {

                if(AllowDebug) {
                    Debug.Log("Player.LoadComponentsFromStorage: local load complete");
                }

                int localTimestamp = 0;
                JSONNode localRoot = null;

                if(localSuccess) {
                    localRoot = JSON.Parse(localJson);
                    if(localRoot != null) {
                        localTimestamp = localRoot[k_timestampKey].AsInt;
                    }
                }
                else {
                    Debug.LogErrorFormat("Player.LoadComponentsFromStorage: failed to load {0} from local storage", localError);
                }

                if(remoteStorage != null) {
                    LoadResult<string> remoteResult = new LoadResult<string>((remoteSuccess, remoteError, remoteJson) => {

                        if(m_allowDebug) {
                            Debug.Log("Player.LoadComponentsFromStorage: remote load complete");
                        }

                        int remoteTimestamp = 0;
                        JSONNode remoteRoot = null;

                        if(remoteSuccess) {
                            remoteRoot = JSON.Parse(remoteJson);
                            if(remoteRoot != null) {
                                remoteTimestamp = remoteRoot[k_timestampKey].AsInt;
                            }
                        }
                        else {
                            Debug.LogErrorFormat("Player.LoadComponentsFromStorage: failed to load {0} from remote storage", remoteError);
                        }

                        // Load from local or remote storage as necessary
                        JSONNode root = (localTimestamp >= remoteTimestamp) ? localRoot : remoteRoot;

                        if(AllowDebug) {
                            Debug.LogFormat("<color=brown>loading resources:</color> local timestamp {0} | remote timestamp {1} | using {2}", localTimestamp, remoteTimestamp, localTimestamp >= remoteTimestamp ? "local" : "remote");
                        }

                        if(localSuccess || remoteSuccess) {
                            // A Version_1 document has no version field, which reads as 0, so its
                            // root is used as it stands. A Version_2 document is unwrapped to its
                            // data, either by decompressing a Base64 string or by taking the
                            // nested node.
                            if(root != null && root[k_versionKey].AsInt == 1) {
                                string dataString = (string)root[k_dataKey];
                                if (dataString.Length > 0 && dataString[0] != '{' && dataString[0] != '[') {
                                    root = JSONNode.LoadFromCompressedBase64(dataString);
                                }
                                else {
                                    root = root[k_dataKey];
                                }
                            }
                            // If both copies parsed to null, root is null here and each component
                            // falls back to its own Load inside DeserializeComponentsFromJson.
                            DeserializeComponentsFromJson(components, root);
                        }
                        else {
                            Debug.LogErrorFormat("Player.LoadComponentsFromStorage: failed to load {0} from storage", storageKey);
                        }

                        if(resultHandler != null) {
                            resultHandler(localSuccess && remoteSuccess, localError ?? remoteError);
                        }
                    });
                    remoteStorage.Load(m_playerID, storageKey, string.Empty, remoteResult);
                }
                else {
                    // With no remote handler the local document is applied directly, with no
                    // version-1 unwrapping.
                    if(localSuccess) {
                        DeserializeComponentsFromJson(components, localRoot);
                        if(AllowDebug) {
                            Debug.LogFormat("<color=brown>loading resources:<color> only local data available");
                        }
                    }
                    else if(AllowDebug) {
                        Debug.LogErrorFormat("Player.LoadComponentsFromStorage: failed to load {0} from storage", storageKey);
                    }

                    if(resultHandler != null) {
                        resultHandler(localSuccess, localError);
                    }
                }
            });

            localStorage.Load(m_playerID, storageKey, string.Empty, result);
        }
        
        /// <summary>
        /// Gives each component its node by SerializationKey when the root is valid, and otherwise
        /// calls the component's own Load. The return value reflects only the last non-null
        /// component in the list.
        /// </summary>
        protected bool DeserializeComponentsFromJson(List<JsonableDataComponent> components, JSONNode json) {

            if (m_allowDebug) {
                Debug.LogFormat("Player.DeserializeComponentsFromJson: reached components:{0} json:{1}", components, json);
            }

            JSONNode root = json;
            bool success = false;
            
            int count = components.Count;
            for(int i = 0; i < count; i++) {
                JsonableDataComponent component = components[i];
                
				if(component != null) {
					// The current line number, taken from a StackTrace frame, is passed to the
					// validity check along with the node.
					if(JsonUtil.IsNodeValid(root, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber())){
						success = component.LoadFromJsonNode(root[component.SerializationKey]);
					}
					else {
						success = component.Load();
					}
				}
            }

            return success;
        }
        
        #endregion Serialization/Deserialization Methods
        
        #region Event Handlers
        
        /// <summary>
        /// Sets the group's bit in all three masks, so the next local pass and the next remote pass
        /// both pick it up; calling it while a save is in progress only queues the group for the
        /// following pass.
        /// </summary>
        public void MarkComponentDirty(PlayerComponent component) {
            m_dirtyComponents |= component;
            m_dirtyLocalComponents |= component;
            m_dirtyRemoteComponents |= component;
            m_elapsedDirtyDownTime = 0.0f;
            if(AllowDebug) {
                Debug.LogFormat("<color=brown>Component marked dirty: {0}</color>", component);
            }
        }
        
        protected void OnLevelUp(ExperienceManager<BeldabexLevelData> manager, BeldabexLevelData levelData, Dictionary<string, StateData> stateDiff) {
            // The level-up state change touches both profile and inventory data, so both groups
            // are marked for saving.
            PlayerStateMergeTool.ApplyDiffToPlayer(this, stateDiff);
            MarkComponentDirty(PlayerComponent.Profile);
            MarkComponentDirty(PlayerComponent.Inventory);
        }

        protected void OnProfileUpdated(DataComponent component) {
            MarkComponentDirty(PlayerComponent.Profile);
        }

        protected void OnInventoryUpdated(DataComponent component) {
            MarkComponentDirty(PlayerComponent.Inventory);
        }

        protected void OnWorldUpdated(DataComponent component) {
            MarkComponentDirty(PlayerComponent.World);
        }

        protected void OnGameStateUpdated(DataComponent component) {
            MarkComponentDirty(PlayerComponent.GameState);
        }

        protected void OnCustomContentUpdated(DataComponent component) {
            MarkComponentDirty(PlayerComponent.CustomContent);
        }

        protected void OnRecoveryUpdated(DataComponent component) {
            MarkComponentDirty(PlayerComponent.Recovery);
        }
        
        #endregion Event Handlers
        
        #region Unity Event Methods
        
        /// <summary>
        /// Quit, pause and loss of focus all save locally at once and request an early upload, as
        /// ImmediateSave describes.
        /// </summary>
        protected virtual void OnApplicationQuit() {
            ImmediateSave();
        }
        
        protected virtual void OnApplicationPause(bool hasPaused) {
            if(hasPaused) {
                ImmediateSave();
            }
        }

        protected virtual void OnApplicationFocus(bool hasFocus) {
            if(!hasFocus) {
                ImmediateSave();
            }
        }

        #endregion Unity Event Methods

        #region Private Methods

        /// <summary>
        /// Both event helpers pass this player to every subscriber and do nothing when no one is
        /// subscribed.
        /// </summary>
        protected void FireSaveStartedEvent() {
            if(AllowDebug) {
                Debug.Log("Player.FireSaveStartedEvent: reached");
            }
            if (SaveStartedEvent != null) {
                SaveStartedEvent(this);
            }
        }

        protected void FireSaveCompletedEvent() {
            if (AllowDebug) {
                Debug.Log("<color=brown>Player.FireSaveCompletedEvent: reached</color>");
            }
            if (SaveCompletedEvent != null) {
                SaveCompletedEvent(this);
            }
        }

        #endregion Private Methods
    }
}
