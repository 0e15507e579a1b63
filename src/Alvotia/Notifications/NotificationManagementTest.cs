/*
 * Test behaviour whose public handlers push dismissable, indismissable and informative
 * notifications through the NotificationManager singleton and dismiss the latest one. Each push
 * increments a shared counter and records its ID, so dismissal always targets the most recent
 * push. The selection event routed back from the manager opens a dialog for informative entries
 * only.
 */
using UnityEngine;

namespace Alvotia.Notifications
{
   public class NotificationManagementTest : MonoBehaviour
   {
		int messagesSent;
		/// <summary>
		/// ID of the last pushed notification, for example "data_3" after the third push of any
		/// kind. It stays empty until the first push.
		/// </summary>
		string currentID = string.Empty;
		
		void Start()
		{
			NotificationManager.Instance.NotificationSelectedEvent += OnNotificationSelected;
		}
		
		void Update()
		{
			
		}
		
		public void OnDismissableSelected(string ID)
		{
			++messagesSent;
			currentID = "data_" + messagesSent.ToString();
			
			INotificationData data = new NotificationData();
			data.ID = currentID;
			data.UserCanDismiss = true;
			data.Message = "Notification number " + messagesSent.ToString() + " is dismissable.";
			data.ImgPath = NotificationManager.KEY_ACHIEVEMENT;
			data.Tag = 1;
			
			NotificationManager.Instance.PushNotifcation(data);
		}
		
		public void OnIndismissableSelected(string ID)
		{
			++messagesSent;
			currentID = "data_" + messagesSent.ToString();
			
			INotificationData data = new NotificationData();
			data.ID = currentID;
			data.UserCanDismiss = false;
			data.Message = "Notification number " + messagesSent.ToString() + " is indismissable.";
			data.ImgPath = NotificationManager.KEY_WIFI;
			data.Tag = 3;
			// Duration is set only on this kind of notification; the other two leave it unset.
			data.Duration = 0f;
			
			NotificationManager.Instance.PushNotifcation(data);
		}
		
		public void OnDismissNotification()
		{
			NotificationManager.Instance.DismissNotifcation(currentID);
		}
		
		public void OnInformativeSelected(string ID)
		{
			++messagesSent;
			currentID = "data_" + messagesSent.ToString();
			
			INotificationData data = new NotificationData();
			data.ID = currentID;
			data.UserCanDismiss = true;
			data.Message = "Notification number " + messagesSent.ToString() + " is informative.";
			data.ImgPath = NotificationManager.KEY_GIFT;
			data.Tag = 2;
			
			NotificationManager.Instance.PushNotifcation(data);
		}
		
		public void OnNotificationSelected(INotificationData data)
		{
			// Only tag 2, set by OnInformativeSelected, opens a dialog; tags 1 and 3 are ignored
			// here.
			if(data.Tag == 2)
			{
				GenericDialog dialog = GenericDialog.Create(GenericDialog.DialogType.Okay, "Prefabs/Alvotia/Dialogs/GenericDlg");
				dialog.Title       = "Notification Selected";
				dialog.Description = data.Message;
			}
		}
	}
}
