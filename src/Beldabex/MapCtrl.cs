using Alvotia;
using Alvotia.EntityManagement;
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// Entity manager for the map, with its own copy of the grid constants and conversions.
	/// </summary>
	public class MapCtrl : EntityManager
	{
		public static readonly Vector2 TILE_SIZE = new Vector2(0.5f, 0.25f);

		// Compiler word : "Based on the grid size defined by TILE_SIZE we have a corespoding half size width and height."
		public static readonly float TILE_HALF_WIDTH = TILE_SIZE.x * 0.5f;
		public static readonly float TILE_HALF_HEIGHT = TILE_SIZE.y * 0.5f;

		// Compiler word : "Based on chosen isometric projection we can create a ratio that shifts the value from Y(vertical) axis to Z(depth) axis".
		public static readonly float Y_TO_Z_AXIS_RATIO = 1 / TILE_HALF_HEIGHT;
		
		public static GestureConfig GestureConfig { get
			{
				// Falls back to a default GestureConfig when none is loaded from resources, so
				// callers never get null.
				GestureConfig gestureConfig = BeldabexResources.GestureConfig;
				if (gestureConfig == null)
					gestureConfig = new GestureConfig();
				return gestureConfig;
			} 
		}

		/// <summary>
		/// Method that maps the cartesian coordinates on isometric grid to the world space. Moving along x or y axis will translate to diagonal movement in isometric grid.
		/// </summary>
		/// <param name="coordinate">Represents x and y coordinates of a cell in a cartesian space.</param>
		/// <returns>Represents translated coordinates on isometric grid.</returns>
		public static Vector2 CartesianToIsographicCoord(Vector2 coordinate)
		{
			Vector2 v = new Vector2();
			v.x = (Mathf.Round(coordinate.x) - Mathf.Round(coordinate.y)) * TILE_HALF_WIDTH;
			v.y = (Mathf.Round(coordinate.x) + Mathf.Round(coordinate.y)) * TILE_HALF_HEIGHT;
			return v;
		}

		/// <summary>
		/// Method that maps the isometric coordinates to cartesian grid.
		/// </summary>
		/// <param name="worldPoint">Represents x and y coordinates of an object located on isometric grid.</param>
		/// <returns>Represents cartesian value of the object.</returns>
		public static Vector2 IsographicToCartesianCoords(Vector2 worldPoint)
		{
			Vector2 v = new Vector2();
			v.x = Mathf.Round((worldPoint.x / TILE_HALF_WIDTH + worldPoint.y / TILE_HALF_HEIGHT) * 0.5f);
			v.y = Mathf.Round((worldPoint.y / TILE_HALF_HEIGHT - worldPoint.x / TILE_HALF_WIDTH) * 0.5f);
			return v;
		}

		/// <summary>
		/// Method that creates the new position for an object by syncing the z axis value with it's vertical value. 
		/// Thanks to that, it's possible to mimic 3D type of hierarchical overlapping with sprites which are all on the same Z axis but are treated accordinglu to their Y coordinate.
		/// </summary>
		/// <param name="position">Represents previous position for a traslating object.</param>
		/// <returns>Represents the new position for a translating object.</returns>
		public static Vector3 SyncZAxis(Vector3 position)
		{
			// Moving up the screen raises z, which pushes a sprite back so lower sprites draw over
			// it.
			return new Vector3(position.x, position.y, position.y * Y_TO_Z_AXIS_RATIO);
		}

		[SerializeField]
		List<MapEntityCtrl> m_initialEntities = new List<MapEntityCtrl>();

		/// <summary>
		/// Entities set in the inspector are registered once at start and survive Unload.
		/// </summary>
		void Start()
		{
			int entitiesCount = m_initialEntities.Count;
			for (int i = 0; i < entitiesCount; i++)
				AddEntity(m_initialEntities[i]);
		}

		void Update()
		{
			UpdateEntities(Time.deltaTime);
		}

		public MapEntityCtrl CreateMapEntity(MapEntityEntry entryData)
		{
			return CreateMapEntity(entryData.ID);
		}

		public MapEntityCtrl CreateMapEntity(string id)
		{
			var productView = MapEntityFactory.Instance.CreateEntity(id).GetConstructedEntity();
			// An entity the manager refuses to add is returned as null and is not parented to the
			// map.
			productView = AddEntity(productView) ? productView : null;
			if (productView != null)
				productView.transform.SetParent(this.transform);
			return productView;
		}

		public void DestroyMapEntity(MapEntityCtrl entity)
		{
			RemoveEntity(entity);
			Destroy(entity.gameObject);
		}

		/// <summary>
		/// Destroys every entity that was not in the initial list, then runs one zero-time update.
		/// </summary>
		public void Unload()
		{
			for (int i = 0; i < m_entities.Count; i++)
			{
				var entity = (MapEntityCtrl)m_entities[i];

				if (!m_initialEntities.Contains(entity))
				{
					DestroyMapEntity(entity);
					RemoveEntity(entity);
				}
			}

			UpdateEntities(0.0f);
		}
	}
}
