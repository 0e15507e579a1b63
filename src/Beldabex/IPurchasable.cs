namespace Beldabex
{
	/// <summary>
	/// Something a purchase handler can buy: the catalog entry's ID and tag.
	/// </summary>
	public interface IPurchasable
	{
		string EntityID { get; }

		int Tag { get; }
	}
}
