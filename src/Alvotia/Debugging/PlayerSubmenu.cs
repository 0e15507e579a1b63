/*
 * Debug panel for the local player. It shows level, experience and three resource counts, and
 * offers actions to log out, unlock content, change experience or resources, and reset parts of
 * the player. Initialize waits one frame, then subscribes to experience and inventory events and
 * pushes the current values into the labels. A resource button starts a coroutine for that
 * resource: it applies one step and saves, then keeps adding a multiplied step every frame until
 * EndRoutine stops it. Several actions save the player afterwards.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Alvotia.Progression.Experience;
using Alvotia.RestfulService;
using Alvotia.SceneManagement;


namespace Alvotia.Debugging
{
	public class PlayerSubmenu : MonoBehaviour
	{
		[SerializeField]
		protected Text m_levelTxt;

		[SerializeField]
		protected Text m_xpTxt;

		[SerializeField]
		protected Text m_targetXpTxt;

		[SerializeField]
		protected Text m_gemsTxt;

		[SerializeField]
		protected Text m_coinsTxt;

		[SerializeField]
		protected Text m_keysTxt;

		[Header("Tutorial")]
		[SerializeField]
		protected Beldabex.BeldabexTutorialManager m_tutorialManager;

		///<summary>The amount each gem button press increments.</summary>
		[SerializeField]
		protected int m_gemIncrement = 10;

		///<summary>The amount each coin button press increments.</summary>
		[SerializeField]
		protected int m_coinIncrement = 10;

		///<summary>The amount each key button press increments.</summary>
		[SerializeField]
		protected int m_tokenIncrement = 10;

		///<summary>The multiplier to increment values a auto incrementing resource buttons are pressed and held.</summary>
		[SerializeField]
		protected int m_resourceIncrementMultiplier = 5;

		/// <summary>
		/// Maps the resource IDs seen in inventory events to their labels. OnResourceChanged
		/// ignores IDs that are not listed here.
		/// </summary>
		private Dictionary<string, Text> m_resourceValues = new Dictionary<string, Text>();

		///<summary>Scene name the player will be redirected to after the reset player is called.</summary>
		[SerializeField]
		protected string m_tutorialScene = "FlowerShopScene";
	
		///<summary>Holds the subroutine for each resource </summary>
		private Dictionary<string, Coroutine> m_resources = new Dictionary<string, Coroutine>();


		private void Start()
		{
			// The coroutine yields before doing anything, so its body runs only after the labels
			// below are registered.
			StartCoroutine(Initialize());

			m_resourceValues.Add("gems", m_gemsTxt);
			m_resourceValues.Add("coins", m_coinsTxt);
			m_resourceValues.Add("tokens", m_keysTxt);
		}

		private IEnumerator Initialize()
		{
			// The one-frame delay means the dictionary filled in Start is ready before the initial
			// OnResourceChanged calls run.
			yield return null;

			Beldabex.PlayerManager.Instance.LocalPlayer.Experience.ExperienceGainedEvent += OnExperienceGained;
			Beldabex.PlayerManager.Instance.LocalPlayer.Experience.LevelReachedEvent += OnLevelReached;
			
			// Called once directly, with zero gain, to fill the labels with the current values.
			OnExperienceGained(Beldabex.PlayerManager.Instance.LocalPlayer.Experience, 0, null);

			Beldabex.PlayerManager.Instance.LocalPlayer.Resources.InventoryUpdatedEvent += OnResourceChanged;

			// Seeds each label with its current count. The handler does not use the null origin or
			// inventory.
			OnResourceChanged("gems", Beldabex.PlayerManager.Instance.LocalPlayer.Resources.GetCount("gems"), null, null);
			OnResourceChanged("coins", Beldabex.PlayerManager.Instance.LocalPlayer.Resources.GetCount("coins"), null, null);
			OnResourceChanged("tokens", Beldabex.PlayerManager.Instance.LocalPlayer.Resources.GetCount("tokens"), null, null);
		}

		public void OnExperienceGained(ExperienceManager<Beldabex.BeldabexLevelData> manager, int experienceGained, GameObject origin)
		{
			UpdateXpViews(manager);
		}

		public void OnLevelReached(ExperienceManager<Beldabex.BeldabexLevelData> manager, Beldabex.BeldabexLevelData levelData, Dictionary<string, StateData> stateDiff)
		{
			UpdateXpViews(manager);
		}

		private void UpdateXpViews(ExperienceManager<Beldabex.BeldabexLevelData> manager)
		{
			// A null manager leaves all labels unchanged, and each missing label is skipped.
			if(manager == null) 
				return;

			if(m_levelTxt != null) {
				m_levelTxt.text = manager.Level.ToString();
			}

			if(m_xpTxt != null) {
				m_xpTxt.text = manager.Experience.ToString();
			}

			if(m_targetXpTxt != null) {
				m_targetXpTxt.text = manager.ExperienceTarget.ToString();
			}
		}





		public bool IsResetting { get; private set; }

		public void OnReturnToLoginSelected()
		{
			// Ignored while a scene load is under way.
			if(IsResetting || SceneManager.Instance.IsLoadingScene)
				return;

			if(Social.SocialManager.Instance.IsLoggedIn) {
				Social.SocialManager.GetInstance<Beldabex.BeldabexSocialManager>().ForceLogOut();
			}

			// Clears stored user data and the install ID before switching to the splash scene
			// behind a loading prefab.
			UserData.Clear();
			ServiceSession.ServiceConfigs.InstallID = string.Empty;

			SceneManager.Instance.SwitchScene("SplashScene", 
					ResourceManagement.ResourceManager.Inventory.GetResourceAtPath ("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"),
					true);

			// Close debug menu.
			Debugging.DebugMenu debugMenu = FindObjectOfType<Debugging.DebugMenu>();
			// Two back steps pop two levels off the debug menu's submenu stack.
			if(debugMenu != null) {
				debugMenu.OnBackSelected();
				debugMenu.OnBackSelected();
			}
		}

		public void OnClearCustomContent()
		{
			Beldabex.Player localPlayer = Beldabex.PlayerManager.Instance.LocalPlayer;

			// Marked dirty, but no save is made here.
			localPlayer.ClearCustomContent();				
			localPlayer.MarkComponentDirty(Beldabex.Player.PlayerComponent.CustomContent);
		}

		/// <summary>
		/// Applies the state diff between the player's current level data and the level data for
		/// 1000. Then it marks every catalogue flower as purchased in the greenhouse, marks four
		/// components dirty and saves.
		/// </summary>
		public void OnUnlockEverythingSelected()
		{
			Beldabex.Player localPlayer = Beldabex.PlayerManager.Instance.LocalPlayer;

			// Get max level data.
			Beldabex.BeldabexLevelData maxLevelData = localPlayer.Experience.GetLevelData(1000);

			// Get current Level data.
			Beldabex.BeldabexLevelData playerLevelData = localPlayer.Experience.LevelData;

			// Get diff state data.
			Dictionary<string, StateData> stateDiff = LevelDataMergeTool.CreateStateDiff(playerLevelData.StateData, maxLevelData.StateData);

			// Apply state diff.
			Beldabex.PlayerStateMergeTool.ApplyDiffToPlayer(localPlayer, stateDiff);


			foreach(Beldabex.FlowerEntry flower in Beldabex.BeldabexResources.FlowerCatalogue.Values)
			{
				Inventory.InventoryEntry<Beldabex.GreenhouseItemData> entry = localPlayer.Greenhouse.GetEntry(flower.ID);

				// Flowers already owned and purchased are skipped.
				if(entry != null && entry.Data.IsPurchased) {
					continue;
				}

				// The entry is rebuilt with purchased set to true, and the previous count is added
				// back after AddEntry. E.g. an unpurchased entry holding 3 is re-added, then
				// incremented by 3.
				Beldabex.GreenhouseItemData temp = new Beldabex.GreenhouseItemData(flower.ID, flower.Tag, true);
				Inventory.InventoryEntry<Beldabex.GreenhouseItemData> itemEntry = new Inventory.InventoryEntry<Beldabex.GreenhouseItemData>(temp);

				int count = entry != null ? entry.Count : 0;

				localPlayer.Greenhouse.AddEntry(itemEntry, true, null);

				if(count > 0)
					localPlayer.Greenhouse.IncrementCount(temp.ID, count);
			}

			localPlayer.MarkComponentDirty(Beldabex.Player.PlayerComponent.Profile);
			localPlayer.MarkComponentDirty(Beldabex.Player.PlayerComponent.Inventory);
			localPlayer.MarkComponentDirty(Beldabex.Player.PlayerComponent.World);
			localPlayer.MarkComponentDirty(Beldabex.Player.PlayerComponent.GameState);

			SaveChanges();
		}

		protected void SaveChanges()
		{
			Beldabex.PlayerManager.Instance.LocalPlayer.Save();
		}

		public void OnIncrementXPSelected(float increment)
		{
			Beldabex.Player player = Beldabex.PlayerManager.Instance.LocalPlayer;
			// The float argument is truncated, e.g. 12.7 adds 12.
			player.Experience.IncrementExperience((int)increment);
			player.Save();
		}

		public void OnIncrementLevelSelected()
		{
			Beldabex.Player player = Beldabex.PlayerManager.Instance.LocalPlayer;
			// Adds ExperienceLeft truncated to int. Unlike OnIncrementXPSelected, no Save follows.
			player.Experience.IncrementExperience((int)player.Experience.ExperienceLeft);
		}

		public void OnResetXPSelected()
		{
			Beldabex.Player player = Beldabex.PlayerManager.Instance.LocalPlayer;
			player.GetComponent<Beldabex.ExperienceComponent>().Reset();
			player.Save();
		}

		public void AdjustGems(int count)
		{
			string resource = "gems";

			// A non-null value in m_resources means that resource's routine is still running, so
			// further presses are ignored until EndRoutine clears it. The amount is the step times
			// count, e.g. 10 * -1 = -10.
			if(m_resources.ContainsKey(resource)) {
				if(m_resources[resource] == null)
					m_resources[resource] = StartCoroutine(AdjustResource(resource, m_gemIncrement * count));
			}
			else {
				m_resources.Add(resource, StartCoroutine(AdjustResource(resource, m_gemIncrement * count)));
			}
		}

		public void AdjustCoins(int count)
		{
			string resource = "coins";

			if(m_resources.ContainsKey(resource)) {
				if(m_resources[resource] == null)
					m_resources[resource] = StartCoroutine(AdjustResource(resource, m_coinIncrement * count));
			}
			else {
				m_resources.Add(resource, StartCoroutine(AdjustResource(resource, m_coinIncrement * count)));
			}
		}

		public void AdjustTokens(int count)
		{
			string resource = "tokens";

			if(m_resources.ContainsKey(resource)) {
				if(m_resources[resource] == null)
					m_resources[resource] = StartCoroutine(AdjustResource(resource, m_tokenIncrement * count));
			}
			else {
				m_resources.Add(resource, StartCoroutine(AdjustResource(resource, m_tokenIncrement * count)));
			}
		}

		public void EndRoutine(string key)
		{
			// Stopping the routine ends the repeating increments. Setting the value to null lets
			// the next Adjust call start a fresh one.
			if(m_resources.ContainsKey(key) && m_resources[key] != null) {
				StopCoroutine(m_resources[key]);
				m_resources[key] = null;
			}
		}

		public void OnResetResources()
		{
			Beldabex.PlayerManager.Instance.LocalPlayer.GetComponent<Beldabex.ResourcesComponent>().Reset();
			Beldabex.PlayerManager.Instance.LocalPlayer.Save();
		}

		public void OnResourceChanged(string id, int count, GameObject origin, Alvotia.Inventory.Inventory<Inventory.ItemData> inventory)
		{
			Text txt;
			// An unknown ID leaves txt null, so nothing is updated.
			m_resourceValues.TryGetValue(id, out txt);

			if(txt != null) {
				txt.text = id + ": " + count;
			}
		}

		public void OnResetOrders()
		{
			Beldabex.PlayerManager.Instance.LocalPlayer.OrderBoard.ResetOrders();
			Beldabex.PlayerManager.Instance.LocalPlayer.Save();
		}

		/// <summary>
		/// One step is applied through IncrementCountAndClamp and saved at once. After 0.3 real
		/// seconds, the amount times m_resourceIncrementMultiplier is added every frame without
		/// saving. E.g. with the defaults, holding the gem button adds 10, then 50 per frame.
		/// </summary>
		private IEnumerator AdjustResource(string key, int count)
		{
			Beldabex.PlayerManager.Instance.LocalPlayer.Resources.IncrementCountAndClamp(key, count);
			Beldabex.PlayerManager.Instance.LocalPlayer.Save();

			// A realtime wait, so Time.timeScale does not affect the delay.
			yield return new WaitForSecondsRealtime(0.3f);

			while(true) {
				Beldabex.PlayerManager.Instance.LocalPlayer.Resources.IncrementCountAndClamp(key, count * m_resourceIncrementMultiplier);
				yield return null;
			}
		}
	}
}
