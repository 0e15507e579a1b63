/*
 * Finds cell paths over the Map on the same GameObject, which is fetched in Start. FindPath resets
 * each cell's path state, storing distances from the start and to the target. It then runs a
 * depth-first Search that tries neighbours in order of TotalDistance, follows Parent links back
 * from the end and reverses them. Wander tries shuffled free nearby cells until one yields a path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Beldabex
{
	public class MapPathfinding : MonoBehaviour
	{
		private Map m_map;

		void Start()
		{
			m_map = gameObject.GetComponent<Map>();
		}

		public List<CellCtrl> Wander(CellCtrl currentCell, int distance)
		{
			if (m_map == null)
				return new List<CellCtrl>();

			var randomPath = m_map.MapCells().Where(c =>
			{
				CellData endCellData = c.Data;
				CellData currentCellData = currentCell.Data;
				// Both axes must differ by less than distance; for distance 3 around (5, 5) that
				// means the free cells from (3, 3) to (7, 7).
				return Mathf.Abs(currentCellData.Coord.x - endCellData.Coord.x) < distance
					&& Mathf.Abs(currentCellData.Coord.y - endCellData.Coord.y) < distance
					&& endCellData.IsFree;
			}).ToList();

			randomPath.Shuffle();

			foreach (var cell in randomPath)
			{
				var path = FindPath(currentCell, cell);

				if (path.Count > 0)
					return path;
			}


			return new List<CellCtrl>();
		}

		bool Search(CellCtrl current, CellCtrl end)
		{
			current.Path.State = PathfindingState.Closed;
			var neighbours = current.Path.GetTraversableNeighbours();

			neighbours.Sort((a, b) => a.Path.TotalDistance.CompareTo(b.Path.TotalDistance));

			foreach (var neighbour in neighbours)
			{
				if (neighbour == end)
				{
					//found target
					return true;
				}

				if (Search(neighbour, end))
				{
					return true;
				}
			}
			return false;
		}

		public List<CellCtrl> FindPath(CellCtrl current, CellCtrl end)
		{
			CellData begin = current.Data;
			CellData target = end.Data;
			foreach (var cell in m_map.MapCells())
			{
				cell.Path.Reset();
				cell.Path.DistanceTravelled = Vector2.Distance(cell.Data.Coord, begin.Coord);
				cell.Path.DistanceLeft = Vector2.Distance(cell.Data.Coord, target.Coord);
			}

			List<CellCtrl> path = new List<CellCtrl>();

			if (Search(current, end))
			{
				// Stops at the first cell with no Parent and leaves that cell out; if the search
				// fails the list stays empty.
				for (CellCtrl c = end; c.Path.Parent != null; c = c.Path.Parent.GetComponent<CellCtrl>())
				{
					path.Add(c);
				}

				path.Reverse();
			}

			return path;
		}
	}
}
