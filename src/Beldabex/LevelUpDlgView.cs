/*
 * Level-up dialog view: Create pushes the prefab through DialogManager, and the controller then
 * fills it through the InfiniteScrollManager, sets the level subtitle and listens for
 * DialogClosedEvent. Both closing and confirming raise that event, and ClearView empties every
 * inventory row cell under the content transform.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using WELRIVEX;
using Alvotia;

namespace Beldabex
{
	public class LevelUpDlgView : StorageDetailView
	{
		protected const string k_subTitle = "Congratulations! You've just become a level ";
        private const string m_dialogPrefabPath = "Prefabs/Beldabex/Dialogs/LevelUpDlg";

		[SerializeField]
		private TextMeshProUGUI m_subTitle = null;

		[SerializeField]
		private ScrollRect m_scrollRect;

		[Space(10)]
		[SerializeField]
		private GameObject m_shareFeatureParent = null;

		/// <summary>
		/// Public so the controller can set itself as the data source before the first Refresh.
		/// </summary>
		public InfiniteScrollManager m_manager;

		[SerializeField]
		private RectTransform m_content = null;

		[SerializeField]
		private RectTransform m_viewPort = null;

		public RectTransform ViewPort
		{
			get{ return m_viewPort;}
			protected set{m_viewPort = value;}
		}

		public static LevelUpDlgView Create()
		{
            // Returns null when the pushed object has no LevelUpDlgView, and callers check for
            // this.
            LevelUpDlgView view = DialogManager.Instance.PushDialog(Resources.Load(m_dialogPrefabPath) as GameObject, "level_up_dialog", true, "default_layer") as LevelUpDlgView;
			return view;		
		}

		public void SetSubtitleLevel(int level)
		{
			if(m_subTitle != null)
			{
				// Level 7, for example, reads "Congratulations! You've just become a level 7
				// gardener."
				m_subTitle.text = k_subTitle 
                    + level.ToString() + " gardener.";
			}
		}

		public void ShareWithFriends(bool canShare)
		{
			if(m_shareFeatureParent != null)
			{
				m_shareFeatureParent.SetActive(canShare);
			}
		}

		public void EnableScrollRect(bool enabled)
		{
			if(m_scrollRect != null)
			{
				m_scrollRect.enabled = enabled;
			}
		}

		public void ClearView()
		{
			if(m_content != null)
			{
				InvItemView[] items = m_content.GetComponentsInChildren<InvItemView>();
				foreach(InvItemView item in items)
				{
					for(int i = 0; i < item.CellCount; i++)
					{
						item.ClearViewAtIndex(i);
					}
				}
			}
		}

		/// <summary>
		/// Rows are rebuilt only when refreshIcons is true; false does nothing.
		/// </summary>
		public override void Refresh (bool refreshIcons = true)
		{
			if(refreshIcons)
				m_manager.RefreshView();
		}

		public override void Show(DialogResultMethod resultCallback)
		{
			m_resultCallback = resultCallback;

			// Uses the AnimatedPanel's show animation when there is one, otherwise forces the
			// dialog visible at once.
			AnimatedPanel animPanel = this.GetComponent<AnimatedPanel>();
			if(animPanel != null)
			{
				animPanel.Show();
			}
			else
			{
				ForceShowDialog(true);
			}
		}

		public override void Close(bool forceClose)
		{
			base.Close(forceClose);

			// Raised after the base close has run, so listeners react once closing has begun.
			if(DialogClosedEvent != null)
			{
				DialogClosedEvent();
			}		
		}

		public delegate void DialogEvent();
		public event DialogEvent DialogClosedEvent;

		public virtual void OnConfirmPressed()
		{
			this.Confirm();
			// This path raises the event too; LevelUpDlgCtrl's handler clears m_showAd after
			// playing, so a second raise plays nothing.
			if(DialogClosedEvent != null)
			{
				DialogClosedEvent();
			}
		}
		
		/// <summary>
		/// Returns a uniform scale that fits the child's longer side into the parent's shorter
		/// side: a 200x100 parent and a 50x80 child give 100 / 80 = 1.25. A null argument gives
		/// scale 1.
		/// </summary>
		public Vector3 ScaleImage(RectTransform parent, RectTransform child)
		{
			float scale = 1f;
			if(parent != null && child != null)
			{
				Vector2 parentSize = parent.sizeDelta;
				float availableWidth = Mathf.Min(parentSize.x, parentSize.y);
				
				Vector2 bouqSize = child.sizeDelta;
				float bouqWidth = Mathf.Max(bouqSize.x, bouqSize.y);
				
				scale = availableWidth / bouqWidth;
			}
			return new Vector3(scale, scale , 1.0f);
		}
	}
}
