/*
 * Recycles a fixed set of cell objects to show a long list in a one-axis ScrollRect. Start runs
 * Initialize, which measures the viewport, picks the axis and calls ResetView. PopulateView then
 * lays out just enough cells from the prototype and sizes the content for every data item. On each
 * scroll change, onValueChanged compares the content position with the last one, and the
 * CheckCells methods move cells that left one end over to the other end, asking the DataSource to
 * fill them for a new index. m_cells stays sorted by index with the lowest first, and every
 * rebinding of a cell goes through RecycleCell.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alvotia
{
	public class InfiniteScrollManager : MonoBehaviour
	{
		public enum ScrollDirection
		{
			Undefined = -1,
			Vertical,
			Horizontal
		}

		public enum MomentumDirection
		{
			Undefined = -1,
			Up,
			Down,
			Left,
			Right
		}

		public bool HasInitialized { get; protected set; }

		public ScrollRect m_scrollRect;
		public GameObject m_cellPrototype;
		/// <summary>
		/// Supplies the item count and fills a cell for an index. Layout and recycling only hand it
		/// indices from 0 to NumberOfCells - 1, as long as the count does not shrink without a
		/// ResetView.
		/// </summary>
		public DataSource m_dataSource;
		
		[SerializeField]
		private bool m_useObjectPooling = true;

		/// <summary>
		/// When set, RecycleCell calls ResetCell on the cell before the data source refills it.
		/// </summary>
		public bool m_resetCellOnRecycle = true;

		private sbyte m_recycleBuffer = 2;

		/// <summary>
		/// Taken from the prototype's CellSize in PopulateView. Only its height or width along the
		/// scroll axis is used, both for spacing and for the off-screen thresholds.
		/// </summary>
		private Rect m_cellSize = new Rect(0f, 0f, 0f, 0f);
		private Rect m_viewSize = new Rect(0f, 0f, 0f, 0f);
		/// <summary>
		/// Copied from the view size. The check methods use its height or width as the far edge
		/// past which the tail cell counts as off screen.
		/// </summary>
		private Rect m_contentOffset = new Rect(0f, 0f, 0f, 0f);

		/// <summary>
		/// Last content position seen by onValueChanged. The sign of the change decides the
		/// momentum direction.
		/// </summary>
		private Vector2 m_prevContentPos = new Vector2();

		/// <summary>
		/// Live cells ordered by index, with the head holding the lowest. ReassignCell keeps this
		/// order when a cell moves to either end.
		/// </summary>
		private List<InfiniteScrollCell> m_cells = new List<InfiniteScrollCell>();

		private ScrollDirection m_direction = ScrollDirection.Undefined;
        
		private void Start() 
		{
			HasInitialized = false;
			Initialize();
		}

		protected virtual void Initialize()
		{
			if (!VerifyResources())
			{
				return;
			}

			// Get the size of the scroll container
			RectTransform contentRect = m_scrollRect.viewport;
			m_viewSize.width = contentRect.rect.size.x;
			m_viewSize.height = contentRect.rect.size.y;

			// Compute an offset to help decide when cells are out of view
			RectTransform theContent = m_scrollRect.content;
			m_contentOffset.width = m_viewSize.width;
			m_contentOffset.height = m_viewSize.height;

			m_prevContentPos = theContent.localPosition;

			m_direction = GetDirection(m_scrollRect);

			HasInitialized = true;

			// Cells are built only here, because ResetView returns early until HasInitialized is
			// true.
			ResetView();
		}

		protected virtual void PopulateView()
		{
			if (!VerifyResources())
			{
				return;
			}

			InfiniteScrollCell theCell = (InfiniteScrollCell)m_cellPrototype.GetComponent<InfiniteScrollCell>();
			if (theCell == null)
			{
				return;
			}

			m_cellSize = theCell.CellSize;

			float targetCellSize = (m_direction == ScrollDirection.Vertical) ? m_cellSize.height : m_cellSize.width;
			float targetViewSize = (m_direction == ScrollDirection.Vertical) ? m_viewSize.height : m_viewSize.width;
			// Cells needed to cover the view plus a spare. With a 500 view and 100-unit cells this
			// is 6, and since the loop stops only when i exceeds it, indices 0 to 6 give seven
			// cells. A 450 view gives 5.5 and six cells.
			float cellCount = (targetViewSize + targetCellSize) / targetCellSize;

			// Never creates more cells than there are data items, so a short list gets one cell
			// per item.
			for(int i = 0; i <= m_dataSource.NumberOfCells - 1; i++)
			{
				// Check to see if the instantiated cell is within the scroll area
				if (i > cellCount)
				{
					break;
				}

				// Instantiate a new cell
				GameObject newCell = CreateCell();
				newCell.transform.SetParent(m_scrollRect.content.transform, false);

				// Set cell position
				float cellOffset = targetCellSize * i;

				// Cells run downward from the content origin when vertical and rightward when
				// horizontal, one cell size apart.
				Vector3 pos = (m_direction == ScrollDirection.Vertical) ? 
					new Vector3(0f, -cellOffset, 0f) : 
					new Vector3(cellOffset, 0f, 0f);

				newCell.transform.localPosition = pos;

				InfiniteScrollCell cell = (InfiniteScrollCell)newCell.GetComponent<InfiniteScrollCell>();
				ReassignCell(cell, i, false);
			}
			
			// Drops leftover velocity and returns the content to the origin, so the new layout
			// starts at the first item.
			m_scrollRect.StopMovement();
			m_scrollRect.content.localPosition = new Vector3(0f, 0f, 0f);

			// Set up content size for the correct orientation
			RectTransform.Axis axis = (m_direction == ScrollDirection.Horizontal) ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical;
			// Content length covers every item. For example, 50 items of 100 give 5000, so
			// scrolling spans the full list though only a few cells exist.
			m_scrollRect.content.SetSizeWithCurrentAnchors(axis, m_dataSource.NumberOfCells * targetCellSize);
		}
		
		/// <summary>
		/// Horizontal alone gives Horizontal. Both flags or neither give Vertical.
		/// </summary>
		private ScrollDirection GetDirection(ScrollRect scrollRect)
		{
			ScrollDirection direction = ScrollDirection.Vertical;

			if (scrollRect.horizontal && scrollRect.vertical)
			{
				Debug.LogWarning("InfiniteScrollManager does not support bi-directional scrollviews. Defaulting to ScrollDirection.Vertical");
			}
			else if (scrollRect.horizontal)
			{
				direction = ScrollDirection.Horizontal;
			}

			return direction;
		}
		
		/// <summary>
		/// Ignores events before initialization and events with no movement on the active axis. It
		/// then tells the check method which way the content moved and stores the new position.
		/// </summary>
		public void onValueChanged(Vector2 distance)
		{
			if(!HasInitialized)
			{
				return;
			}
			
			if(m_direction == ScrollDirection.Vertical && distance.y != 0f)
			{
				// Check for cell repositioning
				float currPos = m_scrollRect.content.transform.position.y;
				// A rising content y means the list moves up, so cells at the top may have left
				// the view.
				CheckCellsVertical(((currPos - m_prevContentPos.y > 0f) ? MomentumDirection.Up : MomentumDirection.Down));
				m_prevContentPos.y = currPos;
			}
			else if (m_direction == ScrollDirection.Horizontal && distance.x != 0f)
			{
				// Check for cell repositioning
				float currPos = m_scrollRect.content.transform.position.x;
				CheckCellsHorizontal(((currPos - m_prevContentPos.x > 0f) ? MomentumDirection.Right : MomentumDirection.Left));
				m_prevContentPos.x = currPos;
			}
		}
		
		/// <summary>
		/// Loops rather than checking once, so one large jump can recycle several cells. It stops
		/// when the edge cell is back in range or the data has no more indices on that side.
		/// </summary>
		private void CheckCellsVertical(MomentumDirection direction)
		{
			if(!VerifyResources())
			{
				return;
			}
			
			Vector3 contentPos = m_scrollRect.content.transform.localPosition;
			if(m_cells == null)
			{
				return;
			}

			int numberOfCells = m_cells.Count;
			if (numberOfCells <= 0)
			{
				return;
			}

			// If we're going up
			if(direction == MomentumDirection.Up)
			{
				while(true)
				{
					InfiniteScrollCell cell = m_cells[0];
					Transform cellXForm = cell.transform;

					float cellPos = contentPos.y + cellXForm.localPosition.y;
					float checkPos = m_cellSize.height;
					if (cellPos > checkPos)
					{
						int lastIndex = m_cells[numberOfCells - 1].index;
						if (lastIndex < m_dataSource.NumberOfCells - 1)
						{
							// Drops the head below the current tail. With 7 cells of 100, a head
							// at local y 0 and content at 150 gives 150, past 100, so the head
							// moves to -700 and takes the index after the tail's.
							float newPos = cellXForm.localPosition.y - (numberOfCells * m_cellSize.height);
							cellXForm.localPosition = new Vector3(0f, newPos, 0f);
							ReassignCell(cell, ++lastIndex, false);
						} else
						{
							break;
						}
					} else
					{
						break;
					}
				}
			}

			// If we're going down
			if(direction == MomentumDirection.Down)
			{
				while(true)
				{
					InfiniteScrollCell cell = m_cells[m_cells.Count - 1];
					Transform cellXForm = cell.transform;

					float cellPos = contentPos.y + cellXForm.localPosition.y;
					// The tail is off the bottom once it sits more than a view height below the
					// origin. It then jumps above the head and takes the index before the head's.
					float checkPos = (-m_contentOffset.height);
					if (cellPos < checkPos)
					{
						int firstIndex = m_cells[0].index;
						if (firstIndex > 0)
						{
							float newPos = cellXForm.localPosition.y + (numberOfCells * m_cellSize.height);
							cellXForm.localPosition = new Vector3(0, newPos, 0);
							ReassignCell(cell, --firstIndex, true);
						} else
						{
							break;
						}
					} else
					{
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Mirrors the vertical check on x. Moving left recycles a head past one cell width left of
		/// the origin to after the tail; moving right recycles a tail beyond the view width to
		/// before the head.
		/// </summary>
		private void CheckCellsHorizontal(MomentumDirection direction)
		{
			if(!VerifyResources())
			{
				return;
			}

			Vector3 contentPos = m_scrollRect.content.transform.localPosition;
			if(m_cells == null)
			{
				return;
			}

			int numberOfCells = m_cells.Count;
			if (numberOfCells <= 0)
			{
				return;
			}

			// If we're going left
			if (direction == MomentumDirection.Left && numberOfCells > 0)
			{
				while(true)
				{
					InfiniteScrollCell cell = m_cells[0];
					Transform cellXForm = cell.transform;

					float cellPos = contentPos.x + cellXForm.localPosition.x;
					float checkPos = -m_cellSize.width;
					if (cellPos < checkPos)
					{
						int lastIndex = m_cells[m_cells.Count - 1].index;
						if (lastIndex < m_dataSource.NumberOfCells - 1)
						{
							float newPos = cellXForm.localPosition.x + (numberOfCells * m_cellSize.width);
							cellXForm.localPosition = new Vector3(newPos, 0, 0);
							ReassignCell(cell, ++lastIndex, false);
						} else
						{
							break;
						}
					} else
					{
						break;
					}
				}
			}

			// If we're going right
			if (direction == MomentumDirection.Right)
			{
				while(true)
				{
					InfiniteScrollCell cell = m_cells[m_cells.Count - 1];
					Transform cellXForm = cell.transform;
					float cellPos = contentPos.x + cellXForm.localPosition.x;
					float checkPos = m_contentOffset.width;
					if (cellPos > checkPos)
					{
						int firstIndex = m_cells[0].index;
						if (firstIndex > 0)
						{
							float newPos = cellXForm.localPosition.x - (numberOfCells * m_cellSize.width);
							cellXForm.localPosition = new Vector3(newPos, 0, 0);
							ReassignCell(cell, --firstIndex, true);
						} else
						{
							break;
						}
					} else
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Checks the references in order and stops at the first missing one, so only that one is
		/// logged. The content and viewport checks run only once the ScrollRect is known to exist.
		/// </summary>
		protected virtual bool VerifyResources()
		{
			bool check = true;

			string errorMsg = "InfiniteScrollManager - This object is missing the following resources:";
			string errorResponse = string.Empty;

			if(m_cellPrototype == null && check)
			{
				errorResponse += " Cell Prototype";
				check = false;
			}

			if(m_scrollRect == null && check)
			{
				errorResponse += ", Scroll View";
				check = false;
			}

			if (check && m_scrollRect.content == null)
			{
				errorResponse += ", Scroll View Content Container";
				check = false;
			}

			if(check && m_scrollRect.viewport == null)
			{
				errorResponse += ", Scroll View Viewport";
				check = false;
			}

			if(m_dataSource == null && check)
			{
				errorResponse += ", Data Source";
				check = false;
			}

			if(!check)
			{
				Debug.LogError(errorMsg + errorResponse);
			}

			return check;
		}
		
		/// <summary>
		/// Moves the cell to the head or tail of m_cells, then sets its index and rebinds it.
		/// Callers must pick the end that keeps the list sorted by index.
		/// </summary>
		private void ReassignCell(InfiniteScrollCell cell, int index, bool moveToHead)
		{	
			m_cells.Remove(cell);
			m_cells.Insert(moveToHead ? 0 : m_cells.Count, cell);
			
			cell.index = index;
			RecycleCell(cell);
		}
		
		/// <summary>
		/// Rebinds each live cell to its current index without moving any cell.
		/// </summary>
		public void RefreshView()
		{
			if(!HasInitialized)
			{
				return;
			}
			
			int cellCount = m_cells.Count;
			for(int i = 0; i < cellCount; i++)
			{
				InfiniteScrollCell cell = m_cells[i];
				RecycleCell(cell);
			}
		}
		
		public void ResetView()
		{
			if(!HasInitialized)
			{
				return;
			}

			ClearView();
			PopulateView();
		}

		/// <summary>
		/// Unlike the other public methods, this one does not wait for initialization.
		/// </summary>
		public virtual void ClearView()
		{
			int cellCount = m_cells.Count;
			for(int i = 0; i < cellCount; i++)
			{
				InfiniteScrollCell cell = m_cells[i];
				DestroyCell(cell.gameObject);
			}
			
			m_cells.Clear();
		}

		protected void RecycleCell(InfiniteScrollCell cell)
		{
			if(cell == null)
			{
				return;
			}

			if(m_resetCellOnRecycle)
			{
				cell.ResetCell();
			}

			m_dataSource.CellAtIndex(cell, cell.index);
		}
		
		/// <summary>
		/// Makes one cell from the prototype, through ObjectPool when pooling is on and by
		/// Instantiate otherwise.
		/// </summary>
		protected virtual GameObject CreateCell()
		{
			GameObject cell = null;
			if(m_useObjectPooling)
			{
				// If the pool is empty, create a new pool
				if(ObjectPool.CountPooled(m_cellPrototype) == 0)
				{
					ObjectPool.CreatePool(m_cellPrototype, 1);
				}

				cell = m_cellPrototype.Spawn();
			} else
			{
				cell = (GameObject)Instantiate(m_cellPrototype);
			}

			return cell;
		}

		/// <summary>
		/// Must match CreateCell: pooled cells go back through Recycle, and others are destroyed.
		/// </summary>
		protected virtual void DestroyCell(GameObject cell)
		{
			if(m_useObjectPooling)
			{
				cell.Recycle();
			} else
			{
				Destroy(cell);
			}
		}
	}
}
