using System.Collections.Generic;
using Alvotia;
using Alvotia.Inventory;
using Beldabex;
using Alvotia.Progression.Experience;
using UnityEngine;
using System;

// Merges incoming player state data into a player, converting the state list into inventory changes.
// A floor item, a new tool or a recipe is added to the player by adding it to the matching inventory.
namespace Beldabex {
	/// <summary>
	/// Works out which parts of an incoming state the player lacks, then adds them to the matching
	/// inventories.
	/// </summary>
	public static class PlayerStateMergeTool {
		
		/// <summary>
		/// Take a difference of the  incoming magic state and the player state.
		/// </summary>
		/// <returns>The player state diff.</returns>
		/// <param name="player">Player.</param>
		/// <param name="stateData">State data.</param>
		public static Dictionary<string, StateData> GetPlayerStateDiff(Player player, Dictionary<string, StateData> stateData)
		{
			Dictionary<string, StateData> newStateData = new Dictionary<string, StateData>();
			
			if(player == null || stateData == null)
				return newStateData;
			
			foreach (KeyValuePair<string, StateData> entry in stateData)
			{
				// copy the state
				StateData diff = new StateData(entry.Value);
				// Starts at zero so tags with no case below, such as decor, never make it into the
				// diff.
				diff.Count = 0;


				switch(entry.Value.Tag)
				{
				case (int)BeldabexResources.BeldabexTag.GLIM: //resource item
					diff.Count = GetItemCount(player, entry.Value);
					break;
				case (int)BeldabexResources.BeldabexTag.Planter:
				case (int)BeldabexResources.BeldabexTag.PLTB:
					diff.Count = GetMaxItemCount(player, entry.Value);
					break;
				case (int)BeldabexResources.BeldabexTag.Seed: //resource recipe
					// Recipes and tools are present or absent: 1 if the greenhouse lacks the id,
					// else 0.
					diff.Count = GetExists(player, entry.Value.ID);
					break;
				// case decor item or placed item does not have any changes.
				case (int)BeldabexResources.BeldabexTag.Tool: // tool
					// must add if it does not exist yet
					diff.Count = GetExists(player, entry.Value.ID);
					break;



				// safety net
				default:
					break;
				}

				
				// save the diff
				if(diff.Count > 0) 
					newStateData[entry.Key] = diff;
			}
			
			return newStateData;
		}

		/// <summary>
		/// Determines whether the selected player lacks the specified id.
		/// </summary>
		/// <returns>0 if the player's greenhouse has the specified id; otherwise, 1.</returns>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		private static int GetExists(Player player, string id)
		{
			// if the player has this
			if(player.Greenhouse.Contains(id))
			{
				// no need
				return 0;
			}

			// needed
			return 1;
		}

		/// <summary>
		/// Gets the max item count.
		/// This method is important for planter count delta check.
		/// </summary>
		/// <returns>The max item count.</returns>
		/// <param name="player">Player.</param>
		/// <param name="data">Data.</param>
		private static int GetMaxItemCount(Player player, StateData data)
		{
			int _count = 0;

			if (player != null && player.Resources != null)
			{
				int max = 0;
			
				// check if player has this already?
				if (!player.Resources.TryGetMax(data.ID,  out max))
				{
					// just get the whole count of this
					_count = data.Count;
				}
				else
				{
					// get only the delta between the two stats.
					_count = Math.Max(0, (data.Count - max));
				}
			}

			return _count;
		}

		/// <summary>
		/// The generic method for checking playerState item counts.
		/// </summary>
		/// <returns>The item count.</returns>
		/// <param name="player">Player.</param>
		/// <param name="data">Data.</param>
		private static int GetItemCount(Player player, StateData data)
		{
			int _count = 0;
			
			if (player != null && player.Resources != null)
			{
				int count;
				if (!player.Resources.TryGetCount(data.ID,  out count))
				{
					// just get the whole count of this
					_count = data.Count;
				}
				else
				{
					// get only the delta between the two stats.
					_count = Math.Max(0, (data.Count - count));
				}
			}
			
			return _count;
		}

		/// <summary>
		/// Applies the difference to player.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="stateData">State data.</param>
		public static void ApplyDiffToPlayer(Player player, Dictionary<string, StateData> stateData)
		{
			// Null player or state does nothing.
			if(player == null || stateData == null)
				return;
			
			
			foreach (KeyValuePair<string, StateData> entry in stateData)
			{
				StateData data = entry.Value;
				
				switch(data.Tag)
				{
				case (int)BeldabexResources.BeldabexTag.Planter:
				case (int)BeldabexResources.BeldabexTag.PLTB: //resource decor
					// Planters raise the resource max, not the count, matching how the diff
					// measured them against the max.
					IncreaseResourceItemMax(player, data.ID, data.Tag, data.Count);
					break;
				case (int)BeldabexResources.BeldabexTag.Seed: //resource recipe
					IncreaseRecipeCount(player, data.ID, data.Tag, data.Count);
					break;
				case (int)BeldabexResources.BeldabexTag.DecorBase: //decor base
				case (int)BeldabexResources.BeldabexTag.DecorGift: //decor gift
					IncreaseDecorCount(player, data.ID, data.Tag, data.Count);
					break;
				case (int)BeldabexResources.BeldabexTag.Tool: // tool
				case (int)BeldabexResources.BeldabexTag.ExpansionTool: // tool
					IncreaseGreenhouseCount(player, data.ID, data.Tag, data.Count);
					break;
				case (int)BeldabexResources.BeldabexTag.GLIM: //resource item
				case (int)BeldabexResources.BeldabexTag.EUDM:
				case (int)BeldabexResources.BeldabexTag.EUPL:
					IncreaseResourceCount(player, data.ID, data.Tag, data.Count);
					break;
					
				// safety net
				default:
					// Unknown tags are added as plain resource counts.
					IncreaseResourceCount(player, data.ID, data.Tag, data.Count);
					break;
				}
			}
		}

		/// <summary>
		/// Increases the resource item max.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="maxIncrement">Max increment.</param>
		private static void IncreaseResourceItemMax(Player player, string id, int tag, int maxIncrement)
		{
			InventoryEntry<ItemData> entry = player.Resources[id];
			if (entry != null)
			{
				// Entries are rebuilt with the same count and min and a larger max. Example: max
				// 4, increment 2 gives max 6.
				entry = new InventoryEntry<ItemData>(entry.Data, entry.Count, entry.Min, entry.Max + maxIncrement);
				player.Resources.AddEntry(entry, true, null);
			}
			else
			{
				ItemData data = new ItemData(id, tag);
				// A new entry starts empty with its max set to the increment.
				entry = new InventoryEntry<ItemData>(data, 0, 0, maxIncrement);
				player.Resources.AddEntry(entry, true, null);
			}
		}

		/// <summary>
		/// Increases the vanity item minimum.
		/// This is for the vanity decor limit system.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="minIncrement">Minimum increment.</param>
		private static void IncreaseVanityItemMin(Player player, string id, int tag, int minIncrement)
		{
			InventoryEntry<ItemData> entry = player.Resources[id];
			if (entry != null)
			{
				int min = entry.Min + minIncrement;
				int count = entry.Count;
				int max = entry.Max;

				// The count is raised to the new min, and a max that would sit below the count
				// becomes 32767.
				count = (count < min) ? min : count;
				max = (max < count) ? 32767 : max;
				entry = new InventoryEntry<ItemData>(entry.Data, count, min, max);
				
				player.Resources.AddEntry(entry, true, null);
			}
			else
			{
				ItemData data = new ItemData(id, tag);
				entry = new InventoryEntry<ItemData>(data, minIncrement, minIncrement, 32767);
				player.Resources.AddEntry(entry, true, null);
			}
		}

		/// <summary>
		/// Increases the planter.
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="maxIncrement">Max increment.</param>
		private static void IncreasePlanter(Player player, string id, int tag, int maxIncrement)
		{
			InventoryEntry<ItemData> entry = player.Resources[id];
			if (entry != null)
			{
				entry = new InventoryEntry<ItemData>(entry.Data, entry.Count, entry.Min, entry.Max + maxIncrement);
				player.Resources.AddEntry(entry, true, null);
			}
			else
			{
				ItemData data = new ItemData(id, tag);
				entry = new InventoryEntry<ItemData>(data, 0, 0, maxIncrement);
				player.Resources.AddEntry(entry, true, null);
			}
		}

		/// <summary>
		/// Increases the decor count.
		/// Should only have 1 reference at a time.
		/// Decordata is count-less
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="count">Count.</param>
		private static void IncreaseDecorCount(Player player, string id, int tag, int count)
		{
			InventoryEntry<DecorItemData> entry = player.DecorInventory.GetEntry(id);
			if(entry != null)
			{
				// The data is replaced with a fresh one carrying the incoming tag.
				entry.Data = new DecorItemData(id, tag);
				player.DecorInventory.AddEntry(entry, true, null);

				// This will trigger the unlocks category browser.
				// no count for decor item data
				player.DecorInventory.IncrementCount(id, count);
			}
			else
			{
				DecorItemData data = new DecorItemData(id, tag);
				entry = new InventoryEntry<DecorItemData>(data);
				// don't need to fire up a browser event
				player.DecorInventory.AddEntry(entry, false, null);
			}
		}

		/// <summary>
		/// Increases the greenhouse count.
		/// Should only have 1 reference at a time.
		/// GreenhouseItemData is count-full
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="count">Count.</param>
		private static void IncreaseGreenhouseCount(Player player, string id, int tag, int count)
		{

			InventoryEntry<GreenhouseItemData> entry = player.Greenhouse.GetEntry(id);
			if(entry != null)
			{
				// An existing tool gains the count; a new one starts at it.
				player.Greenhouse.IncrementCount(id, count);
			}
			else
			{
				GreenhouseItemData data = new GreenhouseItemData(id, tag);
				entry = new InventoryEntry<GreenhouseItemData>(data, count);
				// This will trigger the unlocks category browser.
				player.Greenhouse.AddEntry(entry, true, null);
			}
		}

		/// <summary>
		/// Adds the recipe if the player does not know it yet.
		/// Should only have 1 reference at a time.
		/// GreenhouseItemData
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="count">Count.</param>
		private static void IncreaseRecipeCount(Player player, string id, int tag, int count)
		{

			InventoryEntry<GreenhouseItemData> entry = player.Greenhouse.GetEntry(id);
			// A recipe the player already knows is left alone.
			if(entry != null)
			{
			}
			else
			{
				// false info because this is a recipe
				GreenhouseItemData data = new GreenhouseItemData(id, tag, false);
				entry = new InventoryEntry<GreenhouseItemData>(data);
				player.Greenhouse.AddEntry(entry, false, null);
			}
		}

		/// <summary>
		/// Increases the resource count.
		/// ItemData
		/// </summary>
		/// <param name="player">Player.</param>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="count">Count.</param>
		private static void IncreaseResourceCount(Player player, string id, int tag, int count)
		{
			
			InventoryEntry<ItemData> entry = player.Resources.GetEntry(id);
			if(entry != null)
			{
				player.Resources.IncrementCount(id, count);
			}
			else
			{
				ItemData data = new ItemData(id, tag);
				// New resources have no upper limit: min 0, max int.MaxValue.
				entry = new InventoryEntry<ItemData>(data, count, 0, int.MaxValue);
				// This will trigger the unlocks category browser.
				player.Resources.AddEntry(entry, true, null);
			}
		}
	}
}
