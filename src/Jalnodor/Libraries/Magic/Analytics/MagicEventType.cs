namespace Jalnodor.Libraries.Magic.Analytics
{
	/// <summary>
	/// Kind of a queued MagicEvent. MagicEvent creates ANALYTIC and EventManager tests for
	/// ANALYTICS_EVENT: both name the same kind, an analytics call to post.
	/// </summary>
	public enum MagicEventType
	{
		ANALYTIC = 0,
		ANALYTICS_EVENT = ANALYTIC,
		BREAK_MARKER = 1,
		FREEZE_MARKER = 2
	}
}
