namespace Beldabex
{
	/// <summary>
	/// Tool tags that are none of the four tools of BeldabexResources.Tags, so
	/// ToolEntry.TagToString gives an empty string for them. None is the "no tool" tag that
	/// MapObstacleEntry also uses.
	/// </summary>
	public static class ToolType
	{
		public const int None = -1;
		public const int Planter = 4;
	}
}
