using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	/// <summary>
	/// Lays children out on arcs; only the BestPosition mode places anything, while the other modes
	/// leave positions unchanged.
	/// </summary>
	public class EllipseLayoutGroup : LayoutGroup
	{
		public enum Axis
		{
			Horizontal = 0, Vertical = 1
		}

		public enum Constraints
		{
			/// <summary>
			/// Don't constrain the number of rows or columns.
			/// </summary>
			Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2
		}

		public enum HandleToFit
		{
			BestFit, BestPosition, BestScale
		}

		#region INSPECTOR VARIABLES
		[SerializeField]
		private bool m_allowDebugLog = false;

		/// <summary>
		/// Never set true, so the gizmo branch never runs.
		/// </summary>
		private bool m_allowDebugDraw = false;

		private Vector2[] children;

        private Rect origin;

        private RectTransform rectTrans;
        #endregion

        #region Grid Ellipse Variables
        [Header("Values")]
        [SerializeField]
        protected HandleToFit m_elementsToFit;
        [SerializeField]
        protected int m_forceRowLength;
        [SerializeField, Space(10)]
        protected int[] m_rows;
        [SerializeField]
        protected RowPadding[] m_rowPadding;
        [SerializeField]
        protected RowPadding m_forcedRowPadding;
        [SerializeField]
        protected MinMax m_angleRange;
        #endregion

        private Vector2 scaler = Vector2.one;


        #region Grid Ellipse Accessors
        [SerializeField]
		protected float m_gridWidth = 1.0f;

		[SerializeField]
		protected float m_touchRadius = 30.0f;

        public int[] RowLengths { get { return m_rows; } }
        public MinMax AngleRange { get { return m_angleRange; } }
        public float ForceRowLength { get { return m_forceRowLength; } }
        #endregion

        #region Class Functions

        protected EllipseLayoutGroup() { }

		/// <summary>
		/// Sizes the position buffer to the current child count, then lays out once.
		/// </summary>
		protected override void Start()
		{
			int length = transform.childCount;
			children = new Vector2[length];

			UpdateCellValues();
		}

		protected virtual void Update()
		{
		}

		protected virtual void OnValidate()
		{
			// Editor recalculation only runs while debug logging is enabled.
			if (m_allowDebugLog)
			{
				if (rectTrans == null)
				{
					rectTrans = GetComponent<RectTransform>();
				}
				// The normalized rect size scales the arc: a 300x400 rect gives 0.6 by 0.8.
				scaler = rectTrans.rect.size.normalized;
                UpdateCellValues();
			}
		}

		protected override void OnRectTransformDimensionsChange()
		{
            scaler = GetComponent<RectTransform>().rect.size.normalized;
		}

		protected virtual void OnDrawGizmos()
		{
			if (m_allowDebugDraw)
			{
                
			}
		}
        #endregion

        #region Class functions

        public override void CalculateLayoutInputVertical()
        {
			if (m_allowDebugLog)
			{
				Debug.Log("Calculating new children positions");
			}

            // The buffer is rebuilt each pass, so adding or removing children takes effect the
            // next time layout is calculated.
            children = new Vector2[transform.childCount];

			Vector2 node;
			MinMax aRange;
			float t, zPadding, lenSplit;
			switch (m_elementsToFit)
            {
				// Attempts to fill each child with the respective distances ordering
				case HandleToFit.BestPosition:
				bool teir2 = false;
				// c counts from 1 so t never reaches 0 or 1; children sit between arc ends, not on
				// them.
				for (int c = 1; c <= children.Length; c++)
				{
					t = 0;
					lenSplit = m_gridWidth;
					int index = 0;
					int adjust = c;
					// With more children than the forced row length, children fill m_rows in order
					// across several arcs.
					if (children.Length > m_forceRowLength)
					{
						teir2 = true;
						for (int r = 0; r < m_rows.Length; r++)
						{
							// Moves past full rows: with rows of 3 and 4, child 5 becomes the 2nd
							// on the second row.
							if (adjust > m_rows[r])
							{
								adjust -= m_rows[r];
							}
							else
							{
								// Spaces a row evenly: the 2nd of 4 gets t = 2/5 = 0.4.
								t = (float)adjust/(m_rows[r]+1);
								// Later rows divide the width by fewer rows, so their radius grows
								// toward the full grid width.
								lenSplit /= (m_rows.Length - r);
                                index = r;
								if (m_rowPadding != null && r < m_rowPadding.Length)
								{
                                    lenSplit += -m_rowPadding[r].VertOffset;
								}
								break;
							}
						}
					}
					else
					{
						// One row: with 3 children t is 0.25, 0.5, 0.75 at half the grid width.
						t = (float)c/(children.Length+1);
						lenSplit = (lenSplit / 2);
                        lenSplit += -m_forcedRowPadding.VertOffset;
					}

					// The touch radius pushes every row outward by the same amount.
					lenSplit += m_touchRadius;

					lenSplit *= transform.localScale.magnitude;

					if (teir2){
	                    // If no row fits the child, index stays 0 and row 0's padding is used;
	                    // rows without a padding entry get no extra spacing.
	                    zPadding = (m_rowPadding != null && index < m_rowPadding.Length) ? m_rowPadding[index].space/2 : 0f;
	                    aRange.min = zPadding;
	                    aRange.max = zPadding;
					}
					else {
						zPadding = m_forcedRowPadding.space/2;
						aRange.min = zPadding;
						aRange.max = zPadding;
					}

	                // Widens the angle range by half the row spacing at each end.
	                float rangeMin = m_angleRange.min - aRange.min;
	                float range = (m_angleRange.max + aRange.max) - rangeMin;

	                // Uses 1 - t so the first child lands at the max angle, placing items from the
	                // high-angle end of the arc.
	                float angle = rangeMin + (range * (1-t));
	                if (teir2){
	                    if (m_rowPadding != null && index < m_rowPadding.Length)
	                        angle += m_rowPadding[index].HorzOffset;
					}
					else if (children.Length > 1){
						angle += m_forcedRowPadding.HorzOffset;
					}

	                angle *= Mathf.Deg2Rad;

	                node = new Vector2(lenSplit*Mathf.Cos(angle), lenSplit*Mathf.Sin(angle));

					node.x *= scaler.x;
					node.y *= scaler.y;

					// translate node from local position to default position
					node.x += transform.position.x + (rectTrans.rect.width/2.0f);
					// Relies on rectTrans being set, which Start through UpdateCellValues or
					// OnValidate ensures.
					node.y += transform.position.y - (rectTrans.rect.height/2.0f);

					children[c-1] = new Vector2(node.x, node.y);
				}
			break;

				// Attempts to fills each element and adjust the scaling between children
				case HandleToFit.BestScale:
				
			break;

				// Attempts to fill each element and adjust the scaling between objects down to a minimum,
				// and grow the gridspace
				case HandleToFit.BestFit:

			break;
            }
        }

        public override void SetLayoutVertical()
        {
            for (int i = 0; i < children.Length; i++)
            {
				// Child i gets position i; the negated difference equals the stored point minus
				// this transform's position.
				Vector3 offset = transform.position - (Vector3)children[i];
                transform.GetChild(i).localPosition = -offset;
            }
        }

        public override void CalculateLayoutInputHorizontal() { }
        public override void SetLayoutHorizontal() { }

        /// <summary>
        /// Updates the grid values.
        /// </summary>
        public void UpdateCellValues()
        {
            if (rectTrans == null)
            {
                rectTrans = GetComponent<RectTransform>();
            }

            // Resizes before the recalculation below reallocates it anyway.
            System.Array.Resize(ref children, transform.childCount);

			this.CalculateLayoutInputVertical();
			this.SetLayoutVertical();
        }


		public void UpdatePrefabValues()
		{
		}
        #endregion
    }

    #region Tools

	[System.Serializable]
	public struct MinMax
	{
		public float min;
		public float max;

		/// <summary>
		/// Initializes a new instance of the <see cref="Range"/> struct. 
		/// </summary>
		/// <remarks>
		/// This will create a legitimate range regardless of the parameter order
		/// </remarks>
		public MinMax(float min, float max)
		{
			if (min <= max)
			{
				this.min = min;
				this.max = max;
			}
			else
			{
				this.min = max;
				this.max = min;
			}
		}

		/// <summary>
		/// Gets the maximal range.
		/// </summary>
		public float Range { get { return max - min; } }

		/// <summary>
		/// Gets a random integer from min to max range.
		/// </summary>
		public int GetRandomInt()
		{
			// Uses the float overload, so max is reachable and the cast truncates toward zero.
			float value = 0f;
			value = UnityEngine.Random.Range(this.min, this.max);
			return (int)value;
		}

		/// <summary>
		/// Gets a random float from min to max range.
		/// </summary>
		public float GetRandomFloat()
		{
			float value = 0f;
			value = UnityEngine.Random.Range(this.min, this.max);
			return value;
		}

		/// <summary>
		/// Gets density of a value in the range
		/// </summary>
		/// <param name="value">Value.</param>
		public float GetPercentage(float value)
		{
			// Returns 0 at min and 1 at max; an empty range divides by zero.
			return (float)(value - min) / (float)(max - min);
		}

		public float Lerp(float t)
		{
			// The input is clamped, so the result always stays within the range.
			t = Mathf.Clamp(t, 0f, 1f);
			return min + t * (max - min);
		}


		/// <summary>
		/// Returns if the given value is in Range (min to max range inclusive)
		/// </summary>
		public bool Contains(float value)
		{
			return (value >= min && value <= max);
		}
	}
    #endregion
}
