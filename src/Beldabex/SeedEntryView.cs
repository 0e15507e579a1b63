/*
 * One row of the seed list. UpdateView copies a seed's ID, name, four stats, terrain and rarity
 * into its text fields and rating widget. OnSelected raises ViewSelectedEvent with this row, so
 * the list can read m_ID.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	public class SeedEntryView : MonoBehaviour
	{
		public Text m_nameTxt;
		public Text m_longevityValTxt;
		public Text m_fragranceValTxt;
		public Text m_brillianceValTxt;
		public Text m_presenceValTxt;
		public Text m_terrainTxt;
		public RatingView m_ratingView;

		/// <summary>
		/// Empty until UpdateView runs; the list reads it when this row is selected.
		/// </summary>
		public string m_ID = string.Empty;
	
		void Start ()
		{
	
		}
	
		void Update ()
		{
	
		}

		public void UpdateView(SeedEntry_Depricated seedData)
		{
			m_ID = seedData.ID;
			m_nameTxt.text = seedData.Name;
			
			m_longevityValTxt.text = seedData.Longevity.ToString();
			m_fragranceValTxt.text = seedData.Fragrance.ToString();
			m_brillianceValTxt.text = seedData.Brilliance.ToString();
			m_presenceValTxt.text = seedData.Presence.ToString();

			UpdateTerrainText(seedData.TerrainType);
			
			// Rarity is shown through the rating widget, not as text.
			m_ratingView.UpdateRating(seedData.Rarity);
		}

		private void UpdateTerrainText(SeedEntry_Depricated.Terrain terrain)
		{
			string text = string.Empty;

			// Each flag set in the mask appends its label. Soil|Water (9) yields "| soil || water
			// |", Undefined (0) yields empty text, and Universal contains all four bits, so it
			// shows every label.
			if ((terrain & SeedEntry_Depricated.Terrain.Soil) > 0)
				text += "| soil |";
			if ((terrain & SeedEntry_Depricated.Terrain.Sand) > 0)
				text += "| sand |";
			if ((terrain & SeedEntry_Depricated.Terrain.Rock) > 0)
				text += "| rock |";
			if ((terrain & SeedEntry_Depricated.Terrain.Water) > 0)
				text += "| water |";

			m_terrainTxt.text = text;
		}
		
		#region event
		
		/// <summary>
		/// Does nothing when there are no subscribers.
		/// </summary>
		public void OnSelected()
		{
			if (ViewSelectedEvent != null)
			{
				ViewSelectedEvent.Invoke(this);
			}
		}
		
		public delegate void ViewSelectedHandler(SeedEntryView seedEntryView);
		
		public event ViewSelectedHandler ViewSelectedEvent;

		#endregion
	}
}
