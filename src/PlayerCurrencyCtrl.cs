using UnityEngine;
using UnityEngine.UI;
using Beldabex;
using Alvotia;

/// <summary>
/// Shows gem, coin and key counts, refreshing on single-item updates and on full inventory resets.
/// </summary>
public class PlayerCurrencyCtrl : PlayerCharCtrl
{
    // Constants for resource names
    private const string GEMS = "gems";
    private const string COINS = "coins";
    private const string KEYS = "keys";

    // Resource labels
    [SerializeField] private Text m_gems = null;
    [SerializeField] private Text m_coins = null;
    [SerializeField] private Text m_keys = null;

    /// <summary>
    /// Use to prime values
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Both handlers are subscribed here and removed in OnDestroy.
        m_resource.InventoryResetEvent += ResetVals;
        m_resource.InventoryUpdatedEvent += UpdateVals;

        // Primes labels immediately, since no event fires for the values already held.
        ResetVals(m_resource);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_resource != null)
        {
            m_resource.InventoryResetEvent -= ResetVals;
            m_resource.InventoryUpdatedEvent -= UpdateVals;
        }
    }
    
    /// <summary>
    /// Switch on string to update value
    /// </summary>
    /// <param name="id"></param>
    /// <param name="count"></param>
    /// <param name="origin"></param>
    /// <param name="inv"></param>
    private void UpdateVals(string id, int count, UnityEngine.GameObject origin, Alvotia.Inventory.Inventory<Alvotia.Inventory.ItemData> inv)
    {
        // Ids other than gems, coins and keys are ignored.
        switch(id)
        {
            case GEMS:
                m_gems.text = count.ToString();
                break;

            case COINS:
                m_coins.text = count.ToString();
                break;

            case KEYS:
                m_keys.text = count.ToString();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Repopulate all values
    /// </summary>
    /// <param name="inv"></param>
    private void ResetVals(Alvotia.Inventory.Inventory<Alvotia.Inventory.ItemData> inv)
    {
        // A failed lookup is shown as the value TryGetCount writes to its out parameter, so a
        // missing item does not keep the previous item's count.
        int count = 0;
        // GEMS
        inv.TryGetCount(GEMS, out count);
        m_gems.text = count.ToString();
        // COINS
        inv.TryGetCount(COINS, out count);
        m_coins.text = count.ToString();
        // KEYS
        inv.TryGetCount(KEYS, out count);
        m_keys.text = count.ToString();
    }

}
