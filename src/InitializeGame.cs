/*
 * Logs the manifest's life cycle and exposes handlers that trigger a manifest check or invalidate
 * the manifest. Start subscribes to the check-started and check-completed events, logs the current
 * manifest as JSON and registers two user types. Update shows the server timestamp once one is
 * known.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalnodor.Libraries.Magic;
using TinyJSON;
using UnityEngine.UI;

public class InitializeGame : MonoBehaviour
{
    public Text timestampLabel;

	// Use this for initialization
	public void Start () {
        
        Manifest.Instance.ManifestCheckInitiated += this.ManifestCheckInitiated;
        Manifest.Instance.ManifestCheckCompleted += this.UpdateValuesFromManifest;

        Debug.Log ("Current Manifest:\n" + ManifestAsString ());
        
        Manifest.Instance.AddUserType("UserTypeA");
        Manifest.Instance.AddUserType("UserTypeC");
	}
    
    public void ManifestCheckInitiated(Manifest manny)
    {
        Debug.Log("Manifest check initiated!");
    }

    public void UpdateValuesFromManifest(Manifest manny, bool error, string errorReason, bool manifestChanged)
    {
        if (error)
        {
            Debug.Log("Manifest check failed with error: " + errorReason);
        }
        else
        {
            Debug.Log("Manifest check completed! Changed: " + manifestChanged + "\n" + ManifestAsString());
        }
    }

    public void DownloadManifest()
    {
        Manifest.Instance.CheckForUpdate();
    }

    public void InvalidateManifest()
    {
        Manifest.Instance.InvalidateManifest();
    }

    string ManifestAsString()
    {
        // Called with no path keys, as the other screens do when they log the full manifest; the
        // result is then dumped as JSON.
        var m = Manifest.Instance.GetValue<Dictionary<string, object>>(null);
        var json = TinyJSON.JSON.Dump(m);
        return json;
    }
    
    // Update is called once per frame
	void Update () 
    {
        // The label is left untouched until the manifest reports a server timestamp.
        if (Manifest.Instance.currentServerTimestamp.HasValue)
        {
            timestampLabel.text = "Timestamp:  " + Manifest.Instance.currentServerTimestamp.Value.ToString();
        }
	}
}
