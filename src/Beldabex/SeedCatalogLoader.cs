/*
 * Parses a JSON array of flower records and adds one entry per element to a catalog. Load stops
 * early when the input does not validate as a node or as an array. CreateEntry maps the named
 * fields, including the Recipe array of ID/Ratio pairs, onto an entry obtained from the
 * overridable GetNewEntry.
 */
using Alvotia;
using Alvotia.Parsing;

using SimpleJSON;

using System.Collections.Generic;
using System.Diagnostics;

namespace Beldabex
{
	public class SeedCatalogLoader<EntryType> where EntryType : FlowerEntry
	{
		const string ID = "ID";
		const string Name = "Name";
		const string Description = "Description";
		const string Tag = "Tag";
		const string UnlockLevel = "UnlockLevel";
		const string GrowthTime = "GrowthTime";
		const string Colour = "Colour";
		const string Recipes = "Recipe";
		const string RecipeFlowerID = "ID";
		const string Ratio = "Ratio";
		const string Score = "Score";
		const string CultivationCostScore = "CulScore";
		const string RecipeCostScore = "RecipeCostScore";
		const string RecipeCostType = "RecipeCostType";
			
		public bool Load(WELRIVEX.Catalog<EntryType> loadable, string json)
		{
			JSONNode entriesNode = SimpleJSON.JSON.Parse(json);

			int lineNumber = new StackTrace(true).GetFrame(0).GetFileLineNumber();
			if (!JsonUtil.IsNodeValid(entriesNode, lineNumber))
				return false;

			JSONArray jsonArray = entriesNode.AsArray;

			if (!JsonUtil.IsNodeValid(jsonArray, lineNumber))
				return false;

			int count = jsonArray.Count;
			for (int i = 0; i < count; i++)
				loadable.Add(CreateEntry(jsonArray[i]));

			return true;
		}

		protected virtual EntryType CreateEntry(SimpleJSON.JSONNode node)
		{
			var catalogEntry = GetNewEntry(JsonUtil.ValidateString(node[ID], string.Empty));
			catalogEntry.Name = JsonUtil.ValidateString(node[Name], string.Empty);
			catalogEntry.Description = JsonUtil.ValidateString(node[Description], string.Empty);
			catalogEntry.Tag = (int)BeldabexResources.StringToTag(JsonUtil.ValidateString(node[Tag], string.Empty));
			catalogEntry.GrowthTime = node[GrowthTime].AsInt;
			// Colour is read as a number and cast straight to the enum, e.g. 2 becomes Blue. Names
			// are not passed through StringToColour here.
			catalogEntry.Colour = (FlowerEntry.FlowerColour)node[Colour].AsInt;
			catalogEntry.CultivationCostScore = node[CultivationCostScore].AsFloat;
			catalogEntry.Score = node[Score].AsInt;

			// Each recipe element becomes one SpliceData, in array order.
			JSONArray spliceDataNodes = node[Recipes].AsArray;
			int count = spliceDataNodes.Count;
			for (int i = 0; i < count; ++i)
			{
				JSONNode spliceDataNode = spliceDataNodes[i];
				SpliceData spliceData = new SpliceData();
				spliceData.m_flowerID = JsonUtil.ValidateString(spliceDataNode[ID], string.Empty);
				spliceData.m_ratio = spliceDataNode[Ratio].AsInt;
				catalogEntry.SpliceData.Add(spliceData);
			}

			// The two recipe-cost fields are optional. When a key is absent, the constructor
			// defaults of "coins" and 0 remain.
			List<string> keys = new List<string>(node.Keys);
			if (keys.Contains(RecipeCostType))
				catalogEntry.RecipeCostType = JsonUtil.ValidateString(node[RecipeCostType], string.Empty);

			if (keys.Contains(RecipeCostScore))
				catalogEntry.RecipeCostScore = node[RecipeCostScore].AsFloat;

			return catalogEntry;
		}

		/// <summary>
		/// The as-cast yields the new FlowerEntry when EntryType is FlowerEntry itself. For a
		/// derived EntryType it yields null unless a subclass overrides this method.
		/// </summary>
		protected virtual EntryType GetNewEntry(string id)
		{
			return new FlowerEntry(id) as EntryType;
		}
	}
}
