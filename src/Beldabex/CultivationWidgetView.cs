/*
 * Holds the slots of the cultivation widget and forwards per-slot updates to them. SetMaxCellCount
 * activates the default background and fills the slot array with prefab copies parented under
 * ShopItems. The index-based setters then change the slot at that index. Contains and
 * RefreshCellAt read m_cells directly, so SetMaxCellCount must run before them. The static Current
 * points at the last enabled view. The page buttons raise events carrying a step of -1 or +1.
 */
using System;
using UnityEngine;


namespace Beldabex
{
    public class CultivationWidgetView : MonoBehaviour
    {
		#region NESTED CLASSES
		/// <summary>
		/// diff is the page step: -1 from the back button, +1 from the forward button.
		/// </summary>
		public delegate void PageCountChange(int diff);
		/// <summary>
		/// Cast to int, each value indexes m_backgroundTransform: Default 0, Large 1, Small 2.
		/// </summary>
		protected enum Backgrounds
        {
            Default,
            Large,
            Small
        }
		#endregion

		#region INSPECTOR VARIABLES
		[SerializeField]
        protected Transform ShopItems;

		[SerializeField]
        protected GameObject m_cellPrefab;

        /// <summary>
		/// Containing list of the widget's slots.
		/// </summary>
		protected FanWidgetItemView[] m_cells;

        [SerializeField]
		private RectTransform[] m_backgroundTransform;
		#endregion

		#region CLASS PROPERTIES
		public static CultivationWidgetView Current { get; protected set; }

		public event PageCountChange BackwardPageFlipEvent;
		public event PageCountChange ForwardPageFlipEvent;

		#endregion

		/// <summary>
		/// Sets the instance variable accordingly.
		/// </summary>
		protected virtual void OnEnable()
		{
			Current = this;
		}

		/// <summary>
		/// Unsets the instance variable accordingly.
		/// </summary>
		protected virtual void OnDisable()
		{
			// Clears only if this is still the current view, so disabling an older view leaves a
			// newer one registered.
			if (Current == this)
			{
				Current = null;
			}
		}

		public int MaxCellCount
		{
			// Reports 0 until SetMaxCellCount has built the array.
			get { return m_cells != null ? m_cells.Length : 0; }
		}

		public FanWidgetItemView GetCell(int index)
		{
			// Returns null instead of throwing for a missing array or an index outside
			// 0..Length-1.
			return m_cells != null && index >= 0 && index < m_cells.Length ? m_cells[index] : null;
		}

		public bool Contains(string id)
		{
			// Matches by exact string equality on each slot's ID and stops at the first hit.
			for (int i = 0; i < m_cells.Length; i++)
			{
				if (m_cells[i].ID.Equals(id)){
					return true;
				}
			}

			return false;
		}

		public RectTransform ActiveBounds { get; protected set; }

		public virtual void SetItemID(int index, string id)
		{
			// Indexes past the end and empty slots are ignored without error.
			if (index < m_cells.Length && m_cells[index] != null)
            {
                m_cells[index].ID = id;
			}
		}

		//Set max widget slots
		public virtual void SetMaxCellCount(int count, int numbOfPages = 1)
		{
            // Selects background 0 and sets ActiveBounds before any cell exists.
            SetActiveBackground();

			// Builds a new array of count slots; count 0 leaves an empty widget.
			m_cells = new FanWidgetItemView[count];
			for (int i = 0; i < m_cells.Length; i++)
			{
                GameObject temp = GameObject.Instantiate(m_cellPrefab, ShopItems) as GameObject;
                FanWidgetItemView cell = temp.GetComponent<FanWidgetItemView>();
				
				// Clears any icon and re-enables the arrow and storage parts so each new slot
				// starts blank.
				cell.RefreshCell();

				m_cells[i] = cell;
			}
		}

		public virtual void SetAmount(int index, string amt)
		{
			if (index < m_cells.Length && m_cells[index] != null)
			{
				m_cells[index].SetAmount(amt);
			}
		}

		public virtual void SetAmount(int index, bool isNew)
		{
			if (index < m_cells.Length && m_cells[index] != null)
			{
				// Passes an empty amount, so isNew true shows the toast and false hides the amount
				// text.
				m_cells[index].SetAmount(String.Empty, isNew);
			}
		}

		public virtual void SetItemViewIcon(int index, RectTransform rect, bool isOwned = true)
		{
			if (index < m_cells.Length && m_cells[index] != null)
			{
				m_cells[index].SetItemViewIcon(rect, isOwned);
			}
		}

        protected virtual void SetActiveBackground(Backgrounds bg = Backgrounds.Default)
        {

            int bgIndex = (int)bg;

            // Out-of-range values leave every background and ActiveBounds unchanged. For example,
            // Large gives index 1, so only element 1 is activated and becomes ActiveBounds.
            if (bgIndex >= 0 && bgIndex < m_backgroundTransform.Length)
            {
                for (int i = 0; i < m_backgroundTransform.Length; ++i)
                {
                    RectTransform targetRect = null;

                    targetRect = m_backgroundTransform[i];

                    targetRect.gameObject.SetActive(i == bgIndex);
                }

                ActiveBounds = m_backgroundTransform[bgIndex];
            }
        }

		public virtual void DisableElementAt(int index, bool disabled)
		{
			if (index < m_cells.Length && m_cells[index] != null)
			{
                m_cells[index].IsElementDisabled(disabled);
            }
		}

        public virtual void SetCellActiveAt(int index, bool active)
        {
            if (index < m_cells.Length && m_cells[index] != null)
            {
                m_cells[index].gameObject.SetActive(active);
            }
        }

		/// <summary>
		/// The default -1 refreshes every non-null slot; any other value refreshes that one slot.
		/// </summary>
		public virtual void RefreshCellAt(int index = -1)
		{
            if (index == -1)
            {
                for (int i = 0; i < m_cells.Length; i++)
                {
                    if (m_cells[i] != null)
                    {
                        m_cells[i].RefreshCell();
                    }
                }
            }
            else
            {
                if (index < m_cells.Length && m_cells[index] != null)
                {
                    m_cells[index].RefreshCell();
                }
            }
		}

        public virtual void RefreshToastIcons(bool enabled){
            
        }

        public virtual void OnBackPagePressed(){
            if(BackwardPageFlipEvent != null){
                BackwardPageFlipEvent.Invoke(-1);
            }
        }

        public virtual void OnForwardPagePressed(){
            if (ForwardPageFlipEvent != null)
            {
                ForwardPageFlipEvent.Invoke(+1);
            }
        }
    }
}
