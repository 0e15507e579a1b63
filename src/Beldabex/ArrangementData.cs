/*
 * Holds the editable state of one flower arrangement: a prep timer with speed-up pricing, a chosen
 * base and gift, and a set of placed flowers, each with a type, position, rotation and scale.
 * Flowers live in four collections that describe the same data and must stay in step. Every flower
 * mutator updates all four first and raises the matching events afterwards, so handlers see
 * consistent state. ArrangementDataStack keeps CopyTo snapshots of an arrangement as an undo
 * history, recycling popped snapshots through a pool.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Beldabex

{
	public class ArrangementData: IEquatable<ArrangementData>
	{
		/// <summary>
		/// Every handler receives the arrangement that raised the event as sender.
		/// </summary>
		public delegate void ChangeDelegate( ArrangementData sender );
		public delegate void FlowerTypeDelegate( ArrangementData sender, string flowerTypeId );
		public delegate void FlowerChangeDelegate( ArrangementData sender, FlowerData flowerData );
		public delegate void FlowerTypeChangedDelegate( ArrangementData sender, FlowerData flowerData, string previousFlowerTypeId );
		
		public delegate void FlowerTypeReplacedDelegate( ArrangementData sender, string flowerTypeId, string newFlowerTypeId );
		public delegate void FlowerTypeSwappedDelegate( ArrangementData sender, string flowerTypeId1, string flowerTypeId2 );

		public delegate void FlowersRemovedDelegate( ArrangementData sender, FlowerData[] flowers );

		/// <summary>
		/// GetBaseVariantType maps the integers 0 to 3 onto these members in declaration order.
		/// </summary>
		public enum BaseVariantType
		{
			TallWide,
			TallNarrow,
			ShortWide,
			ShortNarrow
		}
		
		/// <summary>
		/// Value type, so copies returned by getters or passed to handlers don't alias the stored
		/// entry; the setters below read a copy, modify it and write it back into m_flowerData.
		/// </summary>
		public struct FlowerData: IEquatable<FlowerData>
		{
			public string flowerInstanceId;
			public string flowerTypeId;
			public Vector2 position;
			public float rotation;
			public Vector2 scale;
			
			/// <summary>
			/// Ignores flowerInstanceId, so two distinct flowers with the same type and transform
			/// compare equal. Rotation allows a 0.00001 tolerance, while position and scale use
			/// Vector2.Equals. flowerTypeId must be non-null.
			/// </summary>
			public bool Equals( FlowerData other )
			{
				return ( flowerTypeId.Equals( other.flowerTypeId ) &&
				         position.Equals( other.position ) &&
				         Math.Abs( rotation - other.rotation ) <= 0.00001 &&
				         scale.Equals( other.scale ) );
			}
		}

		public event ChangeDelegate OnPrepTimeChanged;
		public event ChangeDelegate OnBaseChanged;
		public event ChangeDelegate OnGiftChanged;
		public event FlowerTypeDelegate OnFlowerTypeAdded;
		public event FlowerTypeDelegate OnFlowerTypeRemoved;
		public event FlowerChangeDelegate OnFlowerAdded;
		public event FlowerChangeDelegate OnFlowerChanged;
		public event FlowerChangeDelegate OnFlowerMoved;
		public event FlowerChangeDelegate OnFlowerRotated;
		public event FlowerChangeDelegate OnFlowerScaled;
		public event FlowerChangeDelegate OnFlowerReordered;
		public event FlowerTypeChangedDelegate OnFlowerTypeChanged;
		public event FlowerTypeReplacedDelegate OnFlowerTypeReplaced;
		public event FlowerTypeSwappedDelegate OnFlowerTypeSwapped;
		/// <summary>
		/// Unlike the members above, this is a plain public delegate field rather than an event, so
		/// assigning to it replaces every existing subscriber.
		/// </summary>
		public FlowersRemovedDelegate OnFlowersRemoved;
		
		private string m_id;
		private string m_typeId;
		private BaseVariantType m_baseVariant;
		private float m_prepTime;
		/// <summary>
		/// -1 until a stand index is assigned; the factory sets it on creation.
		/// </summary>
		private int m_displayStandIndex = -1;
		/// <summary>
		/// default(DateTime) means the timer hasn't started, and prepTimeRemaining then reports the
		/// full prepTime.
		/// </summary>
		private DateTime m_creationTime = default(DateTime);
		private float m_speedUpCostPerMinute;
		private string m_speedUpCostCurrency = string.Empty;

		private string m_defaultBaseId;
		private string m_baseId;
		private string m_giftId;
		
		/// <summary>
		/// Consistency rule: each id in m_flowerInstanceIds has an entry in m_flowerData and
		/// appears in exactly one m_flowerGroups list, keyed by its flowerTypeId. m_flowerTypeIds
		/// holds the same keys as m_flowerGroups. A group and its type entry are removed once the
		/// group empties, so no group is ever left empty.
		/// </summary>
		private List< string > m_flowerInstanceIds = new List< string >();
		private List< string > m_flowerTypeIds = new List< string >();
		private Dictionary< string, FlowerData > m_flowerData = new Dictionary< string, FlowerData >();
		private Dictionary< string, List< string > > m_flowerGroups = new Dictionary< string, List< string > >();

		/// <summary>
		/// Not copied by CopyTo.
		/// </summary>
		public int GemsSpent { get; set; }
		
		/// <summary>
		/// Values below 0 or above 3 fall back to TallWide; for example, 2 gives ShortWide and 7
		/// gives TallWide.
		/// </summary>
		public static BaseVariantType GetBaseVariantType( int variant )
		{
			if ( variant < 0 || variant > 3 )
			{
				return BaseVariantType.TallWide;
			}
			else
			{
				return (BaseVariantType) variant;
			}
		}
		
		/// <summary>
		/// Identity is the id alone, and flowers and all other fields are ignored. other and
		/// other.id must be non-null.
		/// </summary>
		public virtual bool Equals( ArrangementData other )
		{
			return ( other.id.CompareTo( id ) == 0 );
		}

		/// <summary>
		/// Writes fields directly rather than through setters, so no change events fire on other,
		/// and other keeps its own subscribers. Flower lists and dictionaries are refilled in
		/// place, and each group list is newly allocated, so the two objects share no flower
		/// collections afterwards. Reward data is shared by reference unless deepCopyRewards is set
		/// and a reward exists.
		/// </summary>
		public void CopyTo( ArrangementData other, bool deepCopyRewards = false )
		{
			other.m_id = m_id;
			other.m_typeId = m_typeId;
			other.m_baseVariant = m_baseVariant;
			other.m_prepTime = m_prepTime;
			other.m_displayStandIndex = m_displayStandIndex;
			other.m_creationTime = m_creationTime;
			other.m_speedUpCostPerMinute = m_speedUpCostPerMinute;
			other.m_speedUpCostCurrency = m_speedUpCostCurrency;
			other.m_defaultBaseId = m_defaultBaseId;
			other.m_baseId = m_baseId;
			other.m_giftId = m_giftId;
			
			other.m_flowerInstanceIds.Clear();
			other.m_flowerInstanceIds.AddRange( m_flowerInstanceIds );
			
			other.m_flowerTypeIds.Clear();
			other.m_flowerTypeIds.AddRange( m_flowerTypeIds );
			
			other.m_flowerData.Clear();
			foreach ( string flowerInstanceId in m_flowerData.Keys )
			{
				other.m_flowerData.Add( flowerInstanceId, m_flowerData[ flowerInstanceId ] );
			}
			
			other.m_flowerGroups.Clear();
			foreach ( string flowerTypeId in m_flowerGroups.Keys )
			{
				other.m_flowerGroups.Add( flowerTypeId, new List< string >( m_flowerGroups[ flowerTypeId ] ) );
			}

			if ( deepCopyRewards && m_rewardData != null )
			{
				other.m_rewardData = new ArrangementRewardData( m_rewardData );
			}
			else
			{
				other.m_rewardData = m_rewardData;
			}
		}
		
		public string id
		{
			get { return m_id; }
			set { m_id = value; }
		}
		
		public string typeId
		{
			get { return m_typeId; }
			set { m_typeId = value; }
		}
		
		public BaseVariantType baseVariant
		{
			get { return m_baseVariant; }
			set { m_baseVariant = value; }
		}
		
		/// <summary>
		/// With BeldabexDebug.FastMode on, a positive stored time is divided by 60 (30 reads as
		/// 0.5). The stored value is untouched, so turning the mode off restores the full time.
		/// </summary>
		public float prepTime
		{
			get { return ((BeldabexDebug.FastMode && m_prepTime > 0.0f) ? (m_prepTime / 60.0f) : m_prepTime); }
			set
			{
				// Negative input clamps to 0. The event fires on every set, even when the value is
				// unchanged.
				m_prepTime = Mathf.Max( 0.0f, value );
				if ( OnPrepTimeChanged != null )
				{
					OnPrepTimeChanged( this );
				}
			}
		}
		
		public float speedUpCostPerMinute { get { return m_speedUpCostPerMinute; } }
		public string speedUpCostCurrency { get { return m_speedUpCostCurrency; } }

		/// <summary>
		/// Raises no event; GetSpeedUpCost multiplies this rate by prepTimeRemaining.
		/// </summary>
		public void SetSpeedUpCostPerMinute( float cost, string currency )
		{
			m_speedUpCostPerMinute = cost;
			m_speedUpCostCurrency = currency;
		}

		/// <summary>
		/// Zeroes the stored time directly, without going through the setter, and still notifies
		/// OnPrepTimeChanged listeners.
		/// </summary>
		public void prepNow()
		{
			m_prepTime = 0;
			if ( OnPrepTimeChanged != null )
			{
				OnPrepTimeChanged( this );
			}
		}
		
		//Helps faster UI sorting
		public int displayStandIndex
		{
			get { return m_displayStandIndex; }
			set { m_displayStandIndex = value; }
		}
		
		public DateTime creationTime
		{
			get
			{
				return m_creationTime;
			}

			set
			{
				m_creationTime = value;
			}
		}
		
		/// <summary>
		/// Before a creation time is set, this returns the whole prepTime. Afterwards it delegates
		/// to DateTimeHelper.GetMinutesRemaining, using the prepTime getter, which FastMode may
		/// have shortened.
		/// </summary>
		public float prepTimeRemaining
		{
			get
			{
				if ( creationTime != default( DateTime ) )
				{
					return Alvotia.DateTimeHelper.GetMinutesRemaining( m_creationTime, prepTime );
				}
				
				return prepTime;
			}
		}
		
		public string GetPrepTimeRemainingString()
		{
			return Alvotia.DateTimeHelper.GetTimeDisplayString( prepTimeRemaining );
		}
		
		/// <summary>
		/// Rounds remaining time times rate up, with a floor of 1. For example, 2.5 remaining at a
		/// rate of 3 gives ceil(7.5) = 8, and 0 remaining still costs 1.
		/// </summary>
		public int GetSpeedUpCost()
		{
			return Mathf.Max( 1, Mathf.CeilToInt( prepTimeRemaining * speedUpCostPerMinute ) );
		}
		
		public string defaultBaseId
		{
			get { return m_defaultBaseId; }
			set { m_defaultBaseId = value; }
		}
		
		/// <summary>
		/// A null or empty chosen base falls back to defaultBaseId, so setting null reverts to the
		/// default. OnBaseChanged fires on every set.
		/// </summary>
		public string baseId
		{
			get { return ( string.IsNullOrEmpty( m_baseId ) ? m_defaultBaseId : m_baseId ); }
			set
			{
				m_baseId = value;
				if ( OnBaseChanged != null )
				{
					OnBaseChanged( this );
				}
			}
		}
		
		/// <summary>
		/// The raw chosen base without the default fallback; null or empty while the default is in
		/// use.
		/// </summary>
		public string nonDefaultBaseId { get { return m_baseId; } }
		
		public string giftId
		{
			get { return m_giftId; }
			set
			{
				m_giftId = value;
				if ( OnGiftChanged != null )
				{
					OnGiftChanged( this );
				}
			}
		}
		
		/// <summary>
		/// Read-only wrappers over the live lists: callers can't modify them, but they do see later
		/// changes.
		/// </summary>
		public IList< string > FlowerInstanceIds { get { return m_flowerInstanceIds.AsReadOnly(); } }
		public IList< string > FlowerTypeIds { get { return m_flowerTypeIds.AsReadOnly(); } }
		
		/// <summary>
		/// Returns null rather than an empty list for a type with no flowers, because empty groups
		/// are removed.
		/// </summary>
		public IList< string > GetFlowerInstanceIds( string flowerTypeId )
		{
			if ( m_flowerGroups.ContainsKey( flowerTypeId ) )
			{
				return m_flowerGroups[ flowerTypeId ].AsReadOnly();
			}

			return null;
		}
		
		/// <summary>
		/// Generates a fresh GUID instance id with zero rotation and unit scale, and returns it for
		/// later lookups.
		/// </summary>
		public string AddFlower( string flowerTypeId, Vector2 position )
		{
			string flowerInstanceId = Guid.NewGuid().ToString();
			AddFlower( flowerInstanceId, flowerTypeId, position, 0.0f, Vector2.one );
			return flowerInstanceId;
		}
		
		public string AddFlower( string flowerTypeId, Vector2 position, float rotation, Vector2 scale )
		{
			string flowerInstanceId = Guid.NewGuid().ToString();
			AddFlower( flowerInstanceId, flowerTypeId, position, rotation, scale );
			return flowerInstanceId;
		}
		
		/// <summary>
		/// Throws ArgumentException for a duplicate instance id before touching any collection. The
		/// first flower of a type creates its group and appends the type to m_flowerTypeIds.
		/// OnFlowerAdded is raised before OnFlowerTypeAdded, so type handlers see the flower
		/// already placed.
		/// </summary>
		public void AddFlower( string flowerInstanceId, string flowerTypeId, Vector2 position, float rotation, Vector2 scale )
		{
			if ( m_flowerInstanceIds.Contains( flowerInstanceId ) )
			{
				throw new ArgumentException( string.Format( "flowerInstanceId {0} already exists.", flowerInstanceId ) );
			}
			
			FlowerData flowerData;
			flowerData = new FlowerData();
			
			flowerData.flowerInstanceId = flowerInstanceId;
			flowerData.flowerTypeId = flowerTypeId;
			flowerData.position = position;
			flowerData.rotation = rotation;
			flowerData.scale = scale;

			string addedTypeId = null;
			m_flowerInstanceIds.Add( flowerData.flowerInstanceId );
			m_flowerData.Add( flowerData.flowerInstanceId, flowerData );
			if ( !m_flowerGroups.ContainsKey( flowerTypeId ) )
			{
				m_flowerGroups.Add( flowerTypeId, new List< string >() );
				m_flowerTypeIds.Add( flowerTypeId );
				addedTypeId = flowerTypeId;
			}
			m_flowerGroups[ flowerTypeId ].Add( flowerData.flowerInstanceId );
			
			if ( OnFlowerAdded != null )
			{
				OnFlowerAdded( this, flowerData );
			}
			if ( addedTypeId != null && OnFlowerTypeAdded != null )
			{
				OnFlowerTypeAdded( this, addedTypeId );
			}
		}

		/// <summary>
		/// Retypes every flower of flowerTypeId to newFlowerTypeId and merges it into the new
		/// type's group, creating that group if needed. Does nothing when the ids are equal or the
		/// old type has no flowers. Example: with A=[f1,f2] and B=[f3], replacing A by B leaves
		/// B=[f3,f1,f2] with A gone. A newly created type is appended at the end of
		/// m_flowerTypeIds.
		/// </summary>
		public void ReplaceFlowers( string flowerTypeId, string newFlowerTypeId )
		{
			if ( flowerTypeId.Equals( newFlowerTypeId ) )
			{
				return;
			}

			string addedTypeId = null;
			if ( m_flowerTypeIds.Contains( flowerTypeId ) )
			{
				if ( !m_flowerTypeIds.Contains( newFlowerTypeId ) )
				{
					m_flowerTypeIds.Add( newFlowerTypeId );
					m_flowerGroups.Add( newFlowerTypeId, new List< string >() );
					addedTypeId = newFlowerTypeId;
				}

				List< string > flowersChanging = new List< string >();
				// Always takes index 0 and removes it, so flowers move in their original order and
				// the loop ends when the old group is empty.
				while ( m_flowerGroups[ flowerTypeId ].Count > 0 )
				{
					string flowerInstanceId = m_flowerGroups[ flowerTypeId ][ 0 ];
					SetFlowerTypeId( flowerInstanceId, newFlowerTypeId );
					m_flowerGroups[ newFlowerTypeId ].Add( flowerInstanceId );
					m_flowerGroups[ flowerTypeId ].RemoveAt( 0 );
					flowersChanging.Add( flowerInstanceId );
				}

				m_flowerGroups.Remove( flowerTypeId );
				m_flowerTypeIds.Remove( flowerTypeId );
				
				// Events follow the group changes: Replaced, Removed and Added first, then one
				// Changed and TypeChanged per moved flower, with the old type as the previous id.
				if ( OnFlowerTypeReplaced != null )
				{
					OnFlowerTypeReplaced( this, flowerTypeId, newFlowerTypeId );
				}
				if ( OnFlowerTypeRemoved != null )
				{
					OnFlowerTypeRemoved( this, flowerTypeId );
				}
				
				if ( addedTypeId != null && OnFlowerTypeAdded != null )
				{
					OnFlowerTypeAdded( this, addedTypeId );
				}
				
				for ( int i = 0; i < flowersChanging.Count; ++i )
				{
					if ( OnFlowerChanged != null )
					{
						OnFlowerChanged( this, m_flowerData[ flowersChanging[ i ] ] );
					}
					if ( OnFlowerTypeChanged != null )
					{
						OnFlowerTypeChanged( this, m_flowerData[ flowersChanging[ i ] ], flowerTypeId );
					}
				}
			}
		}
		
		/// <summary>
		/// Exchanges two types: every flower of type 1 becomes type 2 and vice versa. Both types
		/// must already have flowers, otherwise nothing happens. The two entries trade places in
		/// m_flowerTypeIds, so [A,B,C] swapped on A and C becomes [C,B,A].
		/// </summary>
		public void SwapFlowers( string flowerTypeId1, string flowerTypeId2 )
		{
			if ( flowerTypeId1.Equals( flowerTypeId2 ) )
			{
				return;
			}

			if ( m_flowerTypeIds.Contains( flowerTypeId1 ) && m_flowerTypeIds.Contains( flowerTypeId2 ) )
			{
				List< string > flowersChanging =  new List< string >();
				for ( int i = 0; i < m_flowerGroups[ flowerTypeId1 ].Count; ++i )
				{
					string flowerInstanceId = m_flowerGroups[ flowerTypeId1 ][ i ];
					SetFlowerTypeId( flowerInstanceId, flowerTypeId2 );
					flowersChanging.Add( flowerInstanceId );
				}
				
				for ( int i = 0; i < m_flowerGroups[ flowerTypeId2 ].Count; ++i )
				{
					string flowerInstanceId = m_flowerGroups[ flowerTypeId2 ][ i ];
					SetFlowerTypeId( flowerInstanceId, flowerTypeId1 );
					flowersChanging.Add( flowerInstanceId );
				}
				
				// The retyped flowers still sit in their old group lists at this point. Swapping
				// the list references re-keys them without moving any ids.
				List< string > temp = m_flowerGroups[ flowerTypeId1 ];
				m_flowerGroups[ flowerTypeId1 ] = m_flowerGroups[ flowerTypeId2 ];
				m_flowerGroups[ flowerTypeId2 ] = temp;
				
				// Both searches succeed, because Contains was checked above.
				int index1 = -1;
				for ( int i = 0; i < m_flowerTypeIds.Count; ++i )
				{
					if ( flowerTypeId1.CompareTo( m_flowerTypeIds[ i ] ) == 0 )
					{
						index1 = i;
						break;
					}
				}
				
				int index2 = -1;
				for ( int i = 0; i < m_flowerTypeIds.Count; ++i )
				{
					if ( flowerTypeId2.CompareTo( m_flowerTypeIds[ i ] ) == 0 )
					{
						index2 = i;
						break;
					}
				}
				
				m_flowerTypeIds[ index1 ] = flowerTypeId2;
				m_flowerTypeIds[ index2 ] = flowerTypeId1;
				
				if ( OnFlowerTypeSwapped != null )
				{
					OnFlowerTypeSwapped( this, flowerTypeId1, flowerTypeId2 );
				}

				// After the swap, a flower whose type now equals flowerTypeId1 was previously
				// flowerTypeId2, and the reverse; that earlier type is reported as the previous
				// id.
				for ( int i = 0; i < flowersChanging.Count; ++i )
				{
					if ( OnFlowerChanged != null )
					{
						OnFlowerChanged( this, m_flowerData[ flowersChanging[ i ] ] );
					}
					if ( OnFlowerTypeChanged != null )
					{
						if ( m_flowerData[ flowersChanging[ i ] ].flowerTypeId.Equals( flowerTypeId1 ) )
						{
							OnFlowerTypeChanged( this, m_flowerData[ flowersChanging[ i ] ], flowerTypeId2 );
						}
						else
						{
							OnFlowerTypeChanged( this, m_flowerData[ flowersChanging[ i ] ], flowerTypeId1 );
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Only updates the stored FlowerData, so callers must move the id between groups
		/// themselves. The struct copy has to be written back for the change to stick.
		/// </summary>
		private void SetFlowerTypeId( string flowerInstanceId, string flowerTypeId )
		{
			FlowerData flowerData = m_flowerData[ flowerInstanceId ];
			flowerData.flowerTypeId = flowerTypeId;
			m_flowerData[ flowerInstanceId ] = flowerData;
		}
		
		/// <summary>
		/// Removes one flower from all four collections without raising events, so that batch
		/// callers can report once. removedTypeId is set only when this was the last flower of its
		/// type, which also drops the type. An unknown id returns false with default data.
		/// </summary>
		private bool RemoveFlower( string flowerInstanceId, out FlowerData removedFlowerData, out string removedTypeId )
		{
			removedTypeId = null;
			if ( m_flowerData.ContainsKey( flowerInstanceId ) )
			{
				removedFlowerData = m_flowerData[ flowerInstanceId ];
				
				m_flowerGroups[ removedFlowerData.flowerTypeId ].Remove( flowerInstanceId );
				if ( m_flowerGroups[ removedFlowerData.flowerTypeId ].Count == 0 )
				{
					m_flowerGroups.Remove( removedFlowerData.flowerTypeId );
					m_flowerTypeIds.Remove( removedFlowerData.flowerTypeId );
					removedTypeId = removedFlowerData.flowerTypeId;
				}
				
				m_flowerData.Remove( flowerInstanceId );
				m_flowerInstanceIds.Remove( flowerInstanceId );
				
				return true;
			}
			
			removedFlowerData = new FlowerData();
			return false;
		}
		
		/// <summary>
		/// Raises OnFlowersRemoved with a one-element array, then OnFlowerTypeRemoved if the type
		/// became empty. Unknown ids are ignored without events.
		/// </summary>
		public void RemoveFlower( string flowerInstanceId )
		{
			string removedTypeId;
			FlowerData removedFlowerData;
			if ( RemoveFlower( flowerInstanceId, out removedFlowerData, out removedTypeId ) )
			{
				if ( OnFlowersRemoved != null )
				{
					OnFlowersRemoved( this, new FlowerData[ 1 ] { removedFlowerData } );
				}
				
				if ( !string.IsNullOrEmpty( removedTypeId ) && OnFlowerTypeRemoved != null )
				{
					OnFlowerTypeRemoved( this, removedTypeId );
				}
			}
		}
		
		/// <summary>
		/// Scratch lists reused across RemoveAllFlowers calls. Handlers receive a ToArray copy, so
		/// clearing these on the next call doesn't affect arrays already handed out.
		/// </summary>
		private List< FlowerData > removedFlowers = new List< FlowerData >();
		private List< string > removedFlowerTypeIds = new List< string >();
		public void RemoveAllFlowers( string flowerTypeId )
		{
			if ( m_flowerGroups.ContainsKey( flowerTypeId ) )
			{
				removedFlowers.Clear();
				removedFlowerTypeIds.Clear();
	
				// Walks backwards because each RemoveFlower shrinks this same group list. At i = 0
				// the group is read before the last removal drops it from the dictionary, and the
				// loop then ends. At most one type id is recorded.
				for ( int i = m_flowerGroups[ flowerTypeId ].Count - 1; i >= 0; --i )
				{
					string removedTypeId;
					FlowerData removedFlowerData;
					if ( RemoveFlower( m_flowerGroups[ flowerTypeId ][ i ], out removedFlowerData, out removedTypeId ) )
					{
						removedFlowers.Add( removedFlowerData );
						
						if ( !string.IsNullOrEmpty( removedTypeId ) )
						{
							removedFlowerTypeIds.Add( removedTypeId );
						}
					}
				}
				
				if ( removedFlowers.Count > 0 && OnFlowersRemoved != null )
				{
					OnFlowersRemoved( this, removedFlowers.ToArray() );
				}
				
				if ( OnFlowerTypeRemoved != null )
				{
					for ( int i = 0; i < removedFlowerTypeIds.Count; ++i )
					{
						OnFlowerTypeRemoved( this, removedFlowerTypeIds[ i ] );
					}
				}
			}
		}
		
		/// <summary>
		/// On an empty arrangement, this raises no events.
		/// </summary>
		public void RemoveAllFlowers()
		{
			removedFlowers.Clear();
			removedFlowerTypeIds.Clear();

			// Walks backwards because each removal shrinks m_flowerInstanceIds, so removedFlowers
			// ends up in reverse order. Types are reported one by one after the single batched
			// OnFlowersRemoved, in the order they emptied.
			for ( int i = m_flowerInstanceIds.Count - 1; i >= 0; --i )
			{
				string removedTypeId;
				FlowerData removedFlowerData;
				if ( RemoveFlower( m_flowerInstanceIds[ i ], out removedFlowerData, out removedTypeId ) )
				{
					removedFlowers.Add( removedFlowerData );
					
					if ( !string.IsNullOrEmpty( removedTypeId ) )
					{
						removedFlowerTypeIds.Add( removedTypeId );
					}
				}
			}

			if ( removedFlowers.Count > 0 && OnFlowersRemoved != null )
			{
				OnFlowersRemoved( this, removedFlowers.ToArray() );
			}

			if ( OnFlowerTypeRemoved != null )
			{
				for ( int i = 0; i < removedFlowerTypeIds.Count; ++i )
				{
					OnFlowerTypeRemoved( this, removedFlowerTypeIds[ i ] );
				}
			}
		}
		
		/// <summary>
		/// The getters and setters below throw KeyNotFoundException for unknown ids; use
		/// TryGetFlowerData when the id may be absent.
		/// </summary>
		public FlowerData GetFlowerData( string flowerInstanceId )
		{
			return m_flowerData[ flowerInstanceId ];
		}
		
		/// <summary>
		/// Copies the fields into the caller's struct. On a miss it returns false and leaves
		/// flowerData as it was, since the parameter is ref rather than out.
		/// </summary>
		public bool TryGetFlowerData( string flowerInstanceId, ref FlowerData flowerData )
		{
			if ( m_flowerData.ContainsKey( flowerInstanceId ) )
			{
				flowerData.flowerInstanceId = m_flowerData[ flowerInstanceId ].flowerInstanceId;
				flowerData.flowerTypeId = m_flowerData[ flowerInstanceId ].flowerTypeId;
				flowerData.position = m_flowerData[ flowerInstanceId ].position;
				flowerData.rotation = m_flowerData[ flowerInstanceId ].rotation;
				flowerData.scale = m_flowerData[ flowerInstanceId ].scale;
				return true;
			}
		
			return false;
		}
		
		public string GetFlowerTypeId( string flowerInstanceId )
		{
			return m_flowerData[ flowerInstanceId ].flowerTypeId;
		}
		
		public Vector2 GetFlowerPosition( string flowerInstanceId )
		{
			return m_flowerData[ flowerInstanceId ].position;
		}
		
		/// <summary>
		/// There is no change check, so events fire even when the value is unchanged. The specific
		/// OnFlowerMoved is raised before the general OnFlowerChanged, and the rotation and scale
		/// setters follow the same pattern.
		/// </summary>
		public void SetFlowerPosition( string flowerInstanceId, Vector2 position )
		{
			FlowerData flowerData = m_flowerData[ flowerInstanceId ];
			flowerData.position = position;
			m_flowerData[ flowerInstanceId ] = flowerData;
			
			if ( OnFlowerMoved != null )
			{
				OnFlowerMoved( this, flowerData );
			}
			
			if ( OnFlowerChanged != null )
			{
				OnFlowerChanged( this, flowerData );
			}
		}
		
		public float GetFlowerRotation( string flowerInstanceId )
		{
			return m_flowerData[ flowerInstanceId ].rotation;
		}
		
		public void SetFlowerRotation( string flowerInstanceId, float rotation )
		{
			FlowerData flowerData = m_flowerData[ flowerInstanceId ];
			flowerData.rotation = rotation;
			m_flowerData[ flowerInstanceId ] = flowerData;
			
			if ( OnFlowerRotated != null )
			{
				OnFlowerRotated( this, flowerData );
			}
			
			if ( OnFlowerChanged != null )
			{
				OnFlowerChanged( this, flowerData );
			}
		}
		
		public Vector2 GetFlowerScale( string flowerInstanceId )
		{
			return m_flowerData[ flowerInstanceId ].scale;
		}
		
		public void SetFlowerScale( string flowerInstanceId, Vector2 scale )
		{
			FlowerData flowerData = m_flowerData[ flowerInstanceId ];
			flowerData.scale = scale;
			m_flowerData[ flowerInstanceId ] = flowerData;

			if ( OnFlowerScaled != null )
			{
				OnFlowerScaled( this, flowerData );
			}
			
			if ( OnFlowerChanged != null )
			{
				OnFlowerChanged( this, flowerData );
			}
		}

		/// <summary>
		/// Linear search of m_flowerInstanceIds; returns -1 when the id is absent.
		/// </summary>
		public int GetFlowerOrder( string flowerInstanceId )
		{
			for ( int i = 0; i < m_flowerInstanceIds.Count; ++i )
			{
				if ( flowerInstanceId.CompareTo( m_flowerInstanceIds[ i ] ) == 0 )
				{
					return i;
				}
			}
			
			return -1;
		}
		
		/// <summary>
		/// Moves one flower to a new index, shifting the flowers in between one slot toward its old
		/// position. Example: in [a,b,c,d], moving a to 2 shifts b and c left, giving [b,c,a,d].
		/// Unknown ids and moves to the same index return without events.
		/// </summary>
		public void SetFlowerOrder( string flowerInstanceId, int order )
		{
			int currentOrder = GetFlowerOrder( flowerInstanceId );
			if ( currentOrder < 0 )
			{
				return;
			}
			
			int totalFlowerCount = m_flowerInstanceIds.Count;
			
			// Out-of-range targets clamp; with 5 flowers, an order of 99 moves the flower to index
			// 4 and -3 moves it to 0.
			int newIndex = Mathf.Clamp( order, 0, totalFlowerCount - 1 );
			
			if ( currentOrder == newIndex )
			{
				return;
			}
			
			if ( currentOrder < newIndex )
			{
				for ( int i = currentOrder; i < newIndex; ++i )
				{
					m_flowerInstanceIds[ i ] = m_flowerInstanceIds[ i + 1 ];
				}
			}
			else
			{
				for ( int i = currentOrder; i > newIndex; --i )
				{
					m_flowerInstanceIds[ i ] = m_flowerInstanceIds[ i - 1 ];
				}
			}
			
			m_flowerInstanceIds[ newIndex ] = flowerInstanceId;
			
			if ( OnFlowerReordered != null )
			{
				OnFlowerReordered( this, m_flowerData[ flowerInstanceId ] );
			}
			
			if ( OnFlowerChanged != null )
			{
				OnFlowerChanged( this, m_flowerData[ flowerInstanceId ] );
			}
		}
		
		/// <summary>
		/// Reads baseId with its default fallback, so an arrangement with a defaultBaseId never
		/// counts as empty, even with no flowers or gift.
		/// </summary>
		public bool IsEmpty()
		{
			if ( !string.IsNullOrEmpty( baseId ) )
			{
				return false;
			}
			
			if ( !string.IsNullOrEmpty( giftId ) )
			{
				return false;
			}
			
			if ( HasFlowers() )
			{
				return false;
			}
			
			return true;
		}
		
		public bool HasFlowers()
		{
			return ( m_flowerInstanceIds.Count > 0 );
		}

		/// <summary>
		/// An unset base or the default base never counts as missing; any other base is missing
		/// when the inventory reports a count of 0.
		/// </summary>
		public bool IsMissingBase( Alvotia.Inventory.FixedSizeInventory< DecorItemData > inventory )
		{
			if ( string.IsNullOrEmpty( baseId ) )
			{
				return false;
			}
			
			if ( baseId.Equals( defaultBaseId ) )
			{
				return false;
			}
			
			int count = 0;
			inventory.TryGetCount( baseId, out count );
			return ( count == 0 );
		}
		
		public bool IsMissingGift( Alvotia.Inventory.FixedSizeInventory< DecorItemData > inventory )
		{
			if ( string.IsNullOrEmpty( giftId ) )
			{
				return false;
			}
			
			int count = 0;
			inventory.TryGetCount( giftId, out count );
			return ( count == 0 );
		}
		
		/// <summary>
		/// Returns true as soon as any type uses more flowers than the inventory holds; for
		/// example, 3 placed against 2 in stock returns true. An arrangement with no flowers
		/// returns false.
		/// </summary>
		public bool IsMissingFlowers( Alvotia.Inventory.FixedSizeInventory< GreenhouseItemData > inventory )
		{
			foreach ( string typeId in m_flowerGroups.Keys )
			{
				int count = 0;
				inventory.TryGetCount( typeId, out count );
				if ( m_flowerGroups[ typeId ].Count > count )
				{
					return true;
				}
			}
			
			return false;
		}

		public int GetFlowerCount( string flowerTypeId )
		{
			if ( m_flowerGroups.ContainsKey( flowerTypeId ) )
			{
				return m_flowerGroups[ flowerTypeId ].Count;
			}

			return 0;
		}

		public int GetFlowerCount()
		{
			return m_flowerInstanceIds.Count;
		}

		/// <summary>
		/// Assigning stamps the current id and displayStandIndex into the reward, but later changes
		/// to those properties aren't pushed to it. CopyTo bypasses this setter.
		/// </summary>
		private ArrangementRewardData m_rewardData;
		public ArrangementRewardData rewardData
		{
			get { return m_rewardData; }
			set
			{
				m_rewardData = value;
				if ( m_rewardData != null )
				{
					m_rewardData.id = id;
					m_rewardData.displayStandIndex = displayStandIndex;
				}
			}
		}
	}
	
	/// <summary>
	/// Undo history of ArrangementData snapshots. A negative capacity (the default) means
	/// unbounded, and 0 disables pushing and popping entirely. When full, the oldest snapshot is
	/// evicted and reused for the new one.
	/// </summary>
	public class ArrangementDataStack
	{
		private List< ArrangementData > m_changeStack;
		/// <summary>
		/// Snapshots returned by PopState are parked here and overwritten by a later PushState, so
		/// callers must copy a popped snapshot out before pushing again.
		/// </summary>
		private Stack< ArrangementData > m_dataPool;

		public readonly int Capacity;
		
		public ArrangementDataStack() : this( -1 ) { }
		
		public ArrangementDataStack( int capacity )
		{
			Capacity = capacity;

			if ( capacity < 0 )
			{
				m_changeStack = new List< ArrangementData >();
				m_dataPool = new Stack< ArrangementData >();
			}
			else
			{
				m_changeStack = new List< ArrangementData >( capacity );
				m_dataPool = new Stack< ArrangementData >( capacity );
			}
		}
		
		public int Count
		{
			get { return m_changeStack.Count; }
		}

		/// <summary>
		/// Drops the snapshots without returning them to the pool.
		/// </summary>
		public void Clear()
		{
			if ( Capacity == 0 )
			{
				return;
			}

			if ( Count > 0 )
			{
				m_changeStack.Clear();
			}
		}
		
		/// <summary>
		/// Copies arrangementData via CopyTo, so later edits to the source don't change the
		/// snapshot. Reward data stays shared because rewards aren't deep-copied.
		/// </summary>
		public void PushState( ArrangementData arrangementData )
		{
			if ( Capacity == 0 )
			{
				return;
			}

			ArrangementData arrangement = null;

			// Picks a container in this order: a pooled object, then a new one while under
			// capacity, otherwise the oldest entry evicted from the front.
			if ( m_dataPool.Count > 0 )
			{
				arrangement = m_dataPool.Pop();
			}
			else if ( Capacity < 0 || m_changeStack.Count < Capacity )
			{
				arrangement = new ArrangementData();
			}
			else
			{
				arrangement = m_changeStack[ 0 ];
				m_changeStack.RemoveAt( 0 );
			}

			arrangementData.CopyTo( arrangement );

			m_changeStack.Add( arrangement );
		}
		
		/// <summary>
		/// Returns the most recent snapshot, or null when the stack is empty or disabled. The
		/// returned object is moved to the pool.
		/// </summary>
		public ArrangementData PopState( ref ArrangementData arrangementData )
		{
			if ( Capacity == 0 )
			{
				return null;
			}

			if ( Count > 0 )
			{
				ArrangementData data = m_changeStack[ Count - 1 ];
				m_changeStack.RemoveAt( Count - 1 );
				m_dataPool.Push( data );
				return data;
			}
			
			return null;
		}
	}
}
