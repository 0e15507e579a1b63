/*
 * Lets the user pick a game, version and environment, and stores the choice in PlayerPrefs. The
 * games come from the manifest's app entries, each mapped to a short name plus staging and
 * production tokens for the current platform. If none are found, it falls back to the list saved
 * by the last run, then to one built-in entry. Start fills the dropdowns, each successful manifest
 * check rebuilds and saves the game list, and SetManifestButtonClicked writes out the selected
 * game's values.
 */
using UnityEngine;
using Jalnodor.Libraries.Magic;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using TinyJSON;

public class ChangeManifestScreen : MonoBehaviour
{
    public Dropdown gamesDropdown;
    public InputField versionTextField;
    public Dropdown environmentDropdown;

    /// <summary>
    /// Maps each game name to its settings under the keys shortname, devtoken and prodtoken, which
    /// SetManifestButtonClicked reads.
    /// </summary>
    Dictionary<string, Dictionary<string, string>> allGames;

	// Use this for initialization
	public void Start () 
    {
        allGames = new Dictionary<string, Dictionary<string, string>>();
        // Run once directly so the game dropdown is filled from the current manifest before any
        // check completes.
        ManifestCheckCompleted(Manifest.Instance, false, null, false);
        Manifest.Instance.ManifestCheckCompleted += this.ManifestCheckCompleted;

        this.versionTextField.text = Magic.gameVersion;

        if (PlayerPrefs.HasKey("environment"))
        {
            // Restores the environment index that SetManifestButtonClicked stored.
            this.environmentDropdown.value = PlayerPrefs.GetInt("environment");
            this.environmentDropdown.RefreshShownValue();
        }
	}

    private void ManifestCheckCompleted(Manifest manifest, bool error, string errorReason, bool manifestChanged)
    {
        if (!error)
        {
            Dictionary<string, Dictionary<string, string>> newAllGames = new Dictionary<string, Dictionary<string, string>>();
            var appInfo = manifest.GetValue<Dictionary<string, object>>(null, new string[] { "app" });
            if (appInfo != null)
            {
                string platformString = string.Empty;
                
                // Every platform other than Android, the editor included, reads the iOS entries.
                if (Application.platform == RuntimePlatform.Android)
                {
                    platformString = "Google Android";
                }
                else
                {
                    platformString = "iOS";
                }

                foreach (var appInfoEntry in appInfo)
                {
                    // Every game gets the same short name; its tokens are read from app, then the
                    // game key, then manifest, then the platform, then staging or production.
                    newAllGames.Add(appInfoEntry.Key, new Dictionary<string, string>
                    {
                        {"shortname", "mag"},
                        {"devtoken", manifest.GetValue<string>(null, "app", appInfoEntry.Key, "manifest", platformString, "staging")},
                        {"prodtoken", manifest.GetValue<string>(null, "app", appInfoEntry.Key, "manifest", platformString, "production")}
                    });
                }
            }

            // Reached when the app key is missing or holds no entries.
            if (newAllGames.Count == 0)
            {
                // Failed to get a new manifest, let's try to load the old manifest.
                var savedJson = PlayerPrefs.GetString("savedAppKeys");

                Dictionary<string, Dictionary<string, string>> savedAppKeys = null;
                if (!string.IsNullOrEmpty(savedJson))
                {
                    // The saved JSON is the one dumped below, so it decodes back into the same
                    // nested dictionary shape.
                    savedAppKeys = JSON.Load(savedJson).Make<Dictionary<string, Dictionary<string, string>>>();
                }

                if (savedAppKeys != null)
                {
                    // Successfully loaded old manifest
                    newAllGames = savedAppKeys;
                }
                else
                {
                    // Failed to load old manifest, serve up the default one (and store it for the future).

                    string devToken = string.Empty;
                    string prodToken = string.Empty;

                    if (Application.platform == RuntimePlatform.Android)
                    {
                        devToken = "ANDROID_DEV_TOKEN_PLACEHOLDER";
                        prodToken = "ANDROID_PROD_TOKEN_PLACEHOLDER";
                    }
                    else
                    {
                        devToken = "IOS_DEV_TOKEN_PLACEHOLDER";
                        prodToken = "IOS_PROD_TOKEN_PLACEHOLDER";
                    }

                    // This key matches the default name in UpdateGamesDropdown, so a first run
                    // with no stored game selects it.
                    newAllGames.Add("Magic Test App", new Dictionary<string, string>
                    {
                        {"shortname", "mag"},
                        {"devtoken", devToken},
                        {"prodtoken", prodToken}
                    });
                }
            }
            // Whichever set was chosen, whether fetched, restored or built in, is saved below, so
            // a later empty manifest finds it.
            allGames = newAllGames;

            // Save the returned data.
            var jsonString = TinyJSON.JSON.Dump(newAllGames);
            PlayerPrefs.SetString("savedAppKeys", jsonString);
            PlayerPrefs.Save();

            UpdateGamesDropdown();
        }
    }

    private void UpdateGamesDropdown()
    {
        this.gamesDropdown.ClearOptions();

        if (this.allGames != null && this.allGames.Count > 0)
        {
            var gameNames = this.allGames.Keys.ToArray();
            System.Array.Sort(gameNames);
            this.gamesDropdown.AddOptions(gameNames.ToList());
        }

        // If neither the stored name nor the default matches an option, the loop leaves the
        // dropdown value unchanged.
        string previousGame = PlayerPrefs.GetString("gameName");
        if (string.IsNullOrEmpty(previousGame))
        {
            previousGame = "Magic Test App";
        }

        for (int i = 0; i < gamesDropdown.options.Count; i++)
        {
            if (gamesDropdown.options[i].text == previousGame)
            {
                gamesDropdown.value = i;
                break;
            }
        }

        // This forces the dropdown to update the text display.
        this.gamesDropdown.RefreshShownValue();
    }

    public void SetManifestButtonClicked()
    {
        // The selected option's text is used as the key into allGames, which works because
        // UpdateGamesDropdown builds the options from those same keys.
        string newGame = this.gamesDropdown.options[this.gamesDropdown.value].text;
        PlayerPrefs.SetString("gameName", newGame);
        PlayerPrefs.SetString("gameVersion", this.versionTextField.text);
        PlayerPrefs.SetInt("environment", this.environmentDropdown.value);

        // Copies the chosen game's three settings under fixed PlayerPrefs keys, alongside the
        // name, version and environment.
        PlayerPrefs.SetString("gameID", allGames[newGame]["shortname"]);
        PlayerPrefs.SetString("devtoken", allGames[newGame]["devtoken"]);
        PlayerPrefs.SetString("prodtoken", allGames[newGame]["prodtoken"]);
        PlayerPrefs.Save();
    }

    public void ShutDownApp()
    {
        Application.Quit();
    }
}
