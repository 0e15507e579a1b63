using UnityEngine;
using UnityEngine.UI;
using Alvotia.Animation;

namespace Alvotia.Notifications
{
	/// <summary>
	/// A bar that is displayed when a notification needs to be sent to the user.
	/// </summary>
	public class NotificationBarView : NotificationView
	{
		//
		// Constants
		//
		public const string KEY_ALERT = "Alert";
		/// <summary>
		/// These keys must match the sprite keys registered in the SpriteInventory.
		/// </summary>
		public const string KEY_INFO = "Info";
		public const string KEY_DISMISS = "Dismiss";

		//
		// Members
		//
		public SpriteInventory m_spriteInventory;

		[SerializeField]
		private Text m_messageTxt;

		[SerializeField]
		private Image m_contextImage;

		[SerializeField]
		private Image m_alertImage;
		
		[SerializeField]
		private AnimationEventDispatcher m_animationDispatcher;

		//
		// Unity Callbacks
		//
		void Start()
		{
			// Forces the notification handler to check for the next notification
			if (NotificationProvider != null) {
				// Asks the provider for a pending notification as soon as this view starts, so
				// anything queued earlier is shown.
				NotificationProvider.OnNotificationRequested();
			}

			if (m_animationDispatcher != null) {
				m_animationDispatcher.OnEnterFinished += OnShown;
				// Subscribed in Start and never removed, so the dispatcher keeps this view
				// referenced.
				m_animationDispatcher.OnExitFinished += OnHidden;
			}
		}

		//
		// NotificationView Overrides
		//
		protected override void OnUpTimeExpired()
		{
			// Hides after the base handling of the expired up-time, so dismissal runs the same
			// path as a timeout.
			base.OnUpTimeExpired();

			// When the notification's up-time has expired we automatically animate ourself away
			Hide();
		}

		//
		// Interface Methods
		//
		/// <summary>
		/// INotificationActor Interface Method
		/// </summary>
		public override void PushNotification(INotificationData data)
		{
			NotificationID = data.ID;
			// Duration becomes the target up-time that later triggers OnUpTimeExpired.
			m_targetUpTime = data.Duration;

			// Set message
			if (m_messageTxt != null) {
				m_messageTxt.text = data.Message;
			}

			// Set images
			if (m_spriteInventory != null) 
			{
				// Context image
				if (m_contextImage != null)
				{
					m_contextImage.sprite = m_spriteInventory.GetSpriteForKey(data.ImgPath);
				}

				// Alert (left-hand icon)
				if (m_alertImage != null && data is NotificationData)
				{
					// The Tag is cast straight to the enum; values outside it fall to the default
					// and show the alert icon.
					string alertKey = SpriteKeyForNotificationType((NotificationData.Type)data.Tag);
					m_alertImage.sprite = m_spriteInventory.GetSpriteForKey(alertKey);
				}
			}

			// After setting our attributes we present the notification
			Show();
		}


		/// <summary>
		/// Returns a key to use within the <see cref="SpriteInventory"/> in accordance with the input notification type.
		/// </summary>
		protected string SpriteKeyForNotificationType(NotificationData.Type type)
		{
			switch (type) {
				case NotificationData.Type.Info:  	 return KEY_INFO;
				case NotificationData.Type.Dismiss:  return KEY_DISMISS;
				case NotificationData.Type.Alert:
				default:							 return KEY_ALERT;
			}
		}

		/// <summary>
		/// INotificationActor Interface Method
		/// </summary>
		public override void DismissNotification(string notificationID)
		{
			// The id is ignored, so whichever notification is showing gets dismissed.
			OnUpTimeExpired();
		}

		//
		// Animation
		//
		protected override void Show()
		{
			if (m_animationDispatcher != null) {
				m_animationDispatcher.Enter();
			}
		}

		protected override void Hide()
		{
			if (m_animationDispatcher != null) {
				m_animationDispatcher.Exit();
			}
		}

		protected override void OnHidden()
		{
			base.OnHidden();

			// Fired only after the exit animation finishes, so without a dispatcher no dismissal
			// event or next request happens.
			FireNotificationDismissedEvent(NotificationID);

			// If we have more notification's queued allow them to take the floor
			if (NotificationProvider != null) {
				// Requesting the next one only after hiding keeps at most one notification on the
				// bar.
				NotificationProvider.OnNotificationRequested();
			}
		}
	}
}
