namespace WELRIVEX
{
	/// <summary>
	/// Whether an entry is a virtual or a physical item; compared with an entry's int Tag.
	/// </summary>
	public enum TagType
	{
		Virtual,
		Physical
	}
}
