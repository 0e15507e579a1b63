using Beldabex;
using Alvotia;
using Alvotia.Inventory;
using UnityEngine;

/// <summary>
/// The Greenhouse's world behavior.
/// 
/// -Currently just controls the updating of the planter.
/// </summary>
public class GreenHouseWorldView : MonoBehaviour
{
	[SerializeField]
	FlowerPathCatalog m_catalog;

	[SerializeField]
	GreenhousePlanterView[] m_planters;

	Player m_player;

	/// <summary>
	/// Use this for initialization
	/// </summary>
	protected void Start()
	{
		m_player = PlayerManager.Instance.CurrentPlayer;
		m_player.Greenhouse.InventoryChangedSizeEvent += OnInventoryMaxChanged;
		m_player.Greenhouse.InventoryUpdatedEvent += OnInventoryChanged;

		UpdatePlanterCount();
	}

	/// <summary>
	/// Updates the planters based on the count in the greenhouse inventory.
	/// Callback for whenever the greenhouse inventory gets updated.
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="count">Count.</param>
	/// <param name="origin">Origin.</param>
	/// <param name="inventory">Inventory.</param>
	public void OnInventoryChanged(string id, int count, GameObject origin, Inventory<GreenhouseItemData> inventory)
	{
		UpdatePlanterCount();
	}

	public void OnInventoryMaxChanged(long size, FixedSizeInventory<GreenhouseItemData> inventory)
	{
		UpdatePlanterCount();
	}

	/// <summary>
	/// Updates the planter display.
	/// </summary>
	void UpdatePlanterCount()
	{
		// Number of planters to plant, truncated, e.g. 5 planters, size 40, 17 items: 5/40*17 =
		// 2.125 → 2.
		float per = (int)((float)m_planters.Length / (float)m_player.Greenhouse.Size * m_player.Greenhouse.ItemCount);

		bool isPlanted = false;
		for (int i = 0; i < m_planters.Length; i++)
		{
			if (per > 0)
			{
				isPlanted = true;
				per--;
			}
			else
			{
				isPlanted = false;
			}
			
			// The first planter shows a plant whenever the greenhouse holds anything, even when
			// the scaled count rounds down to zero.
			if (m_player.Greenhouse.ItemCount > 0 && i == 0)
			{
				isPlanted = true;
			}

			if(m_planters[i] != null)
			{
				// Each planter's first child is the plant object that gets toggled.
				var plantObj = m_planters[i].transform.GetChild(0).gameObject;
				plantObj.SetActive(isPlanted);
			}
		}
	}
}
