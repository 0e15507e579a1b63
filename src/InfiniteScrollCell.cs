using UnityEngine;

//we explicitly want this attached
// ReSharper disable once CheckNamespace
public abstract class InfiniteScrollCell : MonoBehaviour
{
	/// <summary>
	/// Data index of the item this cell shows, set by the scroll manager when it moves the cell.
	/// </summary>
	protected int m_index;

	public abstract Rect CellSize { get; }
	public virtual int index { get { return m_index; } set { m_index = value; } }

	public virtual void ResetCell()
	{

	}
}
