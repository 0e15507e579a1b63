/*
 * Keeps the player's experience in an ExperienceManager and converts it to and from JSON through
 * an XpJsonSerializer built in Awake. Awake also builds a FactoredXpDataProvider from the
 * manifest's experience section, and that one provider is shared by every manager this component
 * holds. After a manager is deserialized, SetXpProvider attaches the provider and merges state
 * into its next level, and RegisterListeners forwards level-ups and XP gains as data-changed
 * events. Load instead initializes a manager from the starting XP and the provider's first two
 * levels, creating a manager only when none exists.
 */
using UnityEngine;

using Alvotia.Progression.Experience;
using Jalnodor.Libraries.Magic;

using SimpleJSON;
using TinyJSON;

using System;
using System.Collections.Generic;

namespace Beldabex
{
	/// <summary>
	/// Deals with the player's experience points.
	/// </summary>
	public class ExperienceComponent : JsonableDataComponent
	{
		//-----------------------------------------------------------------------//
		// Protected
		//-----------------------------------------------------------------------//
		protected ExperienceManager<BeldabexLevelData> m_xpManager;
		
		/// <summary>
		/// Built in Awake from the inherited serialization key.
		/// </summary>
		protected XpJsonSerializer m_serializer;
		protected FactoredXpDataProvider m_xpDataProvider;

        //-----------------------------------------------------------------------//
		// Public
		//-----------------------------------------------------------------------//
		public bool m_allowDebug = true;

		//-----------------------------------------------------------------------//
		// Inspector Fields
		//-----------------------------------------------------------------------//
		protected string m_experienceKey="player_experience";
		/// <summary>
		/// Field names looked up under the experience section of the manifest by Load.
		/// </summary>
		protected string m_initialLevelKey = "intial_level";
		protected string m_initialXpKey = "intial_xp";
		protected string m_initialTargetXpKey = "base_xp";

		[SerializeField]
		protected string m_defaultsKey = "player_defaults";

		/// <summary>
		/// Values used when no manifest is present; otherwise each is passed as the first argument
		/// to the matching manifest lookup.
		/// </summary>
		[SerializeField]
		protected int m_initialLevel = 1;
				
		[SerializeField]
		protected int m_initialXp;

		[SerializeField]
		protected int m_initialTargetXp = 30;

		//=======================================================================//
		// Setters and Getters
		//=======================================================================//
		public ExperienceManager<BeldabexLevelData> XpManager { get { return m_xpManager; } }

		//-- Monobehaviour Lifecycle ---------------------------------------------//
		void Awake() 
		{
			m_serializer  = new XpJsonSerializer( m_serializationKey );	
            // Without a manifest at Awake the provider has no config, so each level's target is
            // the provider's default of 30.
            if (Manifest.Instance != null)
            {   m_xpDataProvider = new FactoredXpDataProvider( TinyJSON.JSON.Dump(Manifest.Instance.GetValue<Dictionary<string, object>>(null, m_experienceKey))); }
            else
            {   m_xpDataProvider = new FactoredXpDataProvider( string.Empty ); }
		}
		
		//-- Public Delegate Methods ---------------------------------------------//
		public override string SerializeToJsonString()
		{ return m_serializer.Serialize( m_xpManager ); }

		public override JSONNode SerializeToJsonNode()
		{ return m_serializer.CreateManagerNode( m_xpManager ); }

		public override bool LoadFromJsonString(string json)
		{
            if( m_allowDebug ) Debug.Log("ExperienceManager.LoadFromJsonString: reached");
            // There is no fallback to Load here: the manager is whatever the serializer returns,
            // and the result reports only whether that was non-null.
            m_xpManager = m_serializer.Deserialize( json );
            SetXpProvider();
            RegisterListeners();
            return !( m_xpManager == null );
		}
		public override bool LoadFromJsonNode(JSONNode jsonNode)
		{
            if (m_allowDebug) Debug.Log("ExperienceManager.LoadFromJsonNode: reached");
            m_xpManager = m_serializer.CreateManager( jsonNode );
            SetXpProvider();
            RegisterListeners();
            return !( m_xpManager == null );
		}

		public override bool Load()
		{
            if (m_allowDebug) Debug.Log("ExperienceManager.Load: reached");
            int iLevel = m_initialLevel;
            int iXp = m_initialXp;
            int iTargetXp = m_initialTargetXp;

            Manifest manifest = Manifest.Instance;
            if ( manifest != null )
            {
                iLevel = manifest.GetValue<int>( iLevel, m_experienceKey, m_initialLevelKey );
                iXp = manifest.GetValue<int>(iXp, m_experienceKey, m_initialXpKey );
                iTargetXp = manifest.GetValue<int>(iTargetXp, m_experienceKey, m_initialTargetXpKey );
            }
            
            // A manager kept from an earlier load is reused with its listeners, so only a new
            // manager subscribes here.
            if (m_xpManager == null)
            {
                m_xpManager = new ExperienceManager<BeldabexLevelData>();
                RegisterListeners();
            }

            // The manager always starts from levels 1 and 2 of the provider, with XP taken from
            // iXp.
            m_xpManager.Initialize( iXp, m_xpDataProvider.GetLevelData( 1 ), m_xpDataProvider.GetLevelData( 2 ) );
            SetXpProvider();
            return !( m_xpManager == null );
		}	
		
		public override void Unload()
		{
            m_xpManager = null;			
		}
		
		/// <summary>
		/// Reset reinitializes the existing manager in place, so its listeners and provider stay
		/// attached.
		/// </summary>
		public override void Reset()
		{
            if (m_allowDebug) Debug.Log("Player.ResetExperienceAsync: Player XP is reseting");
            Load();
		}	

		//-- Protected Methods ---------------------------------------------------//
		protected void SetXpProvider()
		{			
			// Later level lookups by the manager go through this shared provider.
			m_xpManager.LevelDataProvider = m_xpDataProvider;

			// For example, a saved manager whose next level is 5 has that level's state merged
			// with the state the provider gives for level 5.
			LevelDataMergeTool.MergeStates(		m_xpManager.NextLevelData.StateData											// Merge State from Saved NextLevelData 
										   ,	m_xpDataProvider.GetLevelData( m_xpManager.NextLevelData.Level ).StateData	);	// with StateData from XPDataProvider
		}

		protected void RegisterListeners()
		{			
			// Both events end in FireDataChangedEvent; their arguments are ignored.
			m_xpManager.LevelReachedEvent		+= OnLevelUp;
			m_xpManager.ExperienceGainedEvent	+= OnXpUpdated;
		}

		protected void OnLevelUp(ExperienceManager<BeldabexLevelData> manager, BeldabexLevelData levelData, Dictionary<string, StateData> stateDiff)
		{ FireDataChangedEvent(); }

		protected void OnXpUpdated(ExperienceManager<BeldabexLevelData> manager, int experienceGained, GameObject origin)
		{ FireDataChangedEvent(); }

	}
}
