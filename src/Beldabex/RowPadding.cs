namespace Beldabex
{
	/// <summary>
	/// Offsets and spacing of one row of an EllipseLayoutGroup.
	/// </summary>
	[System.Serializable]
	public struct RowPadding
	{
		public float VertOffset;
		public float HorzOffset;
		public float space;
	}
}
