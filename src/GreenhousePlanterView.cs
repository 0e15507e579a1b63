/*
 * Spawns and replaces flower visuals in a greenhouse planter. A flower id, picked at random from
 * the catalogue, is turned into resource paths by the path catalog. Foliage is created under a
 * single root and one over-world flower under each slot transform, replacing what was there. The
 * planter is shown and hidden by switching its GameObject on and off.
 */
using UnityEngine;

public class GreenhousePlanterView : MonoBehaviour
{
	[SerializeField]
	private Transform m_flowerRoot;

	[SerializeField]
	private Beldabex.FlowerPathCatalog m_flwrPathCat;

	[SerializeField]
	private Transform[] m_flowers;

	private string m_currentFlwrID = string.Empty;

	private void AddCluster()
	{
		// Only the first child is removed. Destroy is deferred until the end of the frame, so the
		// old object still exists while the new one is added.
		if(m_flowerRoot.childCount > 0)
		{
			GameObject.Destroy(m_flowerRoot.GetChild(0).gameObject);
		}

		string path = m_flwrPathCat.GetPath(m_currentFlwrID, Beldabex.FlowerPathCatalog.FlowerResourceType.Foliage); 
		if(path != string.Empty)
		{
			Transform flowerFoliage = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(path).transform;
			if(flowerFoliage != null) {
				flowerFoliage.SetParent(m_flowerRoot);
				// The small forward offset keeps the foliage from sitting exactly on the root's
				// plane; CreateFoliage uses a slightly larger offset.
				flowerFoliage.localPosition = Vector3.forward * 0.0001f;
				flowerFoliage.localScale = Vector3.one;
			}
			else {
				Debug.LogError("Foliage not found!");
			}
		}
	}

	private void AddFlowers()
	{
		// Destroy flowers
		for (int i = 0; i < m_flowers.Length; i++) 
		{
			// Each slot must already have a child, since GetChild(0) throws on an empty transform.
			GameObject.Destroy(m_flowers [i].GetChild(0).gameObject);
		}

		string path = m_flwrPathCat.GetPath(m_currentFlwrID, Beldabex.FlowerPathCatalog.FlowerResourceType.OverWorld); 
		if(path != string.Empty)
		{
			Transform flowerFoliage = null;

			for (int i = 0; i < m_flowers.Length; i++) 
			{
				flowerFoliage = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(path).transform;
				if(flowerFoliage != null) {
					flowerFoliage.SetParent(m_flowers[i]);
					flowerFoliage.localPosition = Vector3.zero;
					flowerFoliage.localScale = Vector3.one;
				}
				else {
					Debug.LogError("World Storage flower not found!");
				}
			}
		}
	}

	private void CreateFoliage()
	{
		if(m_flowerRoot.childCount > 0)
		{
			GameObject.Destroy(m_flowerRoot.GetChild(0).gameObject);
		}

		string path = m_flwrPathCat.GetPath(m_currentFlwrID, Beldabex.FlowerPathCatalog.FlowerResourceType.Foliage); 

		if(path != string.Empty)
		{
			Transform flowerFoliage = Alvotia.ResourceManagement.ResourceManager.Inventory.CreateResourceAtPath(path).transform;
			if(flowerFoliage != null) {
				flowerFoliage.SetParent(m_flowerRoot);
				flowerFoliage.localPosition = Vector3.forward * 0.00015f;
				flowerFoliage.localScale = Vector3.one;
			}
			else {
				Debug.LogError("Foliage not found!");
			}
		}
	}

	private void RandomizeFlowerID()
	{
		// Random.Range with int arguments excludes the upper bound. With 3 entries, idToPick is 0,
		// 1 or 2 and the loop stops at that entry; an empty catalogue leaves the id unchanged.
		int idToPick = Random.Range(0, Beldabex.BeldabexResources.FlowerCatalogue.Values.Count);
		int counter = 0;
		foreach(Beldabex.FlowerEntry entry in Beldabex.BeldabexResources.FlowerCatalogue.Values)
		{
			if(counter == idToPick) 
			{
				m_currentFlwrID = entry.ID;
				break;
			} 
			else 
			{
				counter++;
			}
		}
	}

	public void RemoveFoliage()
	{
		// Hides the whole planter instead of destroying the spawned foliage.
		gameObject.SetActive(false);
	}

	public void EnablePlanter()
	{
		gameObject.SetActive(true);
	}
		
}
