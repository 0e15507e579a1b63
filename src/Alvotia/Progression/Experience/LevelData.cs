/*
 * Data for one level: its number, the experience needed to finish it, and state entries keyed by
 * ID.
 */
using UnityEngine;
using System.Collections.Generic;
using Alvotia.Inventory;

namespace Alvotia.Progression.Experience
{
	public class LevelData
	{
		protected Dictionary<string, StateData> m_stateData = new Dictionary<string,StateData>();
		
		public LevelData(int level, int experienceTarget)
		{
			Level = level;
			ExperienceTarget = experienceTarget;
		}
		
		public int Level{get; set;}
		public int ExperienceTarget{get; set;}
		
		/// <summary>
		/// The setter replaces the whole dictionary.
		/// </summary>
		public Dictionary<string, StateData> StateData{get{return m_stateData;} set{m_stateData = value;}}
	}
}
