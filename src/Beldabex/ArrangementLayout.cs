/*
 * Holds a named snapshot of flower placements that can be captured from an arrangement and
 * replayed into one. CopyFrom reads each flower instance's data in the order of its instance id
 * list. CopyTo empties the target and re-adds every stored flower by type, position, rotation and
 * scale.
 */
using System.Collections.Generic;

namespace Beldabex
{
	public class ArrangementLayout
	{
		public string Name;

		private List<ArrangementData.FlowerData> m_flowerData = new List<ArrangementData.FlowerData>();
		
		public ArrangementLayout()
		{
			m_flowerData = new List<ArrangementData.FlowerData>();
		}

		public ArrangementLayout(string name, IEnumerable<ArrangementData.FlowerData> collection)
		{
			Name = name;
			m_flowerData = new List<ArrangementData.FlowerData>(collection);
		}
	
		public IList<ArrangementData.FlowerData> FlowerData
		{
			// Callers get a read-only wrapper, so the list changes only through CopyFrom, Clear or
			// the constructors.
			get { return m_flowerData.AsReadOnly(); }
		}

		public void CopyFrom (ArrangementData arrangement)
		{
			m_flowerData.Clear();
			
			for (int i = 0; i < arrangement.FlowerInstanceIds.Count; ++i)
			{
				m_flowerData.Add(arrangement.GetFlowerData(arrangement.FlowerInstanceIds[i]));
			}
		}

		public void CopyTo (ref ArrangementData arrangement)
		{
			arrangement.RemoveAllFlowers();
			
			for (int i = 0; i < m_flowerData.Count; ++i)
			{
				arrangement.AddFlower(m_flowerData[i].flowerTypeId, m_flowerData[i].position, m_flowerData[i].rotation, m_flowerData[i].scale);
			}
		}

		public void Clear ()
		{
			m_flowerData.Clear ();
		}
	}
}
