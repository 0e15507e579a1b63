namespace Beldabex
{
	/// <summary>
	/// Called with the tooltip once it is free to show the requester's content.
	/// </summary>
	public delegate void TooltipRequest(ToolTip tooltip);
}
