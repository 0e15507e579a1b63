/*
 * Shows seeds as a scroll list. Each refresh destroys the rows under the content transform, then
 * creates one prototype row per entry, fills it and subscribes to its selection. A row's selection
 * is raised again as SeedSelectedEvent with that seed's ID, which the controller handles.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Beldabex
{
	public class SeedCatalogueView : MonoBehaviour
	{
		[SerializeField] private RectTransform m_content;
		[SerializeField] private GameObject m_packagePrototype;

		// Use this for initialization
		void Start ()
		{
			
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void UpdateSeedData(List<SeedEntry_Depricated> seedData)
		{
			RefreshScrollview(seedData);
		}

		protected virtual void RefreshScrollview(List<SeedEntry_Depricated> seedData)
		{
			// The count is read once. Destroy only takes effect at the end of the frame, so the
			// children and their indexes stay valid during the loop.
			int count = m_content.transform.childCount;
			for (int i = 0; i < count; ++i)
			{
				Transform childTransform = m_content.transform.GetChild(i);
				Destroy(childTransform.gameObject);
			}			
			
			PopulateScrollview(seedData);
		}
		
		protected virtual void PopulateScrollview(List<SeedEntry_Depricated> seedData)
		{
			foreach (var seedEntry in seedData)
			{
				// The prototype must carry a SeedEntryView component.
				GameObject seedEntryGO = GameObject.Instantiate(m_packagePrototype);

				var seedEntryView = seedEntryGO.GetComponent<SeedEntryView>();
				seedEntryView.UpdateView(seedEntry);
				seedEntryView.ViewSelectedEvent += OnSeedSelected;
				// Passing false keeps the row's local layout instead of preserving its world
				// position.
				seedEntryGO.transform.SetParent(m_content.transform, false);
			}
		}

		protected virtual void OnSeedSelected(SeedEntryView view)
		{
			FireSeedSelectedEvent(view.m_ID);
		}

		#region Selected Event

		public delegate void SeedSelectedHandler(string seedID);

		public event SeedSelectedHandler SeedSelectedEvent;

		private void FireSeedSelectedEvent(string id)
		{
			if (SeedSelectedEvent != null)
			{
				SeedSelectedEvent.Invoke(id);
			}
		}

		#endregion
	}
}
