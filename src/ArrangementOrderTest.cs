/*
 * Builds a random arrangement order for the local player and logs it, usually triggered by the
 * Button on the same object. It gathers the arrangement types the player owns or has unlocked, and
 * narrows the available flowers to the inspector list when that list is non-empty. It then picks a
 * random type, collects its slot capacities and runs the OrderFactory builder chain, logging the
 * order and its reward values.
 */
using System.Collections.Generic;
using UnityEngine;
using Alvotia;
using Beldabex;
using WELRIVEX;
using System;
using System.Linq;
using UnityEngine.UI;

public class ArrangementOrderTest : MonoBehaviour
{
	/// <summary>
	/// Optional whitelist of flower IDs; when it is empty or null, every flower from
	/// OrderFactory.GetAvailableFlowers is kept.
	/// </summary>
	[SerializeField]
	private List<string> availableFlowers;

    // Start is called before the first frame update
    void Start()
    {
        Button button = GetComponent<Button>();
        // Without a Button the handler is not registered, but the public CreateAnArrangementOrder
        // can still be called directly.
        if (button != null)
        {
        	button.onClick.AddListener(CreateAnArrangementOrder);
        }
    }

    public void CreateAnArrangementOrder()
    {
    	OrderFactory orderFactory = new OrderFactory();
    	Beldabex.Player player = PlayerManager.Instance.LocalPlayer;
    	OrderConfigs orderConfigs = BeldabexResources.OrderConfigs;

    	//get the arrangement types unlocked for the player
    	List<ArrangementTypeEntry> unlockedTypes = new List<ArrangementTypeEntry>();
    	foreach (ArrangementTypeEntry entry in BeldabexResources.ArrangementTypeCatalog.Values)
    	{
    		int unlockLvl;
    		// A type counts as unlocked if it already sits in the player's resources or the
    		// experience system reports it unlocked.
    		if (player.Resources.Contains(entry.ID) || player.Experience.IsUnlocked(entry.ID, out unlockLvl))
    		{
    			unlockedTypes.Add(entry);
    		}
    	}

    	// Execution continues after this warning; picking from the empty list below then throws
    	// inside the try and is logged as an error.
    	if (unlockedTypes.Count == 0)
    	{
    		Debug.LogWarning("Failed to created an ArrangementOrder because no Arrangement Types have been unlocked.");
    	}

    	int score = orderConfigs.GetScore(player);
    	float coinRatio = orderConfigs.m_coinRatio;
    	float xpSwing = orderConfigs.m_rewardSwing;
    	Catalog<FlowerEntry> availableFlowers = OrderFactory.GetAvailableFlowers(player, BeldabexResources.FlowerCatalogue);
    	// Here the bare name is the local catalog and this.availableFlowers is the serialized
    	// whitelist, which the local shadows.
    	if (this.availableFlowers != null && this.availableFlowers.Count > 0)
    	{
    		List<string> keys = new List<string>(availableFlowers.Keys);
    		// Keys are copied first so entries can be removed while iterating backwards by index.
    		for (int i = availableFlowers.Count - 1; i >= 0; i--)
    		{
    			if (!this.availableFlowers.Contains(availableFlowers[keys[i]].ID))
    			{
    				availableFlowers.Remove(keys[i]);
    			}
    		}
    	}
    	try {
    		// The int overload of Random.Range excludes the upper bound, so with 3 types the index
    		// is 0, 1 or 2.
    		ArrangementTypeEntry arrangementType = unlockedTypes[UnityEngine.Random.Range(0, unlockedTypes.Count)];
    		int numberOfUpgrades = arrangementType.GetUpgradeCount(player);
    		// Capacities are the defaults followed by one entry per applied upgrade, e.g. defaults
    		// [3,5] and two upgrades with capacities 7 and 9 give [3,5,7,9].
    		List<int> capacities = new List<int>(arrangementType.DefaultCapacities);
    		for (int upgradeIndex = 0; upgradeIndex < numberOfUpgrades; upgradeIndex++)
    		{
    			capacities.Add(arrangementType.Upgrades[upgradeIndex].Capacity);
    		}
    		List<FlowerEntry> flowers = availableFlowers.Values.ToList();
	    	OrderData arrangementData = orderFactory.CreateOrder()
	    						.WithRandomTitle()
	    						.WithType(arrangementType)
	    						.WithFlowers(score, capacities, ref flowers, ref flowers)
	    						.WithRewards(coinRatio, xpSwing, BeldabexResources.EconomyConverter)
	    						.GetOrder();
	    	Debug.Log("Successfully created arrangement order: " + arrangementData.ToString());
	    	Debug.Log(string.Format(
	    		"Displayed Rewards: {0} coins, {1} xp | Bonus: {2} coins, {3} xp",
	    		arrangementData.m_rewards["coins"],
	    		arrangementData.m_rewards["xp"],
	    		arrangementData.m_rewards["coins_bonus"],
	    		arrangementData.m_rewards["xp_bonus"]));
    	} catch(Exception exception) {
    		Debug.LogError("Failed to create an order: " + exception.Message);
    	}
    }
}
