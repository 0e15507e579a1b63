using UnityEngine;

//we explicitly want this attached
// ReSharper disable once CheckNamespace
public abstract class DataSource : MonoBehaviour
{
	/// <summary>
	/// Supplies the item count and fills cells for the scroll manager.
	/// </summary>
	public abstract int NumberOfCells { get; }

	public abstract void CellAtIndex(InfiniteScrollCell cell, int index);
}
