/*
 * Loads the seed catalogue from a data path when the scene starts and keeps a sortable list of its
 * entries for the view. It logs the name of any seed the view reports as selected. Sorting by a
 * stat pushes the reordered list back to the view.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beldabex
{
	public class SeedCatalogueCtrl : MonoBehaviour
	{
		public SeedCatalogueView m_view;
		private SeedCatalogue<SeedEntry_Depricated> m_catalogue = new SeedCatalogue<SeedEntry_Depricated>();
		private List<SeedEntry_Depricated> m_seedData;
		// Use this for initialization
		void Start ()
		{
			var loader = new SeedCatalogueLoader<SeedEntry_Depricated>();
			loader.m_filePath = "Data/Beldabex/Cataloging/Seeds";
			loader.Load(m_catalogue);

			// A separate list, so sorting changes display order without reordering the catalogue.
			m_seedData = new List<SeedEntry_Depricated>(m_catalogue.Values);
		OnSortSelected((int)SeedEntry_Depricated.Stat.Rarity);
			
			m_view.SeedSelectedEvent += OnSeedSelected;
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void OnSeedSelected(string ID)
		{
			Debug.LogFormat("{0} seed selected", m_catalogue[ID].Name);
		}
		
		/// <summary>
		/// The stat arrives as an int and is cast back to Stat. For example, 4 means Rarity.
		/// </summary>
		public void OnSortSelected(int seedStat)
		{
			SeedCatalogue<SeedEntry_Depricated>.SortByStat(ref m_seedData, (SeedEntry_Depricated.Stat)seedStat);
			m_view.UpdateSeedData(m_seedData);
		}

	}
}
