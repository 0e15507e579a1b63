/*
 * Loads and pushes the order-arrived dialog prefab on construction, then forwards the text setters
 * to its view. Setter calls do nothing if the push did not yield that view type. Callers set the
 * text, add one icon per item, then show the content. Each added icon is also recorded as a new
 * item for the local player. When the view closes, its event is relayed as a parameterless
 * DialogClosedEvent.
 */
using Alvotia;
using TMPro;
using Alvotia.Cataloging;
using UnityEngine;

namespace Beldabex
{
	public class OrderArrivedDialogCtrl
	{
		public delegate void DialogEvent();

		public event DialogEvent DialogClosedEvent;

		private OrderArrivedDialogView m_dialogView;
		private string m_dialogFilePath = string.Empty;

		public OrderArrivedDialogCtrl()
		{
			m_dialogFilePath = "Prefabs/Beldabex/Dialogs/OrderArrivedDlg";
			// The as cast yields null if the pushed dialog is not an OrderArrivedDialogView, and
			// each view call below checks for that.
			m_dialogView = DialogManager.Instance.PushDialog(Resources.Load(m_dialogFilePath) as GameObject, "order_arrived", false, "default_layer") as OrderArrivedDialogView;

			if (m_dialogView != null)
			{
				m_dialogView.DialogClosedEvent += new OrderArrivedDialogView.DialogEvent(OnDialogClosed);
			}
		}

		public void ShowContent()
		{
			if (m_dialogView != null)
			{
				m_dialogView.ShowContent();
			}
		}

		public void SetTitle(string title)
		{
			OrderArrivedDialogView dialog = m_dialogView;

			if (dialog != null)
			{
				dialog.Title = title;
			}
		}

		public void SetDescription(string description)
		{
			OrderArrivedDialogView dialog = m_dialogView;

			if (dialog != null)
			{
				dialog.Description = description;
			}
		}

		public void SetButtonText(string text)
		{
			OrderArrivedDialogView dialog = m_dialogView;

			if (dialog != null)
			{
				dialog.ButtonText = text;
			}
		}

		public void AddIcon(string id, int tag, int index, ResourcePathCatalog catalog, string name)
		{
			if (m_dialogView != null)
			{
				m_dialogView.CreateUIThenAdd(id, tag, index, catalog, name);
			}

			// Mark the item as newly acquired.
			Player player = PlayerManager.Instance.LocalPlayer;

			if (player != null)
			{
				NewItemData itemData = new NewItemData();
				itemData.ID = id;
				itemData.Tag = tag;
				// Ids found in the base decor catalog are marked DecorBase, and any other id falls
				// back to DecorGift.
				ItemAquisitionData.NewItemLocation location = BeldabexResources.DecorBaseCatalog.ContainsKey(id) ? ItemAquisitionData.NewItemLocation.DecorBase : ItemAquisitionData.NewItemLocation.DecorGift;
				itemData.Location = (int)location;
				player.ItemAquisitionData.AddNewItem(id, ref itemData);
			}
		}

		/// <summary>
		/// This gets called when the dialog has been closed so that listeners can be notified.
		/// </summary>
		/// <param name="dialog">The dialog being closed.</param>
		protected void OnDialogClosed(IDialog dialog)
		{
			// The null check avoids invoking an event that has no subscribers.
			if (DialogClosedEvent != null)
			{
				DialogClosedEvent();
			}
		}
	}
}
