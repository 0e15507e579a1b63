/*
 * Tutorial condition with two modes. With no id, it is true when the current edit widget shows its
 * Confirm option. With an id, it instead requires an edit widget to exist and the overworld's
 * focused entity to have that ID, without checking the Confirm option.
 */
using System;

namespace Beldabex
{
	public class GTC_ConfirmWidgetOpen : Alvotia.Tutorials.ITutorialCondition
	{
		private readonly string m_id;

		private GTC_ConfirmWidgetOpen() {}

		public GTC_ConfirmWidgetOpen(string id)
		{
			m_id = id;
		}

		public bool Evaluate()
		{
			if (EditWidgetView.Current == null)
			{
				return false;
			}

			if (string.IsNullOrEmpty(m_id))
			{
				return EditWidgetView.Current.AreOptionsVisible(EditWidgetView.WidgetOption.Confirm);
			}

			if (OverWorldScene.Instance == null)
			{
				return false;
			}

			if (OverWorldScene.Instance.OverWorldCtrl == null)
			{
				return false;
			}

			if (OverWorldScene.Instance.OverWorldCtrl.EntityInFocus == null)
			{
				return false;
			}

			return OverWorldScene.Instance.OverWorldCtrl.EntityInFocus.ID.Equals(m_id);
		}
	}
}
