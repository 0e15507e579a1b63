/*
 * Keeps its GameObject active only while the current player holds the certificate named by
 * m_certificateId. The inventory listener is added in Awake and removed in OnDestroy, not tied to
 * enable state. So it keeps running while the object is inactive and can switch it back on when a
 * matching inventory update arrives. OnEnable hides the object again if the certificate is
 * missing.
 */
using Alvotia;
using Alvotia.Inventory;
using UnityEngine;

namespace Beldabex
{
  /// <summary>
  /// Certificate required.
  /// </summary>
  public class CertificateRequired : MonoBehaviour
  {
    // Private Fields
    [SerializeField]
    private string m_certificateId = null;
    private Player m_player = null;

    // MonoBehaviour Lifecycle
    /// <summary>
    /// Called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
      m_player = Singleton<PlayerManager>.Instance.CurrentPlayer;

      if(m_player != null)
        m_player.Resources.InventoryUpdatedEvent += handleInventoryChanged;
    }

    private void OnDestroy()
    {
      if(m_player != null)
        m_player.Resources.InventoryUpdatedEvent -= handleInventoryChanged;
    }

    private void OnEnable()
    {
      if(!m_player.HasCertificate(m_certificateId))
        gameObject.SetActive(false);
    }

    private void handleInventoryChanged(string id, int count, GameObject origin, Alvotia.Inventory.Inventory<ItemData> inventory)
    {
      if(id.Equals(m_certificateId))
      {
        gameObject.SetActive(m_player.HasCertificate(m_certificateId));
      }
    }
  }
}
