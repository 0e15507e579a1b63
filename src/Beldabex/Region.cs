/*
 * Holds a region's owned flag and its list of cells. PopulateData reads a SimpleJSON node with
 * "owned" and a "cells" array, building each cell through CellFactory with this region as parent.
 * BuyRegion marks the region owned and unlocks each cell. In the editor, SyncRegion rebuilds the
 * list from child CellCtrl components and re-links each cell to this region.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using Alvotia.DataManagement;

namespace Beldabex
{
    public class Region : MonoBehaviour
    {
		[SerializeField]
		protected bool m_isOwned = true;

        [SerializeField]
        protected List<CellCtrl> m_cells = new List<CellCtrl>();

		public bool Owned {
			get{ return m_isOwned; }
			private set { m_isOwned = value; }
		}

		public List<CellCtrl> Cells {
			get{ return m_cells; }
			private set { m_cells = value; }
		}

		public void PopulateData(JSONNode json)
		{
            Debug.Log("Region.PopulateData: Started");
			Owned = json["owned"].AsBool;

			JSONArray cellData = json["cells"].AsArray;
            Debug.Log("Region.PopulateData: Create cells");
            foreach (JSONNode node in cellData.Childs)
			{
				CellCtrl cell = CellFactory.Build()
					.FromRegion(this)
					.WithData(node)
					.Get();
				
				// Cells are appended, so any already in the list are kept.
				Cells.Add(cell);
			}
            Debug.Log("Region.PopulateData: Finished");
		}

		/// <summary>
		/// Buys the region.
		/// </summary>
		public void BuyRegion()
		{
			Owned = true;

			foreach (CellCtrl cell in Cells) {
				cell.OnUnlock();
			}
		}

		/// <summary>
		/// Copy editor changes to actual data
		/// </summary>
		public void SyncRegion()
		{
			// Outside the editor this does nothing.
			if(Application.isEditor) {
				m_cells.Clear();
				
				// By default this collects only active child cells, and the list is rebuilt in
				// hierarchy order.
				CellCtrl[] components = GetComponentsInChildren<CellCtrl>();
				foreach (CellCtrl cell in components)
				{
					m_cells.Add(cell);
					if (cell.Data != null){
						cell.Data.ParentRegion = this;
					}

					cell.SyncCell();
				}
			}
		}
        

    }//CLASS

}//NAMESPACE
