namespace Beldabex
{
	/// <summary>
	/// Tool tags of spawned tools. TILL is none of the four tools of BeldabexResources.Tags, so
	/// ToolEntry.TagToString gives an empty string for it.
	/// </summary>
	public static class ToolSpawnType
	{
		public const int TILL = 5;
	}
}
