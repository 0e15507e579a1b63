/*
 * Builds one toggle per ad network listed in the manifest, so the user can switch each network on
 * or off for the ad API. Start builds the list from the manifest already held and subscribes, so
 * every later successful check rebuilds it; OnDestroy removes that subscription. Each toggle's
 * choice is written to PlayerPrefs and replayed on the next build, so a network switched off stays
 * off across runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Jalnodor.Libraries.Magic;
using System.Linq;
using Jalnodor.Libraries.Magic.LormeVelAdAPI;

public class AdNetworksList : MonoBehaviour
{
    public Toggle itemPrefab;
    public Transform contentParent;

    /// <summary>
    /// Holds the toggle objects made by the last rebuild, so the next rebuild can destroy them
    /// before creating new ones.
    /// </summary>
    List<GameObject> createdItems;

    // Use this for initialization
    void Start()
    {
        createdItems = new List<GameObject>();
        // Called directly so the list reflects the manifest already loaded, before any check
        // completes.
        ManifestCheckCompleted(Manifest.Instance, false, null, false);
        Manifest.Instance.ManifestCheckCompleted += this.ManifestCheckCompleted;
    }

    void OnDestroy()
    {
        Manifest.Instance.ManifestCheckCompleted -= this.ManifestCheckCompleted;
    }

    private void ManifestCheckCompleted(Manifest Manifest, bool error, string errorReason, bool manifestChanged)
    {
        if (!error)
        {
            foreach (var item in createdItems)
            {
                Destroy(item);
            }

            createdItems.Clear();

            // Networks live under lormeveladapi.networks. If that key is missing, the list stays
            // empty.
            var networks = Manifest.GetValue<Dictionary<string, object>>(null, new string[] { "lormeveladapi", "networks" });
            if (networks != null)
            {
                var networkNames = networks.Keys.ToArray();
                // Sorted so the toggles appear in alphabetical order whatever order the dictionary
                // returns its keys in.
                System.Array.Sort(networkNames);

                foreach (var network in networkNames)
                {
                    // Do not create mopub's option as we won't support turning it off.
                    if (network == "mopub")
                    {
                        continue;
                    }

                    var newItem = Instantiate(itemPrefab);
                    var label = newItem.GetComponentInChildren<Text>();
                    label.text = network;

                    string prefsKey = "adnetworkenabled-" + network;
                    // With no stored key the toggle keeps the prefab's state and the API is not
                    // called; only a stored 0 turns the network off here.
                    if (PlayerPrefs.HasKey(prefsKey))
                    {
                        bool enabled = PlayerPrefs.GetInt(prefsKey) != 0;
                        if (!enabled)
                        {
                            // Set before the listener below is attached, so this change does not
                            // write back to PlayerPrefs.
                            newItem.isOn = false;
                            LormeVelAdAPI.SetAdNetworkEnabled(network, newItem.isOn);
                        }
                    }

                    var adNetworkName = network;
                    // Copy of the network name captured by the listener below.
                    newItem.onValueChanged.AddListener((toggledOn) =>
                    {
                        LormeVelAdAPI.SetAdNetworkEnabled(adNetworkName, toggledOn);
                        PlayerPrefs.SetInt(prefsKey, toggledOn ? 1 : 0);
                        PlayerPrefs.Save();
                    });

                    newItem.transform.SetParent(contentParent);
                    createdItems.Add(newItem.gameObject);
                }
            }
        }
    }
}
