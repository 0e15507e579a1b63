/*
 * Keeps a flower shop's persistent state in three collections: arrangements counting down, rewards
 * from completed arrangements, and purchased decor shipments. It also keeps two non-negative
 * totals, uncollected experience and uncollected prestige. Each add or remove goes through a
 * method that skips nulls and entries already present, then raises the matching Action after the
 * list has changed, so listeners stay in step with the lists. Callers only ever see read-only
 * wrappers of the lists. Decor shipments are also indexed by id in a dictionary that those methods
 * keep in step with their list.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using Alvotia;
using Alvotia.RestfulService;

namespace Beldabex
{
	//	This contains all the persistent data for the flower shop.
	//	There can only be one instance of this class at a time, which is held by the SessionData singleton.
	public class FlowerShopData
	{
		/// <summary>
		/// Listener signature for experience gains: amount is the positive increment just added,
		/// and origin is whatever the caller passed, possibly null.
		/// </summary>
		public delegate void UncollectedExperienceChangedDelegate( int amount, GameObject origin );
		public delegate void UncollectedPrestigeChangedDelegate( int amount, GameObject origin );
		
		//	Arrangements in this list are pachiking into customer flower carts.
		protected List< ArrangementData > m_arrangementData = new List< ArrangementData >();
		//	Rewards (i.e. money and experience) for arrangements that have been completed (i.e. they are sitting in a display stand with the coins on top)
		protected List< ArrangementRewardData > m_arrangementRewardData = new List< ArrangementRewardData >();
		/// <summary>
		/// Maps shipment id to the same instance held in m_decorShipmentData; every add and remove
		/// updates both, which makes lookups and duplicate checks by id a dictionary hit.
		/// </summary>
		private Dictionary< string, DecorShipmentData > m_decorShipmentLookUp = new Dictionary< string, DecorShipmentData >();
		//	Decors that have been purchased are listed here (along with a delay until shipment has arrived)
		protected List< DecorShipmentData > m_decorShipmentData = new List< DecorShipmentData >(); 
		
		//
		//	Added when an arrangement is placed in countdown mode, removed when finished countdown
		//
		public System.Action< ArrangementData > OnArrangementAdded;
		/// <summary>
		/// Raised after the entry has left the list, so handlers no longer find it in
		/// arrangementData.
		/// </summary>
		public System.Action< ArrangementData > OnArrangementRemoved;
		
		public IList< ArrangementData > arrangementData
		{
			// AsReadOnly wraps the list without copying it, so later changes show through, but
			// callers cannot add or remove and so cannot skip the events.
			get { return m_arrangementData.AsReadOnly(); }
		}
		
		//
		//	Arrangement list add/remove methods (NOTE: don't manipulate directly!)
		//
		public bool AddArrangement( ArrangementData arrangement )
		{
			// A null or already-listed arrangement returns false and raises no event; the event
			// fires only after Add, so handlers see the new entry in arrangementData.
			if ( arrangement != null && m_arrangementData.Contains( arrangement ) == false )
			{
				m_arrangementData.Add( arrangement );
				if ( OnArrangementAdded != null )
				{
					OnArrangementAdded( arrangement );
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Removes at most one entry: the scan runs from the end, so with duplicate ids only the
		/// last-positioned match goes. An unknown id does nothing and raises no event.
		/// </summary>
		public void RemoveArrangement( string arrangementId )
		{
			if ( m_arrangementData != null )
			{
				int i;
				for ( i = m_arrangementData.Count - 1; i >= 0; i-- )
				{
					if ( m_arrangementData[ i ].id.CompareTo( arrangementId ) == 0 )
					{
						ArrangementData arrangement = m_arrangementData[ i ];
						m_arrangementData.RemoveAt( i );
						if ( OnArrangementRemoved != null )
						{
							OnArrangementRemoved( arrangement );
						}
						return;
					}
				}
			}
		}
		/// <summary>
		/// Removes by instance rather than id; an absent or null arrangement is a silent no-op.
		/// </summary>
		public void RemoveArrangement( ArrangementData arrangement )
		{
			if ( arrangement != null && m_arrangementData.Contains( arrangement ) )
			{
				m_arrangementData.Remove( arrangement );
				if ( OnArrangementRemoved != null )
				{
					OnArrangementRemoved( arrangement );
				}
			}
		}
		public void RemoveAllArrangements()
		{
			int i;
			// Walking from the end keeps the remaining indices valid while removing, and listeners
			// get one removed event per entry, in reverse list order.
			for ( i = m_arrangementData.Count - 1; i >= 0; i-- )
			{
				ArrangementData arrangement = m_arrangementData[ i ];
				m_arrangementData.RemoveAt( i );
				if ( OnArrangementRemoved != null )
				{
					OnArrangementRemoved( arrangement );
				}
			}
		}
		
		//
		//	Added when an arrangement is converted to a reward
		//
		public System.Action< ArrangementRewardData > OnArrangementRewardAdded;
		public System.Action< ArrangementRewardData > OnArrangementRewardRemoved;
		
		public IList< ArrangementRewardData > arrangementRewardData
		{
			get { return m_arrangementRewardData.AsReadOnly(); }
		}
		
		//
		//	Reward list add/remove methods (NOTE: don't manipulate directly!)
		//
		public bool AddArrangementReward( ArrangementRewardData arrangementReward )
		{
			// Same rules as AddArrangement: null or duplicate returns false without an event.
			if ( arrangementReward != null && m_arrangementRewardData.Contains( arrangementReward ) == false )
			{
				m_arrangementRewardData.Add( arrangementReward );
				if ( OnArrangementRewardAdded != null )
				{
					OnArrangementRewardAdded( arrangementReward );
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Like RemoveArrangement by id: the last match by position is removed, and an unknown id
		/// raises nothing.
		/// </summary>
		public void RemoveArrangementReward( string arrangementRewardId )
		{
			if ( m_arrangementRewardData != null )
			{
				int i;
				for ( i = m_arrangementRewardData.Count - 1; i >= 0; i-- )
				{
					if ( m_arrangementRewardData[ i ].id.CompareTo( arrangementRewardId ) == 0 )
					{
						ArrangementRewardData arrangementReward = m_arrangementRewardData[ i ];
						m_arrangementRewardData.RemoveAt( i );
						if ( OnArrangementRewardRemoved != null )
						{
							OnArrangementRewardRemoved( arrangementReward );
						}
						return;
					}
				}
			}
		}
		public void RemoveArrangementReward( ArrangementRewardData arrangementReward )
		{
			if ( arrangementReward != null && m_arrangementRewardData.Contains( arrangementReward ) )
			{
				m_arrangementRewardData.Remove( arrangementReward );
				if ( OnArrangementRewardRemoved != null )
				{
					OnArrangementRewardRemoved( arrangementReward );
				}
			}
		}
		public void RemoveAllArrangementRewards()
		{
			int i;
			// Removes back to front with one removed event per reward, mirroring
			// RemoveAllArrangements.
			for ( i = m_arrangementRewardData.Count - 1; i >= 0; i-- )
			{
				ArrangementRewardData arrangementReward = m_arrangementRewardData[ i ];
				m_arrangementRewardData.RemoveAt( i );
				if ( OnArrangementRewardRemoved != null )
				{
					OnArrangementRewardRemoved( arrangementReward );
				}
			}
		}
		
		//
		//	DecorShipmentData list accessors/mutators
		//	
		public System.Action< DecorShipmentData > OnDecorShipmentAdded;
		public System.Action< DecorShipmentData > OnDecorShipmentRemoved;
		
		public IList< DecorShipmentData > decorShipmentData
		{
			get { return m_decorShipmentData.AsReadOnly(); }
		}
		
		/// <summary>
		/// Linear count of shipments whose arrived flag is set; with three shipments of which one
		/// has arrived, the result is 1.
		/// </summary>
		public int GetArrivedShipmentCount()
		{
			int arrivedShipmentCount = 0;
			for ( int i = 0; i < m_decorShipmentData.Count; i++ )
			{
				if ( m_decorShipmentData[ i ].arrived )
				{
					arrivedShipmentCount ++;
				}
			}
			return arrivedShipmentCount;
		}
		
		public bool AddDecorShipment( string decorId, int shipTime, float speedUpCostPerMinute, string speedUpCurrency, DateTime creationTime )
		{
			// Null or empty ids, or one already queued, return false before a shipment is built;
			// the other overload checks the built shipment's id again.
			if ( string.IsNullOrEmpty( decorId ) == false && m_decorShipmentLookUp.ContainsKey( decorId ) == false )
			{
				DecorShipmentData decorShipment = new DecorShipmentData( decorId, shipTime, creationTime );
				decorShipment.SetSpeedUpCostPerMinute( speedUpCostPerMinute, speedUpCurrency );
				return AddDecorShipment( decorShipment );
			}
			return false;
		}
		
		public bool AddDecorShipment( DecorShipmentData decorShipment )
		{
			// The dictionary entry is added before the list entry, and the event fires only after
			// both exist.
			if ( decorShipment != null && m_decorShipmentLookUp.ContainsKey( decorShipment.id ) == false )
			{
				m_decorShipmentLookUp.Add( decorShipment.id, decorShipment );
				m_decorShipmentData.Add( decorShipment );
				
				if ( OnDecorShipmentAdded != null )
					OnDecorShipmentAdded( decorShipment );
				
				return true;
			}
			return false;
		}
		
		public DecorShipmentData GetDecorShipmentData( string decorId )
		{
			// Unknown ids give null rather than throwing; a null id throws from
			// Dictionary.ContainsKey.
			return ( m_decorShipmentLookUp.ContainsKey( decorId ) ? m_decorShipmentLookUp[ decorId ] : null );
		}
		
		public void RemoveDecorShipment( string decorId )
		{
			if ( m_decorShipmentData != null && m_decorShipmentLookUp.ContainsKey( decorId ) )
			{
				// Resolves the id to the stored instance, and the instance overload then clears
				// both collections and raises the event once.
				RemoveDecorShipment( m_decorShipmentLookUp[ decorId ] );
			}
		}
		
		public void RemoveDecorShipment( DecorShipmentData decorShipment )
		{
			if ( decorShipment != null && m_decorShipmentData.Contains( decorShipment ) )
			{
				// The dictionary key comes from the instance's own id, so the list and the index
				// drop the same shipment.
				m_decorShipmentLookUp.Remove( decorShipment.id );
				m_decorShipmentData.Remove( decorShipment );
				
				if ( OnDecorShipmentRemoved != null )
					OnDecorShipmentRemoved( decorShipment );
			}
		}
		
		public void RemoveAllDecorShipments()
		{
			// Goes through removal by id so that both collections and the event stay consistent
			// for each entry.
			for ( int i = m_decorShipmentData.Count - 1; i >= 0; i-- )
			{
				RemoveDecorShipment( m_decorShipmentData[ i ].id );
			}
		}
				
		//
		//	Experience
		//
		public UncollectedExperienceChangedDelegate OnUncollectedExperienceAdded;
		private int m_uncollectedExperience = 0;
		public int UncollectedExperience
		{
			get { return m_uncollectedExperience; }
			// Negative assignments clamp to zero (-5 becomes 0); the setter raises no event,
			// unlike IncrementUncollectedExperience.
			set { m_uncollectedExperience = Mathf.Max( 0, value ); }
		}
		public void IncrementUncollectedExperience( int amount, GameObject origin = null )
		{
			// Only strictly positive amounts are accepted: 0 or -3 throws
			// ArgumentOutOfRangeException, and the total and listeners are left untouched.
			if ( amount > 0 )
			{
				m_uncollectedExperience += amount;
				if ( OnUncollectedExperienceAdded != null )
				{
					OnUncollectedExperienceAdded( amount, origin );
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException( "count", "must be greater than zero." );
			}
		}
		
		//
		//	Prestige
		//
		public UncollectedPrestigeChangedDelegate OnUncollectedPrestigeAdded;
		private int m_uncollectedPrestige = 0;
		public int UncollectedPrestige
		{
			get { return m_uncollectedPrestige; }
			set { m_uncollectedPrestige = Mathf.Max( 0, value ); }
		}
		public void IncrementUncollectedPrestige( int amount, GameObject origin = null )
		{
			// Same rule as experience: the amount must be above zero, otherwise it throws and
			// raises no event.
			if ( amount > 0 )
			{
				m_uncollectedPrestige += amount;
				if ( OnUncollectedPrestigeAdded != null )
				{
					OnUncollectedPrestigeAdded( amount, origin );
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException( "count", "must be greater than zero." );
			}
		}
				
		//
		//	Instance methods
		//
		public void Clear()
		{
			// Each call raises the matching removed event for every entry; uncollected experience
			// and prestige are reset to zero.
			RemoveAllArrangements();
			RemoveAllArrangementRewards();
			RemoveAllDecorShipments();
			// Uses the setters, so no experience or prestige added event fires for this reset.
			UncollectedExperience = 0;
			UncollectedPrestige = 0;
		}
		
		/// <summary>
		/// Moves a managed arrangement into the reward list and returns its reward object.
		/// </summary>
		public ArrangementRewardData ConvertArrangementDataToReward( ArrangementData arrangement )
		{
			// The three checks throw different exception types, so callers can tell a null
			// argument, a missing reward and an unmanaged arrangement apart.
			if ( arrangement == null )
			{
				throw new ArgumentNullException( "arrangement" );
			}
			else if ( arrangement.rewardData == null )
			{
				throw new NullReferenceException( "Arrangement does not have any rewardData." );
			}
			else if ( m_arrangementData.Contains( arrangement ) == false )
			{
				throw new Exception( "Arrangement not found in list; FlowerShopData can only convert arrangements it is managing to rewards." );
			}
			
			// Taken before removal; OnArrangementRemoved fires before OnArrangementRewardAdded. If
			// the reward is already listed, the add is skipped but the reward is still returned.
			ArrangementRewardData reward = arrangement.rewardData;
			RemoveArrangement( arrangement );
			AddArrangementReward( reward );
			return reward;
		}
	}
}
