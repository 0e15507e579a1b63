/*
 * An event record made through three factories. Analytics events carry a URL, properties and
 * flags, with NORMAL as the default. Break markers carry no URL or properties and are CRITICAL.
 * Freeze markers carry no URL or properties and are NORMAL.
 */
using UnityEngine;





namespace Jalnodor.Libraries.Magic.Analytics
{
	public sealed class MagicEvent
	{
		public MagicEventType type;
		public string url;
		public EventProperties eventProps;
		public EventFlags eventFlags;

		private MagicEvent(MagicEventType aType, string aUrl, EventProperties anEventProps, EventFlags flags)
		{
			this.type = aType;
			this.url = aUrl;
			this.eventProps = anEventProps;
			this.eventFlags = flags;
		}
		public MagicEvent (){}

		public static MagicEvent CreateBreakMarker()
		{
			return new MagicEvent(MagicEventType.BREAK_MARKER, null, null, EventFlags.CRITICAL);
		}

		public static MagicEvent CreateAnalyticsEvent(string url, EventProperties props, EventFlags flags = EventFlags.NORMAL)
		{
			return new MagicEvent (MagicEventType.ANALYTIC, url, props, flags);
		}

		public static MagicEvent CreateFreezeMarker()
		{
			return new MagicEvent(MagicEventType.FREEZE_MARKER, null, null, EventFlags.NORMAL);
		}

		/// <summary>
		/// Unity's Preserve attribute keeps this method, and with it a reference to the public
		/// parameterless constructor, when managed code is stripped.
		/// </summary>
		[UnityEngine.Scripting.PreserveAttribute]
		private MagicEvent _PreserveDefaultConstructor()
		{
			return new MagicEvent ();
		}
	}
}
