/*
 * A dialog that lists missing items in cells, shows the player's gem balance and the button text,
 * and raises ConfirmPressedEvent or CancelledEvent for its controller. Cells are reused while any
 * reports Empty; otherwise a new one is created from m_cellPrefab under m_cellRoot. Clear either
 * empties the cells or destroys them.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using WELRIVEX;
using Alvotia;
using Alvotia.Inventory;
using Alvotia.Cataloging;
using Alvotia.Store;

namespace Beldabex {
  public class MissingResourcesView : BaseDialog {

    public delegate void PurchaseEvent();
    public PurchaseEvent ConfirmPressedEvent;
    public PurchaseEvent CancelledEvent;

    public bool PlayIntroOnShow { get; set; }
    public bool PlayOutroOnShow { get; set; }
    public bool IsShowing { get; set; }

    [SerializeField] [Header("Fx")] AnimatedPanel m_animatedPanel;

    [SerializeField] [Header("Dialog Labels")] TextMeshProUGUI m_title;
    [SerializeField] TextMeshProUGUI m_description;

    [SerializeField] TextMeshProUGUI m_playerWallet;

    [SerializeField] TextMeshProUGUI m_buttonText;
    [SerializeField] GameObject m_buttonIcon;

    [SerializeField] private Transform m_cellRoot;
    [SerializeField] GameObject m_cellPrefab;

    private List<MissingElementView> m_cells;

    /// <summary>
    /// The list is created here so Clear and AddItemToView never meet a null list.
    /// </summary>
    public MissingResourcesView() {
      m_cells = new List<MissingElementView>();
    }

    public string Title {
      get {
        return m_title.text;
      }
      set {
        m_title.text = value;
      }
    }

    public string Description {
      get {
        return m_description.text;
      }
      set {
        m_description.text = value;
      }
    }

    public void SetPlayerWallet(int amount) {
      if (m_playerWallet != null) {
        m_playerWallet.text = StringFormatter.Instance.GetFormattedString(amount);
      }
    }

    public void SetText(string text, bool showIcon = true) {

      if (m_buttonText != null) {
        m_buttonText.text = text;
      }

      if (m_buttonIcon != null) {
        m_buttonIcon.SetActive(showIcon);
      }
    }

    /// <summary>
    /// The base close runs first. When it is still animating and the close is not forced, nothing
    /// else happens; otherwise CancelledEvent fires, so closing counts as a cancel to the
    /// controller.
    /// </summary>
    public override void Close(bool forceClose) {
      base.Close(forceClose);

      if (IsAnimating && !forceClose) {
        return;
      }

      if (CancelledEvent != null) {
        CancelledEvent.Invoke();
      }
    }

    /// <summary>
    /// Destroyed cells are also dropped from the list, so later items create new ones.
    /// </summary>
    public void Clear(bool keepCells = true) {
      foreach (MissingElementView missingElement in m_cells) {
        if (keepCells) {
          missingElement.Clear();
        }
        else {
          Destroy(missingElement.gameObject);
        }
      }

      if (!keepCells) {
        m_cells.Clear();
      }
    }

    /// <summary>
    /// The first empty cell takes the item. Only when none is empty is a new cell created.
    /// </summary>
    public void AddItemToView(GameObject uiElement, int amount) {
      foreach (MissingElementView missingElement in m_cells) {
        if (missingElement.Empty) {
          missingElement.ApplyImage(uiElement.transform);
          missingElement.SetText(StringFormatter.Instance.GetFormattedString(amount));
          return;
        }
      }

      MissingElementView element = Instantiate(m_cellPrefab).GetComponent<MissingElementView>();
      element.ApplyImage(uiElement.transform);
      element.SetText(StringFormatter.Instance.GetFormattedString(amount));
      // SetParent keeps world scale by default, so the local scale is reset to one afterwards.
      element.transform.SetParent(m_cellRoot);
      element.transform.localScale = Vector3.one;

      m_cells.Add(element);
    }

    /// <summary>
    /// Only forwards the press to subscribers; the purchase itself happens in the controller.
    /// </summary>
    public void OnConfirmPressed() {
      if (ConfirmPressedEvent != null) {
        ConfirmPressedEvent.Invoke();
      }
    }
  }
}
