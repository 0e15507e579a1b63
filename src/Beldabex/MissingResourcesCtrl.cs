/*
 * Works out how much of a requested item the local player lacks, prices that shortfall in gems,
 * and shows a dialog to buy it. Each PurchaseMissingResource overload, and
 * PurchaseMissingResources for a batch, compares the player's count with the required amount. For
 * every shortfall it builds a UI element, records the entry and missing amount in
 * m_missingResources, and adds its gem cost to SupplimentCost through IncludeMissingResource, then
 * calls Show. Show either reports false to the purchase listener or pushes the dialog, hands it
 * the pending elements and subscribes to its events. On confirm the shortfall is credited and the
 * gems deducted, or the gem store opens when the wallet is short. Start must run first because it
 * creates m_missingResources.
 */
using System.Collections.Generic;

using TMPro;
using UnityEngine;
using UnityEngine.UI;


using WELRIVEX;
using Alvotia;
using Alvotia.Inventory;
using Alvotia.Cataloging;
using Alvotia.Store;

namespace Beldabex {
  public class MissingResourcesCtrl : MonoBehaviour {

    /// <summary>
    /// Passed to Resources.Load, so the prefab must sit under a Resources folder at this relative
    /// path.
    /// </summary>
    private const string k_viewPrefabPath = "Prefabs/Beldabex/Dialogs/MissingResourcesDialog";

    /// <summary>
    /// Start keeps this true only in debug builds; it gates the error logs in Show and OnConfirm.
    /// </summary>
    public bool m_allowDebug;

    /// <summary>
    /// Handed to every inventory selectable that the factory attaches to a created element.
    /// </summary>
    [SerializeField] Alvotia.DragAndDropCtrl m_dragAndDropCtrl;
    private MissingResourcesView m_view;
    private Player m_player;

    /// <summary>
    /// Receives true after a completed gem purchase, and false on cancel or when Show found nothing
    /// to price.
    /// </summary>
    private System.Action<bool> m_purchaseListener;
    /// <summary>
    /// The shortfall per catalog entry, credited on confirm and emptied by ClearDialog.
    /// Dictionary.Add throws on a duplicate key, so the same entry cannot be recorded twice between
    /// clears.
    /// </summary>
    private Dictionary<CatalogEntry, int> m_missingResources;
    /// <summary>
    /// Passed through to analytics and the debug log so they know which caller opened the dialog.
    /// </summary>
    private string m_origin;

    /// <summary>
    /// Set by the first instance to run Start; later instances leave it unchanged.
    /// </summary>
    private static MissingResourcesCtrl m_instance;
    /// <summary>
    /// Its Count supplies the index passed to AddInventorySelectable.
    /// </summary>
    private Dictionary<string, GameObject> m_elements = new Dictionary<string, GameObject>();
    /// <summary>
    /// Elements waiting to be placed in the view, each with its missing amount; Show empties it
    /// after handing them over.
    /// </summary>
    private Dictionary<GameObject, int> m_items = new Dictionary<GameObject, int>();

    public delegate void OpenStore(StoreFront storeFront);
    /// <summary>
    /// Raised after a store front that OnConfirm opened for gems has closed.
    /// </summary>
    public event OpenStore StoreClosedEvent;

    public bool ViewExists { get { return m_view != null; } }
    /// <summary>
    /// Running gem total for all recorded shortfalls; ClearDialog resets it to zero.
    /// </summary>
    public int SupplimentCost { get; private set; }

    public static MissingResourcesCtrl Instance {
      get {
        return m_instance;
      }
    }

    /// <summary>
    /// Replacing the listener also clears the previous shortfalls and cost, so each purchase starts
    /// from empty state.
    /// </summary>
    public void SetPurchaseListener(System.Action<bool> listener) {
      m_purchaseListener = listener;
      ClearDialog();
    }

    /// <summary>
    /// With keepCells true, the view empties its cells for reuse; with false, it destroys them.
    /// </summary>
    public void ClearDialog(bool keepCells = true) {
      if (m_view != null) {
        m_view.Clear(keepCells);
      }
      SupplimentCost = 0;
      m_missingResources.Clear();
    }

    /// <summary>
    /// A flower with splice data is priced by its ingredient flowers; one without is priced by the
    /// coins it costs. Example: ratio 3 with 1 in the greenhouse gives a shortfall of 2, costing
    /// the per-unit gem value rounded up, times 2. The amount argument takes no part in the
    /// calculation.
    /// </summary>
    public void PurchaseMissingResource(string origin, FlowerEntry flowerEntry, int amount) {
      m_origin = origin;

      GameObject uiElement = null;
      int missingAmount = 0;

      if (flowerEntry.SpliceData.Count > 0) {
        for (int i = 0; i < flowerEntry.SpliceData.Count; i++) {
          int requiredAmount = flowerEntry.SpliceData[i].m_ratio;
          FlowerEntry splicedFlower = BeldabexResources.FlowerCatalogue[flowerEntry.SpliceData[i].m_flowerID];

          int playerAmount = 0;
          // Without a player the count stays 0, so the whole required amount counts as missing.
          if (m_player != null) {
            m_player.Greenhouse.TryGetCount(splicedFlower.ID, out playerAmount);
          }

          missingAmount = playerAmount - requiredAmount;

          if (missingAmount < 0) {
            missingAmount = Mathf.Abs(missingAmount);

            uiElement = BeldabexUIFactory.Instance.CreateUI(splicedFlower.ID, Singleton<BeldabexResources>.Instance.FlowerPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();
            int cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", splicedFlower.Score)) * missingAmount;

            // Two splice entries naming the same flower would trigger a duplicate-key Add here.
            m_missingResources.Add(splicedFlower, missingAmount);
            IncludeMissingResource(uiElement, missingAmount, cost);
          }
        }
      }
      else {
        int playerCoins = 0;

        if (m_player != null) {
          m_player.Resources.TryGetCount("coins", out playerCoins);
        }
        // Example: a player with 40 coins and a requirement of 100 is missing 60. That amount
        // converts to points, then to gems, and is rounded up once at the end.
        int requiredCoins = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("coins", flowerEntry.Score));

        missingAmount = playerCoins - requiredCoins;

        if (missingAmount < 0) {
          missingAmount = Mathf.Abs(missingAmount);

          uiElement = BeldabexUIFactory.Instance.CreateUI("coins", Singleton<BeldabexResources>.Instance.EconomyPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();
          // The coin element is built but hidden. The cost converts the missing coins to gems.
          uiElement.SetActive(false);

          float points = BeldabexResources.EconomyConverter.ValueToPoints("coins", missingAmount);
          int cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", points));

          CurrencyEntry coinsEntry = null;
          BeldabexResources.CurrencyCatalog.TryGetValue("coins", out coinsEntry);
          m_missingResources.Add(coinsEntry, missingAmount);
          IncludeMissingResource(uiElement, missingAmount, cost);
        }
      }

      // Called even when nothing is missing; Show then reports false to the listener.
      Show();
    }

    /// <summary>
    /// The missing amount converts through points using the currency's own id and then into gems.
    /// Rounding happens once, on the total.
    /// </summary>
    public void PurchaseMissingResource(string origin, CurrencyEntry currencyEntry, int requiredAmount) {
      m_origin = origin;
      int amount = 0;

      if (m_player != null) {
        m_player.Resources.TryGetCount(currencyEntry.ID, out amount);
      }

      int missingAmount = amount - requiredAmount;

      if (missingAmount < 0) {
        missingAmount = Mathf.Abs(missingAmount);

        GameObject uiElement = BeldabexUIFactory.Instance.CreateUI(currencyEntry.ID, Singleton<BeldabexResources>.Instance.EconomyPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();

        float points = BeldabexResources.EconomyConverter.ValueToPoints(currencyEntry.ID, missingAmount);
        points = BeldabexResources.EconomyConverter.PointsToValue("gems", points);

        m_missingResources.Add(currencyEntry, missingAmount);

        IncludeMissingResource(uiElement, missingAmount, Mathf.CeilToInt(points));
      }

      Show();
    }

    /// <summary>
    /// Counted from Resources. The cost treats the missing count as a coin amount, which converts
    /// to points and then to gems.
    /// </summary>
    public void PurchaseMissingResource(string origin, MapEntityEntry MapEntityEntry, int requiredAmount) {
      m_origin = origin;
      int amount = 0;

      if (m_player != null) {
        m_player.Resources.TryGetCount(MapEntityEntry.ID, out amount);
      }

      int missingAmount = amount - requiredAmount;

      if (missingAmount < 0) {
        missingAmount = Mathf.Abs(missingAmount);

        GameObject uiElement = BeldabexUIFactory.Instance.CreateUI(MapEntityEntry.ID, Singleton<BeldabexResources>.Instance.MapEntityPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();

        float points = BeldabexResources.EconomyConverter.ValueToPoints("coins", missingAmount);
        points = BeldabexResources.EconomyConverter.PointsToValue("gems", points);

        m_missingResources.Add(MapEntityEntry, missingAmount);

        IncludeMissingResource(uiElement, missingAmount, Mathf.CeilToInt(points));
      }

      Show();
    }

    /// <summary>
    /// Tools are counted from the Greenhouse and priced per unit from their Score, times the
    /// shortfall.
    /// </summary>
    public void PurchaseMissingResource(string origin, ToolEntry toolEntry, int requiredAmount) {
      m_origin = origin;
      int amount = 0;

      if (m_player != null) {
        m_player.Greenhouse.TryGetCount(toolEntry.ID, out amount);
      }

      int missingAmount = amount - requiredAmount;

      if (missingAmount < 0) {
        missingAmount = Mathf.Abs(missingAmount);

        GameObject uiElement = BeldabexUIFactory.Instance.CreateUI(toolEntry.ID, Singleton<BeldabexResources>.Instance.MapEntityPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();

        int gemsCost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", toolEntry.Score)) * missingAmount;

        m_missingResources.Add(toolEntry, missingAmount);

        IncludeMissingResource(uiElement, missingAmount, gemsCost);
      }

      Show();
    }

    /// <summary>
    /// The element's catalog is chosen by trying the base, gift and plain arrangement catalogs in
    /// that order. The first that returns a non-empty path for variant 0 is used; the price is the
    /// same in each case.
    /// </summary>
    public void PurchaseMissingResource(string origin, DecorEntry decorEntry, int requiredAmount) {
      m_origin = origin;

      int amount = 0;
      m_player.Resources.TryGetCount(decorEntry.ID, out amount);

      int missingAmount = amount - requiredAmount;

      // When nothing is missing nothing is priced, so Show reports false to the listener.
      if (missingAmount >= 0) {
        Show();
        return;
      }

      missingAmount = Mathf.Abs(missingAmount);

      GameObject uiElement = null;
      int cost = 0;

      string decorationPath = string.Empty;
      decorationPath = Singleton<BeldabexResources>.Instance.ArrangementBasePathCatalog.GetPath(decorEntry.ID, 0);

      if (!string.IsNullOrEmpty(decorationPath)) {
        uiElement = BeldabexUIFactory.Instance.
                      CreateUI(decorEntry.ID, Singleton<BeldabexResources>.Instance.ArrangementBasePathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).
                      GetUI();

        cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", decorEntry.Score)) * missingAmount;
      }
      else {
        decorationPath = Singleton<BeldabexResources>.Instance.ArrangementGiftPathCatalog.GetPath(decorEntry.ID, 0);

        if (!string.IsNullOrEmpty(decorationPath)) {
          uiElement = BeldabexUIFactory.Instance.
                        CreateUI(decorEntry.ID, Singleton<BeldabexResources>.Instance.ArrangementGiftPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).
                        GetUI();

          cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", decorEntry.Score)) * missingAmount;
        }
        else {
          decorationPath = Singleton<BeldabexResources>.Instance.ArrangementPathCatalog.GetPath(decorEntry.ID, 0);

          if (!string.IsNullOrEmpty(decorationPath)) {
            uiElement = BeldabexUIFactory.Instance.
                          CreateUI(decorEntry.ID, Singleton<BeldabexResources>.Instance.ArrangementPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).
                          GetUI();

            cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", decorEntry.Score)) * missingAmount;
          }
        }
      }

      // If no catalog has a path, nothing is recorded.
      if (uiElement != null) {
        m_missingResources.Add(decorEntry, missingAmount);
        IncludeMissingResource(uiElement, missingAmount, cost);
      }

      Show();
    }

    /// <summary>
    /// Each entry is classed by the first catalog that holds its ID: flowers, tools, map entities,
    /// currencies, and decor otherwise. Each shortfall is priced per unit from its Score, times the
    /// missing count. Without a player nothing is recorded, so Show reports false.
    /// </summary>
    public void PurchaseMissingResources(string origin, Dictionary<CatalogEntry, int> entries) {
      m_origin = origin;
      GameObject uiElement = null;
      int missingAmount = 0;

      foreach (CatalogEntry catalogEntry in entries.Keys) {
        int cost = 0;
        int playerAmount = 0;

        // Flowers are counted from the Greenhouse; every other category reads Resources.
        if (m_player != null) {
          if (BeldabexResources.FlowerCatalogue.ContainsKey(catalogEntry.ID)) {
            FlowerEntry flowerEntry = null;
            BeldabexResources.FlowerCatalogue.TryGetValue(catalogEntry.ID, out flowerEntry);
            m_player.Greenhouse.TryGetCount(catalogEntry.ID, out playerAmount);

            missingAmount = playerAmount - entries[catalogEntry];

            if (missingAmount < 0) {
              missingAmount = Mathf.Abs(missingAmount);

              uiElement = BeldabexUIFactory.Instance.CreateUI(flowerEntry.ID, Singleton<BeldabexResources>.Instance.FlowerPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();
              cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", flowerEntry.Score)) * missingAmount;

              m_missingResources.Add(catalogEntry, missingAmount);
              IncludeMissingResource(uiElement, missingAmount, cost);
            }
          }

          else if (BeldabexResources.ToolCatalog.ContainsKey(catalogEntry.ID)) {
            ToolEntry toolEntry = null;
            BeldabexResources.ToolCatalog.TryGetValue(catalogEntry.ID, out toolEntry);
            m_player.Resources.TryGetCount(catalogEntry.ID, out playerAmount);

            missingAmount = playerAmount - entries[catalogEntry];

            if (missingAmount < 0) {
              missingAmount = Mathf.Abs(missingAmount);

              uiElement = BeldabexUIFactory.Instance.CreateUI(toolEntry.ID, Singleton<BeldabexResources>.Instance.ToolPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();
              cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", toolEntry.Score)) * missingAmount;

              m_missingResources.Add(catalogEntry, missingAmount);
              IncludeMissingResource(uiElement, missingAmount, cost);
            }
          }

          else if (BeldabexResources.MapEntityCatalog.ContainsKey(catalogEntry.ID)) {
            MapEntityEntry MapEntityEntry = null;
            BeldabexResources.MapEntityCatalog.TryGetValue(catalogEntry.ID, out MapEntityEntry);
            m_player.Resources.TryGetCount(catalogEntry.ID, out playerAmount);

            missingAmount = playerAmount - entries[catalogEntry];

            if (missingAmount < 0) {
              missingAmount = Mathf.Abs(missingAmount);

              uiElement = BeldabexUIFactory.Instance.CreateUI(MapEntityEntry.ID, Singleton<BeldabexResources>.Instance.MapEntityPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();
              cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", MapEntityEntry.Score)) * missingAmount;

              m_missingResources.Add(catalogEntry, missingAmount);
              IncludeMissingResource(uiElement, missingAmount, cost);
            }
          }

          else if (BeldabexResources.CurrencyCatalog.ContainsKey(catalogEntry.ID)) {
            CurrencyEntry currency = null;
            BeldabexResources.CurrencyCatalog.TryGetValue(catalogEntry.ID, out currency);
            // Currencies are counted from Resources, as in the single-currency overload.
            m_player.Resources.TryGetCount(catalogEntry.ID, out playerAmount);

            missingAmount = playerAmount - entries[catalogEntry];

            if (missingAmount < 0) {
              missingAmount = Mathf.Abs(missingAmount);

              uiElement = BeldabexUIFactory.Instance.CreateUI(currency.ID, Singleton<BeldabexResources>.Instance.EconomyPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).GetUI();
              cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", currency.Score)) * missingAmount;

              m_missingResources.Add(catalogEntry, missingAmount);
              IncludeMissingResource(uiElement, missingAmount, cost);
            }
          }

          else {
            // Entries in no catalog are cast to DecorEntry; those that are not decor are skipped
            // after the count check.
            DecorEntry decorData = catalogEntry as DecorEntry;

            // Decor ownership is measured by the entry's Min rather than its Count, matching
            // OnConfirm, which raises Min for decor gifts.
            m_player.Resources.TryGetMin(catalogEntry.ID, out playerAmount);
            missingAmount = playerAmount - entries[catalogEntry];

            if (missingAmount >= 0)
              continue;

            missingAmount = Mathf.Abs(missingAmount);

            if (decorData != null) {
              uiElement = null;
              string decorationPath = Singleton<BeldabexResources>.Instance.ArrangementBasePathCatalog.GetPath(decorData.ID, 0);

              if (!string.IsNullOrEmpty(decorationPath)) {
                uiElement = BeldabexUIFactory.Instance.
                              CreateUI(decorData.ID, Singleton<BeldabexResources>.Instance.ArrangementBasePathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).
                              GetUI();

                cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", decorData.Score)) * missingAmount;
              }
              else {
                decorationPath = Singleton<BeldabexResources>.Instance.ArrangementGiftPathCatalog.GetPath(decorData.ID, 0);

                if (!string.IsNullOrEmpty(decorationPath)) {
                  uiElement = BeldabexUIFactory.Instance.
                                CreateUI(decorData.ID, Singleton<BeldabexResources>.Instance.ArrangementGiftPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).
                                GetUI();

                  cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", decorData.Score)) * missingAmount;
                }
                else {
                  decorationPath = Singleton<BeldabexResources>.Instance.ArrangementPathCatalog.GetPath(decorData.ID, 0);

                  if (!string.IsNullOrEmpty(decorationPath)) {
                    uiElement = BeldabexUIFactory.Instance.
                                  CreateUI(decorData.ID, Singleton<BeldabexResources>.Instance.ArrangementPathCatalog).AddInventorySelectable(m_elements.Count, m_dragAndDropCtrl).
                                  GetUI();

                    cost = Mathf.CeilToInt(BeldabexResources.EconomyConverter.PointsToValue("gems", decorData.Score)) * missingAmount;
                  }
                }
              }

              if (uiElement != null) {
                m_missingResources.Add(decorData, missingAmount);
                IncludeMissingResource(uiElement, missingAmount, cost);
              }
            }
          }
        }
      }

      Show();
    }

    /// <summary>
    /// Each element must be a distinct GameObject, because m_items.Add throws on a repeated key.
    /// </summary>
    private void IncludeMissingResource(GameObject uiElement, int amount, int cost = 0) {
      m_items.Add(uiElement, amount);
      SupplimentCost += cost;
    }

    /// <summary>
    /// Shows the dialog only when something is recorded and its total cost is above zero. Example:
    /// shortfalls that all price at 0 gems still take the false path.
    /// </summary>
    private void Show() {
      if (m_missingResources.Count <= 0 || SupplimentCost <= 0) {
        if (m_allowDebug)
          Debug.LogErrorFormat("MissingResourcesCtrl: Player failed purchase due to unknown items from origin: {0} for {1} Gems", m_origin, SupplimentCost);

        m_purchaseListener.Invoke(false);
        return;
      }
        
      // Handlers leave the previous view before it is replaced, so an old dialog cannot call back
      // into this controller.
      if (m_view != null) {
        m_view.ConfirmPressedEvent -= new MissingResourcesView.PurchaseEvent(OnConfirm);
        m_view.CancelledEvent -= new MissingResourcesView.PurchaseEvent(OnCancel);
        m_view.DialogOpenedEvent -= OnDialogOpenedEvent;
        m_view.DialogDestroyedEvent -= OnDialogDestroyed;
      }

      m_view = DialogManager.Instance.PushDialog(Resources.Load(k_viewPrefabPath) as GameObject, "missing_resources", false, "default_layer") as MissingResourcesView;

      if (m_view != null) {
        // Pending elements are moved into the view's cells, and the list is cleared only when a
        // view was created.
        foreach (GameObject uiElement in m_items.Keys) {
          if (uiElement != null) {
            m_view.AddItemToView(uiElement, m_items[uiElement]);
          }
        }

        m_items.Clear();

        m_view.ConfirmPressedEvent += OnConfirm;
        m_view.CancelledEvent += OnCancel;
        m_view.DialogOpenedEvent += OnDialogOpenedEvent;
        m_view.DialogDestroyedEvent += OnDialogDestroyed;

        BeldabexAnalytics.Instance.LogMissingResourcesDlgEntered(m_origin);

        m_view.SetText(StringFormatter.Instance.GetFormattedString(SupplimentCost));
      }

      // Called directly so the wallet label is filled as soon as the dialog is pushed.
      OnDialogOpenedEvent(null);
    }

    /// <summary>
    /// The player is fetched lazily here, because confirming needs both the gem wallet and the
    /// inventories.
    /// </summary>
    private void OnConfirm() {
      if (m_player == null) {
        m_player = PlayerManager.Instance.LocalPlayer;
      }

      // When the wallet covers the cost, every entry is credited before the gems are deducted.
      // Flowers and tools go to the Greenhouse, map entities and currencies to Resources, and
      // decor gifts to a Resources entry whose Min is raised.
      if (m_player.Resources["gems"].Count >= SupplimentCost) {
        foreach (CatalogEntry catalogEntry in m_missingResources.Keys) {

          if (BeldabexResources.FlowerCatalogue.ContainsKey(catalogEntry.ID) || BeldabexResources.ToolCatalog.ContainsKey(catalogEntry.ID)) {
            m_player.Greenhouse.IncrementCount(catalogEntry.ID, m_missingResources[catalogEntry]);
          }
          else if (BeldabexResources.MapEntityCatalog.ContainsKey(catalogEntry.ID) || BeldabexResources.CurrencyCatalog.ContainsKey(catalogEntry.ID)) {
            m_player.Resources.IncrementCount(catalogEntry.ID, m_missingResources[catalogEntry]);
          }
          else if (BeldabexResources.DecorGiftCatalog.ContainsKey(catalogEntry.ID)) {
            ItemData itemData;
            InventoryEntry<ItemData> entry;

            // A new entry starts with count and min both equal to the shortfall, and max set to
            // int.MaxValue.
            if (!m_player.Resources.Contains(catalogEntry.ID)) {
              itemData = new ItemData(catalogEntry.ID, catalogEntry.Tag);
              entry = new InventoryEntry<ItemData>(itemData, m_missingResources[catalogEntry], m_missingResources[catalogEntry], int.MaxValue);
              m_player.Resources.AddEntry(entry, false);
            }
            else {
              entry = m_player.Resources[catalogEntry.ID];

              // Example: count 2, min 1, max 5, missing 3 gives min 4, count raised to 4, and max
              // kept at 5. Count never ends below min, and max never below count.
              int min = entry.Min + m_missingResources[catalogEntry];
              int count = entry.Count;

              if (count < min) {
                count = min;
              }

              int max = entry.Max;

              if (max < count) {
                max = count;
              }

              itemData = new ItemData(catalogEntry.ID, catalogEntry.Tag);
              entry = new InventoryEntry<ItemData>(itemData, count, min, max);

              m_player.Resources.AddEntry(entry, true);
            }
          }
          else if (m_allowDebug) {
            Debug.LogError("MissingResourcesCtrl.OnConfirm: entry could not be added to player inventory because it was not found in any catalog: " + catalogEntry.ID);
          }
        }

        // Read before the deduction. Example: 250 gems against a cost of 50 gives 5.0.
        float conversionRate = SupplimentCost > 0 ? (float)m_player.Resources["gems"].Count / (float)SupplimentCost : 0.0f;

        m_player.Resources.IncrementCount("gems", -SupplimentCost);

        BeldabexAnalytics.Instance.LogMissingResourcesDlgConfirmed(SupplimentCost, m_origin, conversionRate);

        if (m_purchaseListener != null) {
          m_purchaseListener.Invoke(true);
        }

        if (m_view != null) {
          m_view.Confirm();
        }
      }
      else {
        BeldabexAnalytics.Instance.LogStoreEntered("gems", m_origin, true);
        StoreFront storeFront = Store.Instance.OpenStoreFront("gems", 0f);
        storeFront.OnStoreFrontClosedEvent += OnStoreClosed;
      }
    }

    /// <summary>
    /// Tells the listener the purchase failed, then destroys the cells and resets the shortfalls
    /// and cost.
    /// </summary>
    private void OnCancel() {
      if (m_purchaseListener != null) {
        m_purchaseListener.Invoke(false);
      }

      ClearDialog(false);
    }

    void Start() {

      // Debug logging cannot stay on in a non-debug build, whatever the inspector says.
      m_allowDebug = m_allowDebug && Debug.isDebugBuild;

      m_player = PlayerManager.Instance.LocalPlayer;

      m_missingResources = new Dictionary<CatalogEntry, int>();

      if (m_instance == null) {
        m_instance = this;
      }
    }

    /// <summary>
    /// Detaches from the view's confirm, cancel and opened events before the view is passed to
    /// Destroy.
    /// </summary>
    void OnDestroy() {
      if (m_view != null) {
        m_view.ConfirmPressedEvent -= new MissingResourcesView.PurchaseEvent(OnConfirm);
        m_view.CancelledEvent -= new MissingResourcesView.PurchaseEvent(OnCancel);
        m_view.DialogOpenedEvent -= OnDialogOpenedEvent;

        Destroy(m_view);
      }
    }

    /// <summary>
    /// Unsubscribes first so a store front that is opened again does not call this handler twice.
    /// </summary>
    private void OnStoreClosed(StoreFront storeFront) {
      storeFront.OnStoreFrontClosedEvent -= new StoreFront.StoreFrontClosedHandler(OnStoreClosed);

      if (StoreClosedEvent != null) {
        StoreClosedEvent.Invoke(storeFront);
      }
    }

    /// <summary>
    /// The dialog argument is ignored; this only refreshes the gem balance label, and only when a
    /// view exists.
    /// </summary>
    private void OnDialogOpenedEvent(BaseDialog dialog) {
      if (m_view == null) {
        return;
      }

      int amount = 0;
      m_player.Resources.TryGetCount("gems", out amount);
      m_view.SetPlayerWallet(amount);
    }

    /// <summary>
    /// Destroys the view's cells rather than keeping them for reuse.
    /// </summary>
    protected void OnDialogDestroyed(IDialog dialog) {
      m_view.Clear(false);
    }

    /// <summary>
    /// Returns a uniform scale that fits the child's longest side into the parent's shortest side.
    /// Example: parent 100x80 and child 160x40 give 80/160 = 0.5. When either transform is null the
    /// scale stays 1.
    /// </summary>
    public Vector3 ScaleImage(RectTransform parent, RectTransform child) {

      float scale = 1f;

      if (parent != null && child != null) {

        Vector2 parentSize = parent.sizeDelta;
        float pMin = Mathf.Min(parentSize.x, parentSize.y);

        Vector2 childSize = child.sizeDelta;
        float cMax = Mathf.Max(childSize.x, childSize.y);

        scale = pMin / cMax;
      }

      return new Vector3(scale, scale, 1.0f);
    }

    /// <summary>
    /// Fills the tooltip only when an entry is found for the id and tag. For flowers the time is
    /// GrowthTime divided by 60 using integer division, so 150 becomes 2.
    /// </summary>
    protected void ApplyToolTipData(string id, int tag, InventorySelectable selectable) {
      ToolTipData toolTipData = new ToolTipData();

      CatalogEntry data = BeldabexResources.GetEntryOfType(id, tag);

      if (data != null) {
        toolTipData.m_title = data.Name;
        toolTipData.m_description = data.Description;
        toolTipData.m_time = string.Empty;

        FlowerEntry flower = data as FlowerEntry;
        if (flower != null) {
          int timeSeconds = flower.GrowthTime / 60;
          toolTipData.m_time = timeSeconds.ToString();
        }

        selectable.OnToolTipAction(toolTipData, false);
      }
    }
  }
}
