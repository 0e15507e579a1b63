/*
 * Serializable notification payload whose constructor fills every property with a default: empty
 * strings, tag 0, a 3.5-second duration and user dismissal allowed.
 */
using System;

namespace Alvotia.Notifications
{
	[Serializable]
	public class NotificationData : INotificationData
	{
		public enum Type {
			Undefined,
			Dismiss,
			Info,
			Alert
		}

		//
		// Constants
		//
		public const float DEFAULT_DURATION = 3.5f;


		//
		// Interface Properties
		//
		public string ID { get; set; }
		public int Tag { get; set; }
		public float Duration { get; set; }
		public bool UserCanDismiss { get; set; }
		public string Message { get; set; }
		public string ImgPath { get; set; }

		public NotificationData()
		{
			ID				= string.Empty;
			// Tag 0 casts to Type.Undefined, the first member of Type.
			Tag				= 0;
			Duration		= DEFAULT_DURATION;
			UserCanDismiss  = true;
			Message			= string.Empty;
			ImgPath			= string.Empty;

		}
	}
}
