namespace WELRIVEX
{
	/// <summary>
	/// Whether an entry is a virtual or a physical item; compared with an entry's int Tag. A physical
	/// item is a decoration placed on the map: the config data's "vanity" tag.
	/// </summary>
	public enum TagType
	{
		Virtual,
		Physical = (int)Beldabex.BeldabexResources.BeldabexTag.Vanity
	}
}
