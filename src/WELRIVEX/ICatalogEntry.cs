namespace WELRIVEX
{
	/// <summary>
	/// An entry of a Catalog, which keys it by ID.
	/// </summary>
	public interface ICatalogEntry
	{
		string ID { get; }

		string Name { get; set; }

		string Description { get; set; }

		int Tag { get; set; }
	}
}
