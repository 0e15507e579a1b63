namespace WELRIVEX
{
	/// <summary>
	/// Something a loader fills one item at a time (e.g. a Catalog).
	/// </summary>
	public interface ILoadable<T>
	{
		void Add(T item);
	}
}
