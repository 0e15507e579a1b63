/*
 * Keeps per-cell state for a grid path search: the distance so far, the estimated distance left, a
 * parent link and the open or closed status. GetTraversableNeighbours opens or reparents
 * neighbouring cells, and Reset clears the state between searches.
 */
namespace Beldabex
{
    using UnityEngine;
    using System.Collections.Generic;

    public class CellPathfinding : MonoBehaviour
    {
        public float DistanceTravelled = 0.0f;
        public float DistanceLeft = 0.0f;
        public CellPathfinding Parent = null;
        public CellData Data;
        public PathfindingState State = PathfindingState.Untested;

        public float TotalDistance
        {
            get
            {
                return DistanceTravelled + DistanceLeft;
            }
        }

        private void Start()
        {
            // Data is only set here, so GetTraversableNeighbours fails if it is called before
            // Start.
            Data = gameObject.GetComponent<CellData>();
        }

        public void Reset()
        {
            DistanceTravelled = 0f;
            DistanceLeft = 0f;
            State = PathfindingState.Untested;
            Parent = null;
        }

        public List<CellCtrl> GetTraversableNeighbours()
        {
            List<CellCtrl> adjacentPositions = new List<CellCtrl>();
            foreach(CellCtrl border in Data.borders)
            {
                if(border == null)
                {
                    continue;
                }

                if(!border.Data.IsFree)
                {
                    continue;
                }

                if(border.Path.State == PathfindingState.Closed)
                {
                    continue;
                }

                // Each step costs 1, and an open neighbour is reparented only on a strictly
                // shorter route. Example: if this cell is at 3 and the neighbour at 5, the new
                // cost is 4, so the neighbour is reparented; a neighbour already at 4 is left
                // alone. The distances themselves are not written here.
                if(border.Path.State == PathfindingState.Open)
                {
                    float distance = 1.0f;
                    float newDistance = DistanceTravelled + distance;
                    if(newDistance < border.Path.DistanceTravelled)
                    {
                        border.Path.Parent = this;
                        adjacentPositions.Add(border);
                    }
                }
                else
                {
                    // Untested neighbours are opened with this cell as their parent.
                    border.Path.Parent = this;
                    border.Path.State = PathfindingState.Open;
                    adjacentPositions.Add(border);
                }
            }
            return adjacentPositions;
        }
    }
}
