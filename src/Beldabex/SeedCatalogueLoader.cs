/*
 * Extends the simple loader so that each seed entry, after the base fields are read, also gets its
 * tag, five stats, value and terrain from the same JSON node.
 */
using Alvotia.Cataloging;
using Alvotia.Parsing;
using SimpleJSON;
using UnityEngine;

namespace Beldabex
{
	public class SeedCatalogueLoader<EntryType> : SimpleLoader<EntryType> where EntryType : SeedEntry_Depricated, new()
	{
		override protected EntryType CreateEntry(JSONNode node)
		{
			var entry = base.CreateEntry(node);
			
			// A missing Tag falls back to an empty string before conversion.
			entry.Tag = BeldabexTagConverter.Get().StringToTag( JsonUtil.ValidateString(node["Tag"], string.Empty) );

			var statsNode = node["Stats"];
			// Stat keys are the Stat enum names, so the JSON must use Fragrance, Brilliance and so
			// on.
			entry.Fragrance= statsNode[SeedEntry_Depricated.Stat.Fragrance.ToString()].AsInt;
			entry.Brilliance = statsNode[SeedEntry_Depricated.Stat.Brilliance.ToString()].AsInt;
			entry.Presence = statsNode[SeedEntry_Depricated.Stat.Presence.ToString()].AsInt;
			entry.Longevity = statsNode[SeedEntry_Depricated.Stat.Longevity.ToString()].AsInt;
			entry.Rarity = statsNode[SeedEntry_Depricated.Stat.Rarity.ToString()].AsInt;

			entry.Value = node["Value"].AsInt;
			// Terrain is read as an int bit mask. For example, 3 becomes Soil | Sand.
			entry.TerrainType = (SeedEntry_Depricated.Terrain)node["Terrain"].AsInt;
			
			return entry;
		}

	}
}
