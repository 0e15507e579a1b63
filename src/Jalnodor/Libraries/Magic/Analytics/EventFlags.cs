using System;

namespace Jalnodor.Libraries.Magic.Analytics
{
	/// <summary>
	/// How the event queue treats an event: CRITICAL ones are not tossed when the queue is full,
	/// REPLACEABLE ones replace an older event of the same type and URL, DISPOSABLE ones are not saved.
	/// </summary>
	[Flags]
	public enum EventFlags
	{
		NONE = 0,
		NORMAL = 1,
		CRITICAL = 2,
		REPLACEABLE = 4,
		DISPOSABLE = 8
	}
}
