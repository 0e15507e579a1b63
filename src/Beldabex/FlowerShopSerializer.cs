/*
 * Converts a FlowerShopData to and from a SimpleJSON tree. SaveFlowerShop writes each non-empty
 * list as an array under its key, building items with the Create...JSON methods, and writes the
 * two totals as strings. LoadFlowerShop reads those keys back and rebuilds items with the
 * Create...Data methods. It passes them through FlowerShopData's add methods, so duplicate and
 * null checks and all change events apply. Numbers travel as strings and come back through
 * SimpleJSON's AsInt and AsFloat accessors.
 */
using UnityEngine;
using SimpleJSON;
using Alvotia;
using Alvotia.Parsing;
using Alvotia.RestfulService;

namespace Beldabex
{
	//	This serializer handles serializing/deserializing FlowerShopData objects.
	//	Note that this is not meant to be used as a plug-in serializer; these methods should be
	//	called directly, not via a data mode controller's serializer instance!

	public class FlowerShopSerializer
	{
		//	JSON constants
		public const string k_Arrangements 					= "arrangements";
		public const string k_ArrangementRewards 			= "arrangement_rewards";
		public const string k_UncollectedXP 				= "uncollected_xp";
		public const string k_UncollectedPrestige			= "uncollected_prestige";
		public const string k_DecorShipments 				= "decor_shipments";
		/// <summary>
		/// Shared key: arrangement, reward and decor shipment nodes all store their id under it.
		/// </summary>
		public const string k_ID 							= "id";
		public const string k_ArrangementTypeID				= "type_id";
		public const string k_BaseVariant 					= "base_variant";
		public const string k_PrepTime 						= "prep_time";
		public const string k_RewardMultiplier 				= "multiplier";
		public const string k_DisplayStandIndex 			= "stand_index";
		public const string k_CreationTime					= "creation_time";
		public const string k_BaseID						= "base_id";
		public const string k_GiftID						= "gift_id";
		public const string k_Flowers 						= "flowers";
		public const string k_FlowerTypeID 					= "flower_id";
		public const string k_PositionX 					= "pos_x";
		public const string k_PositionY 					= "pos_y";
		public const string k_Rotation 						= "rot";
		public const string k_ScaleX 						= "scale_x";
		public const string k_ScaleY 						= "scale_y";
		
		/// <summary>
		/// Written on both arrangement nodes (from their rewardData) and reward nodes.
		/// </summary>
		public const string k_Coins 						= "coins";
		public const string k_Prestige						= "prestige";
		
		public const string k_ArrangementTypes				= "arrangement_types";
		
		public const string k_ShipTime						= "ship_time";
		
		public const string k_Decor							= "decor";
		public const string k_Owned							= "owned";
		public const string k_PurchaseTime					= "purchase_time";
		public const string k_SpeedUpCostPerMinute			= "speed_up_cost_per_minute";
		public const string k_SpeedUpCurrency				= "speed_up_currency";
		
		//
		//	FlowerShopData methods
		//
		public virtual bool SaveFlowerShop( ref JSONNode root, FlowerShopData flowerShopData )
		{
			// Stays false only for a null flowerShopData, in which case root is left untouched.
			bool success = false;
			if ( flowerShopData != null )
			{
				// Arrangement list
				System.Collections.Generic.IList< ArrangementData > arrangementDataArray = flowerShopData.arrangementData;
				int count = arrangementDataArray.Count;
				// An empty list writes no key at all, and on load an absent key leaves that list
				// as it is instead of clearing it.
				if ( count > 0 )
				{
					JSONArray jsonArrangementArray 		= new JSONArray();
					
					for ( int i = 0; i < count; i++ )
					{
						// Items are written in list order, and the loader adds them back in array
						// order.
						JSONNode arrangementNode 		= CreateArrangementJSON( arrangementDataArray[ i ] );
						jsonArrangementArray.Add( arrangementNode );
					}
					
					root[ k_Arrangements ] 				= jsonArrangementArray;
				}
				
				// Reward list
				System.Collections.Generic.IList< ArrangementRewardData > arrangementRewardDataArray = flowerShopData.arrangementRewardData;
				count = arrangementRewardDataArray.Count;
				if ( count > 0 )
				{
					JSONArray jsonArrangementRewardArray 		= new JSONArray();
					
					for ( int i = 0; i < count; i++ )
					{
						JSONNode arrangementRewardNode 			= CreateArrangementRewardJSON( arrangementRewardDataArray[ i ] );
						jsonArrangementRewardArray.Add( arrangementRewardNode );
					}
					
					root[ k_ArrangementRewards ] 				= jsonArrangementRewardArray;
				}
				
				// Decor shipments
				System.Collections.Generic.IList< DecorShipmentData > decorShipmentDataArray = flowerShopData.decorShipmentData;
				count = decorShipmentDataArray.Count;
				if ( count > 0 )
				{
					JSONArray jsonDecorShipmentArray 	= new JSONArray();
					
					for ( int i = 0; i < count; i++ )
					{
						JSONNode decorShipmentNode 		= CreateDecorShipmentJSON( decorShipmentDataArray[ i ] );
						jsonDecorShipmentArray.Add( decorShipmentNode );
					}
					
					root[ k_DecorShipments ]			= jsonDecorShipmentArray;
				}
				
				// Stored as strings, for example 120 becomes "120"; LoadFlowerShop reads them back
				// with AsInt.
				root[ k_UncollectedXP ] 				= flowerShopData.UncollectedExperience.ToString();
				root[ k_UncollectedPrestige ] 			= flowerShopData.UncollectedPrestige.ToString();
								
				success = true;
			}
			
			return success;
		}
		
		//	Singular JSON creation methods

		public virtual JSONNode CreateArrangementJSON( ArrangementData data )
		{
			// A null data gives an empty object. CreateArrangementData returns null for an empty
			// object and AddArrangement ignores nulls, so such an entry is dropped on reload.
			JSONNode arrangement 					= new JSONClass();
			if ( data != null )
			{
				arrangement[ k_ID ] 				= data.id;
				arrangement[ k_ArrangementTypeID ]	= data.typeId;
				// The base variant is stored as its integer value and mapped back through
				// ArrangementData.GetBaseVariantType.
				arrangement[ k_BaseVariant ] 		= ( (int)data.baseVariant ).ToString();
				arrangement[ k_PrepTime ] 			= data.prepTime.ToString();
				arrangement[ k_SpeedUpCostPerMinute] = data.speedUpCostPerMinute.ToString();
				arrangement[ k_SpeedUpCurrency ]	= data.speedUpCostCurrency;
				arrangement[ k_DisplayStandIndex ] 	= data.displayStandIndex.ToString();
				// Written through DateTimeHelper.Serialize; the loader uses the matching
				// Deserialize and falls back to server time if parsing fails.
				arrangement[ k_CreationTime ]		= DateTimeHelper.Serialize( data.creationTime );
				// Null ids are written as empty strings, so they load back as empty strings, not
				// null.
				arrangement[ k_BaseID ]				= data.baseId ?? string.Empty;
				arrangement[ k_GiftID ]				= data.giftId ?? string.Empty;
				
				JSONArray flowersArray 				= new JSONArray();
				// Only each flower's type, position, rotation and scale are written, not its
				// instance id; the loader passes these four values to AddFlower.
				for ( int i = 0; i < data.FlowerInstanceIds.Count; i++ )
				{
					string flowerId					= data.FlowerInstanceIds[ i ];
					
					JSONNode flower					= new JSONClass();
					flower[ k_FlowerTypeID ]		= data.GetFlowerTypeId( flowerId );
					Vector2 flowerPosition			= data.GetFlowerPosition( flowerId );
					flower[ k_PositionX ]			= flowerPosition.x.ToString();
					flower[ k_PositionY ]			= flowerPosition.y.ToString();
					
					float flowerRotation			= data.GetFlowerRotation( flowerId );
					flower[ k_Rotation ]			= flowerRotation.ToString();
					
					Vector2 flowerScale				= data.GetFlowerScale( flowerId );
					flower[ k_ScaleX ]				= flowerScale.x.ToString();
					flower[ k_ScaleY ]				= flowerScale.y.ToString();
					
					flowersArray.Add( flower );
				}
				arrangement[ k_Flowers ]			= flowersArray;
				
				// The reward values sit on the arrangement node itself, with "0" when there is no
				// rewardData; the loader always rebuilds a reward from them.
				arrangement[ k_Coins ]				= ( data.rewardData != null ? data.rewardData.coins.ToString() : "0" );
				arrangement[ k_Prestige ]			= ( data.rewardData != null ? data.rewardData.prestige.ToString() : "0" );
			}
			return arrangement;
		}
		/// <summary>
		/// Writes only id, stand index, coins and prestige, the same fields
		/// CreateArrangementRewardData reads back.
		/// </summary>
		protected virtual JSONNode CreateArrangementRewardJSON( ArrangementRewardData data )
		{
			JSONNode arrangementReward				= new JSONClass();
			if ( data != null )
			{
				arrangementReward[ k_ID ]			= data.id ?? string.Empty;
				arrangementReward[ k_DisplayStandIndex] = data.displayStandIndex.ToString();
				
				arrangementReward[ k_Coins ]		= data.coins.ToString();
				arrangementReward[ k_Prestige ]		= data.prestige.ToString();
			}
			return arrangementReward;
		}
		protected virtual JSONNode CreateDecorShipmentJSON( DecorShipmentData data )
		{
			// Writes id, ship time, creation time and speed-up cost, the fields
			// CreateDecorShipmentData reads back.
			JSONNode decorNode 						= new JSONClass();
			if ( data != null )
			{
				decorNode[ k_ID ]					= data.id ?? string.Empty;
				decorNode[ k_ShipTime ]				= data.shipTime.ToString();
				decorNode[ k_CreationTime ]			= DateTimeHelper.Serialize( data.creationTime );
				decorNode[ k_SpeedUpCostPerMinute]	= data.speedUpCostPerMinute.ToString();
				decorNode[ k_SpeedUpCurrency ]		= data.speedUpCostCurrency;
			}
			return decorNode;
		}
		
		/// <summary>
		/// Always returns true; root and flowerShopData must be non-null. Each section is handled
		/// on its own, so a root with only rewards replaces the rewards and leaves arrangements and
		/// shipments as they are.
		/// </summary>
		public virtual bool LoadFlowerShop( JSONNode root, ref FlowerShopData flowerShopData )
		{
			// Arrangement data
			JSONArray jsonArrangementArray			= root[ k_Arrangements ].AsArray;
			if ( jsonArrangementArray != null )
			{
				// Clearing first raises a removed event for each old arrangement before the added
				// events for the loaded ones.
				flowerShopData.RemoveAllArrangements();
				
				int count 							= jsonArrangementArray.Count;
				for ( int i = 0; i < count; i++ )
				{
					ArrangementData arrangementData = CreateArrangementData( jsonArrangementArray[ i ] );
					// Null results from empty objects and arrangements already in the list are
					// skipped silently by AddArrangement.
					flowerShopData.AddArrangement( arrangementData );
				}
			}
			
			// Arrangement reward data
			JSONArray jsonArrangementRewardArray	= root[ k_ArrangementRewards ].AsArray;
			if ( jsonArrangementRewardArray != null )
			{
				flowerShopData.RemoveAllArrangementRewards();
				
				int count 							= jsonArrangementRewardArray.Count;
				for ( int i = 0; i < count; i++ )
				{
					ArrangementRewardData dataReward = CreateArrangementRewardData( jsonArrangementRewardArray[ i ] );
					flowerShopData.AddArrangementReward( dataReward );
				}
			}
			
			// Decor shipment data
			JSONArray jsonDecorShipmentArray 		= root[ k_DecorShipments ].AsArray;
			if ( jsonDecorShipmentArray != null )
			{
				flowerShopData.RemoveAllDecorShipments();
				
				int count							= jsonDecorShipmentArray.Count;
				for ( int i = 0; i < count; i++ )
				{
					DecorShipmentData decorShipmentData = CreateDecorShipmentData( jsonDecorShipmentArray[ i ] );
					// AddDecorShipment rejects repeated ids, so only the first shipment with a
					// given id survives the load.
					flowerShopData.AddDecorShipment( decorShipmentData );
				}
			}
			
			// Falls back to 0 when the key's node compares equal to null; the setters also clamp
			// negative stored values to 0.
			flowerShopData.UncollectedExperience 	= ( root[ k_UncollectedXP ] != null ? root[ k_UncollectedXP ].AsInt : 0 );
			flowerShopData.UncollectedPrestige 		= ( root[ k_UncollectedPrestige ] != null ? root[ k_UncollectedPrestige ].AsInt : 0 );
		
			return true;
		}
		
		//	Singular data creation methods
		
		public virtual ArrangementData CreateArrangementData( JSONNode node )
		{
			// Check to see if the JSON object is empty
			System.Collections.Generic.List< string > keys = new System.Collections.Generic.List< string >( node.Keys );
			// An object without keys stands for an arrangement written from null data and gives
			// null here.
			if ( keys.Count == 0 )
			{
				return null;
			}

			ArrangementData data			= new ArrangementData();
			data.id							= node[ k_ID ];
			data.typeId						= node[ k_ArrangementTypeID ];
			data.baseVariant 				= ArrangementData.GetBaseVariantType( node[ k_BaseVariant ].AsInt );
			data.prepTime 					= node[ k_PrepTime ].AsFloat;
			// A missing currency becomes string.Empty through JsonUtil.ValidateString, which gets
			// string.Empty as its fallback.
			data.SetSpeedUpCostPerMinute(	node[ k_SpeedUpCostPerMinute ].AsFloat, JsonUtil.ValidateString( node[ k_SpeedUpCurrency ], string.Empty ) );
			
			ArrangementTypeEntry typeData = null;
			BeldabexResources.ArrangementTypeCatalog.TryGetValue( data.typeId, out typeData );
			data.displayStandIndex			= node[ k_DisplayStandIndex ].AsInt;
			
			bool creationTimeValid			= false;
			data.creationTime				= DateTimeHelper.Deserialize( node[ k_CreationTime ], out creationTimeValid );
			// A creation time that cannot be parsed is replaced with the current server time, so
			// the countdown always has a start.
			if ( !creationTimeValid )
			{
				// Set the creation time to now; the unhatch calculation must have a creation time set
				data.creationTime 			= ServiceSession.ServerNow;
			}

			// Also replaces a time that parsed validly but equals default(DateTime), for example
			// DateTime.MinValue, with server now.
			if ( data.creationTime == default( System.DateTime ) )
			{
				data.creationTime       = ServiceSession.ServerNow;
			}

			data.baseId						= node[ k_BaseID ];
			data.giftId						= node[ k_GiftID ];
			
			JSONArray flowersArray			= node[ k_Flowers ].AsArray;
			// Flowers are re-added in stored order, each with its type id, position, rotation and
			// scale.
			for ( int i = 0; i < flowersArray.Count; i++ )
			{
				JSONNode flower 			= flowersArray[ i ];
				string flowerTypeId 		= JsonUtil.ValidateString( flower[ k_FlowerTypeID ], string.Empty );
				Vector2 position 			= new Vector2( flower[ k_PositionX ].AsFloat, flower[ k_PositionY ].AsFloat );
				float rotation 				= flower[ k_Rotation ].AsFloat;
				Vector2 scale 				= new Vector2( flower[ k_ScaleX ].AsFloat, flower[ k_ScaleY ].AsFloat );
				
				data.AddFlower( flowerTypeId, position, rotation, scale );
			}
			
			// Flower rewards property is history (now in ArrangementRewardData if needed)...
			// ...but these values are still needed if the arrangement has been completed (i.e. is considered a reward)!
			ArrangementRewardData rewardData	= new ArrangementRewardData();
			rewardData.coins				= node[ k_Coins ].AsInt;
			rewardData.prestige				= node[ k_Prestige ].AsInt;
			data.rewardData					= rewardData;
			
			return data;
		}
		protected virtual ArrangementRewardData CreateArrangementRewardData( JSONNode node )
		{
			// Unlike CreateArrangementData, there is no empty-object check, so every array entry
			// yields a reward object.
			ArrangementRewardData data		= new ArrangementRewardData();
			data.id							= node[ k_ID ];
			data.displayStandIndex			= node[ k_DisplayStandIndex ].AsInt;
			
			data.coins						= node[ k_Coins ].AsInt;
			data.prestige					= node[ k_Prestige ].AsInt;
			return data;
		}
		protected virtual DecorShipmentData CreateDecorShipmentData( JSONNode node )
		{
			string decorId 					= node[ k_ID ];
			int shipTime 					= node[ k_ShipTime ].AsInt;
			
			bool creationTimeValid			= false;
			System.DateTime creationTime	= DateTimeHelper.Deserialize( node[ k_CreationTime ], out creationTimeValid );
			// Same fallback as for arrangements: a creation time that cannot be parsed becomes the
			// current server time.
			if ( !creationTimeValid )
			{
				// Set the creation time to now; this should never happen anymore
				creationTime 				= ServiceSession.ServerNow;
			}
			DecorShipmentData data 			= new DecorShipmentData( decorId, shipTime, creationTime );
			
			// The speed-up cost is set after construction, as FlowerShopData.AddDecorShipment also
			// does.
			data.SetSpeedUpCostPerMinute(	node[ k_SpeedUpCostPerMinute ].AsFloat, JsonUtil.ValidateString( node[ k_SpeedUpCurrency ], string.Empty ) );
			
			return data;
		}
	}
}
