/*
 * Abstract Unity component base for notification providers. Subclasses supply pushing and
 * dismissing, plus the responses to select, dismiss and request events. The shared selection path
 * dismisses a tapped notification when allowed, then raises NotificationSelectedEvent to
 * listeners.
 */
using UnityEngine;
using TinyJSON;

namespace Alvotia.Notifications
{
	public abstract class NotificationHandler : MonoBehaviour, INotificationProvider
	{
		//
		// Backing Proerties
		//
		private bool m_notificationRequested;
		public bool NotificationRequested {
			get { return m_notificationRequested; }
			set { m_notificationRequested = value; }
		}

		//
		// Delegates
		//
		public event NotificationSelectedHandler NotificationSelectedEvent;
		public delegate void NotificationSelectedHandler(INotificationData notification);

		//
		// INotificationProvider Methods
		//
		public abstract void PushNotifcation(INotificationData notification);
		public abstract void DismissNotification(string notificationID);

		//
		// Event response methods
		//
		public abstract void OnNotificationSelected(string notificationID);
		public abstract void OnNotificationDismissed(string notificationID);
		public abstract void OnNotificationRequested();

		//
		// Semi-Implemented
		//
		public virtual void HandleSelectedNotification(INotificationData notification)
		{
			// We escape some notifications from being dismissed when the user taps them
			if (notification.UserCanDismiss) {
				// Dismissal is requested before listeners hear of the selection; notifications
				// with UserCanDismiss false stay up but still raise the event.
				DismissNotification(notification.ID);
			}

			FireNotificationSelectedEvent(notification);
		}

		public virtual void FireNotificationSelectedEvent(INotificationData notification)
		{
			// The null check skips raising when no handler is subscribed.
			if (NotificationSelectedEvent != null) {
				NotificationSelectedEvent(notification);
			}
		}
	}

}
