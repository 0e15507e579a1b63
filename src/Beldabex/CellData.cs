/*
 * Holds a map cell's grid coordinate, its owning region and its contents, along with the four
 * neighbour links that pathfinding walks.
 */
namespace Beldabex
{
    using UnityEngine;
    using System.Collections.Generic;
    using SimpleJSON;

    public class CellData : MonoBehaviour
    {
        public const int IDX_BORDER_TL = 0;
        public const int IDX_BORDER_TR = 1;
        public const int IDX_BORDER_BR = 2;
        public const int IDX_BORDER_BL = 3;
        /// <summary>
        /// Has four slots, indexed by the IDX_BORDER constants; a null slot means there is no
        /// neighbour there, and pathfinding skips it.
        /// </summary>
        public List<CellCtrl> borders;

        public CellData()
        {
            borders = new List<CellCtrl>
            {
                null, null, null, null
            };
        }

        private Vector2 m_coord;
        public Vector2 Coord
        {
            get
            {
                return m_coord;
            }
            set
            {
                m_coord = value;
            }
        }

        public Region ParentRegion;
        public string GroundType
        {
            get
            {
                return "Sprites/Map/grass2";
            }
        }

        public bool HasOvergrowth;

        public GameObject ContainedObject;
        /// <summary>
        /// True only when the parent region is owned and nothing occupies the cell; ParentRegion
        /// must be set or this throws.
        /// </summary>
        public bool IsFree
        {
            get
            {
                return ParentRegion.Owned && ContainedObject == null;
            }
        }
    }
}
