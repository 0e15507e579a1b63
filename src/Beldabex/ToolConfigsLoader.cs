/*
 * Parses the spawn section of a JSON object into ToolConfigs. Any missing target, steps, min or
 * max takes the parameterless ToolConfigs value, and null is returned when the JSON fails
 * validation.
 */
using System.Collections.Generic;
using System.Diagnostics;
using SimpleJSON;
using Alvotia.Parsing;

namespace Beldabex
{
	public class ToolConfigsLoader
	{
		public const string k_Spawn = "spawn";
		public const string k_Target = "target";
		public const string k_Steps = "steps";
		public const string k_Min = "min";
		public const string k_Max = "max";
		public const string k_Groups = "groups";

		public virtual ToolConfigs CreateConfigFromJson(string json)
		{
			JSONNode node = JSON.Parse(json);

			if (!JsonUtil.IsNodeValid(node, new StackTrace(true).GetFrame(0).GetFileLineNumber()))
			{
				return null;
			}

			JSONNode spawn = node[k_Spawn];
			List<string> spawnKeys = new List<string>(spawn.Keys);
			ToolConfigs defaultConfigs = new ToolConfigs();

			float spawnTarget = spawnKeys.Contains(k_Target) ? spawn[k_Target].AsFloat : defaultConfigs.m_spawnTarget;
			int spawnSteps = spawnKeys.Contains(k_Steps) ? spawn[k_Steps].AsInt : defaultConfigs.m_spawnSteps;
			float spawnMin = spawnKeys.Contains(k_Min) ? spawn[k_Min].AsFloat : defaultConfigs.m_spawnMin;
			float spawnMax = spawnKeys.Contains(k_Max) ? spawn[k_Max].AsFloat : defaultConfigs.m_spawnMax;

			List<KeyValuePair<string, float>> groupWeights = new List<KeyValuePair<string, float>>();
			if (spawnKeys.Contains(k_Groups))
			{
				JSONNode groups = spawn[k_Groups];
				List<string> groupKeys = new List<string>(groups.Keys);

				for (int i = 0; i < groupKeys.Count; i++)
				{
					KeyValuePair<string, float> weight = new KeyValuePair<string, float>(groupKeys[i], groups[groupKeys[i]].AsFloat);
					// Groups with an empty name or a weight of zero or less are dropped; for
					// example, {a:0.3, b:0, c:0.5} keeps a and c, and ToolConfigs then leaves 0.2
					// as the ungrouped weight.
					if (!string.IsNullOrEmpty(weight.Key) && weight.Value > 0f)
					{
						groupWeights.Add(weight);
					}
				}
			}

			// The ToolConfigs constructor throws if a group weight exceeds what remains of 1.0
			// after the earlier groups.
			ToolConfigs configs = new ToolConfigs(spawnTarget, spawnSteps, spawnMin, spawnMax, groupWeights.ToArray());

			return configs;
		}
	}
}
