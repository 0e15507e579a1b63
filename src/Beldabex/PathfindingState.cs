namespace Beldabex
{
	/// <summary>
	/// A* state of a cell: not yet reached, on the open list, or done.
	/// </summary>
	public enum PathfindingState
	{
		Untested,
		Open,
		Closed
	}
}
