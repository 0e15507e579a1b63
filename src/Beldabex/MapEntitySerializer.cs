/*
 * Saves a map's entities to JSON and rebuilds them from it. SaveMap writes a version string and an
 * entities array. Each entry comes from SaveEntityDataToNode, which writes the shared id, tag,
 * position and rotation fields, plus flower, bloom date, growth time and legendary fields for
 * planters. LoadMap walks the same array and hands each node to LoadEntityFromNode, which asks the
 * map to create the entity by ID and restores the fields from the same keys. Rotation is stored as
 * a single letter: n, s, e or w.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Beldabex;
using Alvotia;
using Alvotia.EntityManagement;

namespace Beldabex
{
	#region Public Classes and Structures
	public class MapEntitySerializer
	{
		#region Public: Methods
		public virtual SimpleJSON.JSONNode SaveMap(MapCtrl map)
		{
			SimpleJSON.JSONNode node = new SimpleJSON.JSONClass();
			// The version is written on save and passed along on load, but no field's handling
			// depends on it yet.
			node[k_version] = k_versionNumber;

			SimpleJSON.JSONNode entityRootNode = new SimpleJSON.JSONArray();
			node[k_entityRoot] = entityRootNode;

			List<Entity> entities = map.Entities;
			for (int i = 0, count = entities.Count; i < count; ++i)
			{
				Entity entity = entities[i];
				if (entity != null)
				{
					SimpleJSON.JSONNode entityNode = null;
					// Every entity is cast to MapEntityCtrl. A null node means the entity opted
					// out of saving, and it is left out of the array.
					entityNode = SaveEntityDataToNode(((MapEntityCtrl)entity).Data, k_versionNumber);
					if (entityNode != null)
					{
						entityRootNode.Add(entityNode);
					}
				}
			}
			return node;
		}

		public virtual SimpleJSON.JSONNode SaveEntityDataToNode(MapEntityData data, string versionNumber)
		{
			// Entities with m_doSerialize false produce no node, so they vanish from the saved
			// map.
			if (data == null || !data.m_doSerialize)
			{
				return null;
			}

			SimpleJSON.JSONClass node = new SimpleJSON.JSONClass();
			WriteEntityData(data, ref node, versionNumber);
			// Only planters add extra fields. All other tags get the shared fields alone.
			switch (data.m_tag)
			{
				case BeldabexResources.BeldabexTag.Planter:
				{
					PlanterData plant = data as PlanterData;
					if (plant != null)
					{
						WritePlanterData(plant, ref node, versionNumber);
					}
				} break;
			}

			return node;
		}

		void WriteEntityData(MapEntityData data, ref SimpleJSON.JSONClass node, string versionNumber)
		{
			node[k_id] = data.m_id;
			node[k_tag] = BeldabexResources.TagToString(data.m_tag);

			// canPos is written only when true. A missing key reads back as false in
			// LoadEntityFromNode, so immovable entities need no position.
			if (data.CanMove)
			{
				node[k_canMove].AsBool = data.CanMove;

				SimpleJSON.JSONArray posNode = new SimpleJSON.JSONArray();
				Vector3 position = data.WorldPosition;
				// Only x and y are kept, in invariant-culture text. On load, z is set to 0.
				posNode.Add(position.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
				posNode.Add(position.y.ToString(System.Globalization.CultureInfo.InvariantCulture));
				node[k_position] = posNode;
			}
				
			if (data.CanRotate)
			{
				node[k_canRotate].AsBool = data.CanRotate;
				node[k_rotation] = GetRotationValue(data.Rotation);
			}
		}

		void WritePlanterData(PlanterData data, ref SimpleJSON.JSONClass node, string versionNumber)
		{
			// The flower ID and the legendary flag are omitted when empty or false, so saved
			// planters may lack both keys.
			if (data.m_flowerID != string.Empty)
			{
				node[k_flowerID] = data.m_flowerID;
			}
			// The bloom date uses the same fixed format and format provider that TryParseExact
			// expects on load.
			node[k_bloomDate] = data.m_startDate.ToString("MM/dd/yyyy HH:mm:ss", DateTimeHelper.k_serializationFormatProvider);
			node[k_growthTime] = data.m_growthTime.ToString();
			if (data.m_isLegendary)
			{
				node[k_isLegendary] = data.m_isLegendary.ToString();
			}
		}

		public virtual bool LoadMap(SimpleJSON.JSONNode root, MapCtrl map)
		{
			bool mapDataLoaded = false;
			if (root != null)
			{
				string versionNumber = root[k_version];

				// Each entry is loaded on its own. The result is true whenever root is non-null,
				// even if some entities fail to load.
				SimpleJSON.JSONArray entities = root[k_entityRoot].AsArray;
				for (int i = 0, count = entities.Count; i < count; ++i)
				{
					SimpleJSON.JSONNode entityNode = entities[i];
					LoadEntityFromNode(entityNode, map, versionNumber);
				}
				mapDataLoaded = true;
			}
			return mapDataLoaded;
		}

		/// <summary>
		/// Loads an entity from the specified root.
		/// </summary>
		/// <returns>The loaded entity, or null if it could not be created or is not serialized.</returns>
		/// <param name="root">Root.</param>
		/// <param name="map">Map.</param>
		/// <param name="versionNumber">Version number.</param>
		public virtual MapEntityCtrl LoadEntityFromNode(SimpleJSON.JSONNode root, MapCtrl map, string versionNumber)
		{
			if (map == null)
			{
				return null;
			}

			string guid = root[k_id];
			// The map creates the entity from its ID before the saved data is checked. If creation
			// fails or the entity does not serialize, null is returned.
			MapEntityCtrl entity = map.CreateMapEntity(guid);
			if (entity == null || entity.Data == null || !entity.Data.m_doSerialize)
			{
				return null;
			}

			MapEntityData data = entity.Data;
			data.m_tag = BeldabexResources.StringToTag(root[k_tag]);
			data.CanMove = root[k_canMove].AsBool;
			if (data.CanMove)
			{
				SimpleJSON.JSONArray position = root[k_position].AsArray;
				// A saved position of ["3.5","-2"] gives (3.5, -2, 0).
				data.WorldPosition = new Vector3(position[0].AsFloat, position[1].AsFloat, 0f);
			}

			data.CanRotate = root[k_canRotate].AsBool;
			if (data.CanRotate)
			{
				data.Rotation = GetRotationValue(root[k_rotation]);
			}
					
			if (entity != null)
			{
				switch (data.m_tag)
				{
					case BeldabexResources.BeldabexTag.Planter:
					{
						PlanterData plant = entity.Data as PlanterData;
						if (plant != null)
						{
							SimpleJSON.JSONNode node = root[k_flowerID];
							// Both keys are optional (see WritePlanterData). When one is absent,
							// the planter keeps its existing value.
							if (node != null)
							{
								plant.m_flowerID = node;
							}

							node = root[k_isLegendary];
							if (node != null)
							{
								plant.m_isLegendary = node.AsBool;
							}

							// If parsing fails, these out parameters get DateTime.MinValue and 0,
							// and no error is raised.
							DateTime.TryParseExact(root[k_bloomDate], "MM/dd/yyyy HH:mm:ss", DateTimeHelper.k_serializationFormatProvider, System.Globalization.DateTimeStyles.None, out plant.m_startDate);
							float.TryParse(root[k_growthTime], out plant.m_growthTime);
						}
					} break;
					case BeldabexResources.BeldabexTag.MapEntity:
					{
						// Do Nothing
					} break;
				}
			}

			return entity;
		}

		private string GetRotationValue(MapEntityView.Rotation rotation)
		{
			switch (rotation)
			{
				case MapEntityView.Rotation.South: return "s";
				case MapEntityView.Rotation.East: return "e";
				case MapEntityView.Rotation.West: return "w";
				case MapEntityView.Rotation.North: 
				// Any rotation other than South, East or West, including North, is saved as "n".
				default:
				{
					return "n";
				}
			}
		}

		private MapEntityView.Rotation GetRotationValue(string rotation)
		{
			switch (rotation)
			{
				case "s": return MapEntityView.Rotation.South;
				case "e": return MapEntityView.Rotation.East;
				case "w": return MapEntityView.Rotation.West;
				case "n": 
				// Unknown or missing letters load as North, so "x" or an absent rot key gives
				// North.
				default:
				{
					return MapEntityView.Rotation.North;
				}
			}
		}
		#endregion

		#region Public: Constants
		public const string k_version = "ver";
		public const string k_versionNumber = "1.0.0";

		public const string k_entityRoot = "entities";
		public const string k_id = "id";
		public const string k_tag = "tag";


		public const string k_canMove = "canPos";
		public const string k_position = "pos";

		public const string k_canRotate = "canRot";
		public const string k_rotation = "rot";

		public const string k_flowerID = "flwr";
		public const string k_bloomDate = "bloom";
		public const string k_growthTime = "growthTime";
		public const string k_isLegendary = "lgnd";
		#endregion
	}
	#endregion
}
