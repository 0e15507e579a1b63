using Alvotia;
using Alvotia.Cataloging;
using WELRIVEX;
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	/// <summary>
	/// Dialog listing newly arrived items as cells in a scrolling content area, keeping one cell
	/// per id.
	/// </summary>
	public class OrderArrivedDialogView : BaseDialog
	{
		public delegate void DialogEvent(IDialog dialog);

		public event DialogEvent DialogClosedEvent;

		public string Title
		{
			get { return m_title.text; }
			set { m_title.text = value; }
		}

		public string Description
		{
			get { return m_description.text; }
			set { m_description.text = value; }
		}

		public string ButtonText
		{
			get { return m_buttoneText.text; }
			set { m_buttoneText.text = value; }
		}

		public void ShowContent()
		{
			if (m_contentRect != null)
			{
				m_contentRect.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Create a ui object that can be displayed.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="tag">Tag.</param>
		/// <param name="index">The index into the array inside the Sprite Tag.</param>
		/// <param name="catalog">Path to the UI element in the STC.</param>
		/// <param name="name">Text shown in the cell.</param>
		public void CreateUIThenAdd(string id, int tag, int index, ResourcePathCatalog catalog, string name)
		{
			CatalogEntry entry = BeldabexResources.GetEntryOfType(id, tag);

			// Nothing is added when the id and tag match no catalog entry.
			if (entry != null)
			{
				ToolTipData data = new ToolTipData();
				data.m_title = entry.Name;
				data.m_description = entry.Description;

				// The element gets an inventory selectable; its tooltip shows the catalog name and
				// description.
				GameObject uiElement = BeldabexUIFactory.Instance.CreateUI(id, catalog, index).AddInventorySelectable(index, m_dragAndDropCtrl).GetUI();
                InventorySelectable selectable = uiElement.GetComponent<InventorySelectable>();
                selectable.OnToolTipAction(data, false);

				GiveNewUI(uiElement.transform as RectTransform, id, name);
			}
		}

		public override void Close(bool forceClose)
		{
			// Listeners are told only after the base close has run.
			base.Close(forceClose);

			// Event.
			if (DialogClosedEvent != null)
			{
				DialogClosedEvent(this);
			}
		}

        #region Private Implementation

		[SerializeField]
		private DragAndDropCtrl m_dragAndDropCtrl;

		[SerializeField]
		private TextMeshProUGUI m_title;

		[SerializeField]
		private TextMeshProUGUI m_description;

		[SerializeField]
		private TextMeshProUGUI m_buttoneText;

		[SerializeField]
		private GameObject m_cellPrefab;

		[SerializeField]
		private RectTransform m_contentRect;

		[SerializeField]
		private GameObject m_childBuffer;

		// Keeps track of all of the new objects so that we can get rid of
		// dupes.
		protected Dictionary<string, GameObject> m_cellIDs = new Dictionary<string, GameObject>();

        /// <summary>
        /// From this many cells on, the content switches to minimum vertical fit.
        /// </summary>
        private const int k_elementsBeforeChildBufferEnabled = 11;

		public void GiveNewUI(RectTransform uiElement, string id, string text)
		{
			// Without a cell prefab the element cannot be shown, so it is destroyed rather than
			// left unparented.
			if (m_cellPrefab == null)
			{
				Destroy(uiElement.gameObject);
				return;
			}
			
			// Create a cell to add a border object to the ui element.
			GameObject cell = Instantiate(m_cellPrefab);
			TextMeshProUGUI txt = cell.GetComponentInChildren<TextMeshProUGUI>();
			cell.SetActive(true);
			
			uiElement.SetParent(cell.transform);
			uiElement.localScale = Vector3.one;
			uiElement.localPosition = Vector3.zero;
			
			// A repeated id replaces the older cell, so each id shows once and Count equals the
			// number of distinct ids.
			if (m_cellIDs.ContainsKey(id))
			{
				Destroy(m_cellIDs[id]);
				m_cellIDs[id] = cell;
			}
			else
			{
				m_cellIDs.Add(id, cell);
			}
			
			cell.transform.SetParent(m_contentRect);
			cell.transform.localScale = Vector3.one;
			cell.transform.localPosition = Vector3.zero;
			
			// Scale up the ui element so that the user can see it.
			ScaleUI scalable = cell.GetComponentInChildren<ScaleUI>();

			if (scalable != null)
			{
				Transform tscale = scalable.transform;
				// A loop value of -1 is passed to StartScaling.
				scalable.StartScaling(ref tscale, -1);
			}
			
			// Limit the content height once there are enough elements.
			if (m_cellIDs.Count >= k_elementsBeforeChildBufferEnabled)
			{
				ContentSizeFitter fitter = m_contentRect.GetComponent<ContentSizeFitter>();

				if (fitter != null)
				{
					fitter.verticalFit = ContentSizeFitter.FitMode.MinSize;
				}
			}
		
			if (txt != null)
			{
				txt.text = text;
				// Moved last among its siblings so it draws above the icon in the cell.
				txt.transform.SetAsLastSibling();
			}
		}

        #endregion
    }
}
