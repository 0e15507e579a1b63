/*
 * Turns a JSON array of catalogue records into typed map entity entries and hands each one to an
 * ILoadable. Load parses the text and rejects anything that is not a valid array, then calls
 * CreateEntry for each element. CreateEntry picks the entry class from the record's Tag, fills the
 * shared fields through LoadMapEntity and any extra fields through a tag-specific loader, and
 * stores the tag as an int. LoadMapEntity builds the score and value providers from provider ID
 * strings. The protected virtual factories and loaders let a subclass substitute its own entry
 * types or read extra fields.
 */
using WELRIVEX;
using System.Collections.Generic;
using System.Diagnostics;

#region CATALOG LOADER
namespace Beldabex
{
    public class MapEntityCatalogLoader<EntryType> where EntryType : MapEntityEntry
    {
        #region VARIABLES
        private const string ID        = "ID";
        private const string Name      = "Name";
        private const string Description   = "Description";
        private const string Tag       = "Tag";
        private const string Colour    = "Colour";
        private const string Tool      = "Tool";
        private const string UnlockLevel   = "UnlockLevel";
        private const string Score         = "Score";
        private const string CostType = "CostType";

        /// <summary>
        /// Record keys for the purchase amount pair and the two provider IDs; the k_ strings that
        /// follow are provider names and keys used inside custom score data.
        /// </summary>
        private const string GachaPackAmt   = "vnty_gacha";
        private const string ScoreProviderID    = "score_provider";
        private const string ValueProviderID    = "value_provider";
        private const string k_target          = "target";
        private const string k_score           = "score";
        private const string k_baseScore       = "base";
        private const string k_simple          = "simple";
        private const string k_product         = "product";
        private const string k_additive        = "additive";
        private const string k_custom          = "custom";
        private const string k_playerLevel     = "player_level";
        private const string k_resourceInventory= "resource_inventory";
        private const string k_greenhouseInventory= "greenhouse_inventory";
        private const string k_customData      = "custom_data";
        /// <summary>
        /// Used for both min and max when a record has no purchase amount array.
        /// </summary>
        private const int DefaultPackageAmount = 1;

        #endregion

        #region LOADING
        public bool Load(ILoadable<EntryType> loadable, string json)
        {
            // Both the parsed root and its array view are checked; a failure at either one returns
            // false before any entry is added, so the loadable is left untouched.
            SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(json);
            if (!Alvotia.Parsing.JsonUtil.IsNodeValid(node, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
                return false;

            SimpleJSON.JSONArray array = node.AsArray;
            if (!Alvotia.Parsing.JsonUtil.IsNodeValid(array, new System.Diagnostics.StackTrace(true).GetFrame(0).GetFileLineNumber()))
                return false;

            // Entries are added in array order, one per element, with no check here for duplicate
            // IDs.
            foreach (SimpleJSON.JSONNode childNode in array)
                loadable.Add(CreateEntry(childNode));

            return true;
        }

        protected virtual EntryType CreateEntry(SimpleJSON.JSONNode node)
        {
            EntryType result = null;

            // A missing ID or Tag falls back to an empty string; the tag string is then mapped to
            // a BeldabexTag, which selects the entry class below.
            string            id  = Alvotia.Parsing.JsonUtil.ValidateString(node[ID], string.Empty);
            string            str = Alvotia.Parsing.JsonUtil.ValidateString(node[Tag], string.Empty);
            BeldabexResources.BeldabexTag tag = BeldabexResources.StringToTag(str);

            switch (tag)
            {
                case BeldabexResources.BeldabexTag.Planter:
                    PlanterEntry pEntry = CreateNewPlanterEntry(id);
                    LoadPlanterEntry(pEntry, node);
                    result = pEntry as EntryType;
                    break;
                case BeldabexResources.BeldabexTag.MapObstacle:
                    MapObstacleEntry oEntry = CreateNewMapObstacleEntry(id);
                    LoadMapObstacleEntry(oEntry, node);
                    result = oEntry as EntryType;
                    break;
                case BeldabexResources.BeldabexTag.Undefined:
                default:
                    result = CreateNewMapEntity(id);
                    LoadMapEntity(result, node);
                    break;
            }
            // Stored as the enum's int value, whichever branch built the entry.
            result.Tag = (int)tag;

            return result;
        }

        protected virtual void LoadMapEntity(MapEntityEntry entry, SimpleJSON.JSONNode node)
        {
            entry.Name        = Alvotia.Parsing.JsonUtil.ValidateString(node[Name], string.Empty);
            entry.Description     = Alvotia.Parsing.JsonUtil.ValidateString(node[Description], string.Empty);
            entry.Score       = node[Score].AsFloat;
            entry.CostType    = node[CostType];
            MinMax package;
            // A non-empty array supplies min from element 0 and max from element 1, so [2,5] gives
            // min 2 and max 5; an absent or empty value gives 1 to 1.
            if (node[GachaPackAmt].Count > 0)
            {
                package.min = int.Parse(node[GachaPackAmt][0]);
                package.max = int.Parse(node[GachaPackAmt][1]);
            }
            else
            {
                package.min = package.max = DefaultPackageAmount;
            }
            entry.AmtPerPurchase      = package;
            entry.ScoreProvider  = GetScoreProvider(node[ScoreProviderID], node);
            // The value provider receives the entry's own ID, which the resource inventory
            // provider is constructed with.
            entry.ValueProvider  = GetValueProvider(node[ValueProviderID], node, entry.ID);
        }

        protected virtual void LoadPlanterEntry(PlanterEntry entry, SimpleJSON.JSONNode node)
        {
            // Shared fields are loaded first, then the colour is cast from the record's integer
            // Colour value.
            LoadMapEntity(entry, node);
            entry.Colour = (FlowerEntry.FlowerColour)node[Colour].AsInt;
        }

        protected virtual void LoadMapObstacleEntry(MapObstacleEntry entry, SimpleJSON.JSONNode node)
        {
            LoadMapEntity(entry, node);
            entry.RemovalToolTag = node[Tool].AsInt;
        }

        /// <summary>
        /// Factory hooks for the three entry kinds; overriding them changes what CreateEntry builds
        /// without touching its tag switch.
        /// </summary>
        protected virtual EntryType CreateNewMapEntity(string id)
        {
            return new MapEntityEntry(id) as EntryType;
        }
        protected virtual PlanterEntry CreateNewPlanterEntry(string id)
        {
            return new PlanterEntry(id);
        }
        protected virtual MapObstacleEntry CreateNewMapObstacleEntry(string id)
        {
            return new MapObstacleEntry(id);
        }


        protected Alvotia.Utils.IScoreProvider GetScoreProvider(string id, SimpleJSON.JSONNode jsonNode)
        {
            // An absent or empty ID means the entry gets no score provider.
            if(string.IsNullOrEmpty(id))
            {
                return null;
            }

            // Only the text before the first underscore picks the branch. For example,
            // "custom_product" takes the custom path and builds a ProductScoreProvider from the
            // custom data, while any other ID is looked up whole in the score provider catalogue.
            string[] array = id.Split('_');
            switch(array[0])
            {
                default:
                    return BeldabexResources.ScoreProviderCatalogue.GetScoreProviderForID(id);
                case k_custom:
                    Dictionary<int,Dictionary<string, float>> customConfigurations = new Dictionary<int,Dictionary<string, float>>();
                    SimpleJSON.JSONArray configurationsArray = jsonNode[k_customData].AsArray;
                    if (configurationsArray != null)
                    {
                        for (int i = 0; i < configurationsArray.Count; i++)
                        {
                            Dictionary<string, float> subDictionnary = new Dictionary<string, float>();
                            // Every key except target becomes a float value in the sub-dictionary,
                            // while target, read as an int, keys that configuration, e.g.
                            // {"target":3,"a":0.5} maps 3 to {a:0.5}. Of two configurations with
                            // the same target, the first is kept.
                            List<string> keys =  new List<string>(configurationsArray[i].Keys);
                            if(keys.Contains(k_target))
                            {
                                keys.Remove(k_target);
                            }
                            int dependantPackageID = configurationsArray[i][k_target].AsInt;

                            if(!customConfigurations.ContainsKey(dependantPackageID))
                            {
                                foreach (string key in keys)
                                {
                                    subDictionnary.Add(key, configurationsArray[i][key].AsFloat);
                                }
                                customConfigurations.Add(dependantPackageID, subDictionnary);
                            }
                        }
                        // The second segment of the ID names the combiner; an unrecognised name
                        // makes CreateScoreProvider return null.
                        return CreateScoreProvider(array[1], customConfigurations);
                    }
                    // Reached when the custom data is not an array, so a custom ID without usable
                    // data yields no provider.
                    return null;
            }
        }

        protected Alvotia.Utils.IScoreProvider CreateScoreProvider(string id, Dictionary<int, Dictionary<string, float>> s)
        {
            switch(id)
            {
                default:
                    break;
                case k_simple:
                    return new Alvotia.Utils.SimpleScoreProvider(s);
                case k_product:
                    return new Alvotia.Utils.ProductScoreProvider(s);
                case k_additive:
                    return new Alvotia.Utils.AdditiveScoreProvider(s);
            }
            return null;
        }

        protected Alvotia.Utils.IValueProvider GetValueProvider(string id, SimpleJSON.JSONNode node, string itemID)
        {
            // A null, unknown or player_level ID yields a player level provider,
            // resource_inventory yields one bound to the item ID, and greenhouse_inventory yields
            // null.
            switch(id)
            {
                case k_playerLevel:
                default:
                    return new BeldabexPlayerLevelProvider();
                case k_resourceInventory:
                    return new ResourceInventoryProvider(itemID);
                case k_greenhouseInventory:
                    return null;
            }
        }
        #endregion
    }
}
#endregion
