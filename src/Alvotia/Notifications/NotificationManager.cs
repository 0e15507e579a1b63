/*
 * Scene singleton that fronts a NotificationHandler: callers push and dismiss notifications
 * through Instance, and the manager forwards each call to its handler. In the other direction it
 * subscribes to the handler's selection event in Start and re-raises it as its own
 * NotificationSelectedEvent, so listeners only need the manager. With no handler assigned, push
 * and dismiss do nothing.
 */
using UnityEngine;

namespace Alvotia.Notifications
{
    public class NotificationManager : MonoBehaviour
    {
        /// <summary>
        /// Image keys that callers place in INotificationData.ImgPath, as the test behaviour does.
        /// </summary>
        public const string KEY_GIFT = "Gift";
        public const string KEY_WIFI = "WiFi";
        public const string KEY_ACHIEVEMENT = "Achievement";
        
        public NotificationHandler m_handler;
        
        public delegate void NotificationUpdateHandler(INotificationData notification);
        public event NotificationUpdateHandler NotificationSelectedEvent;
    
            //  ************************************************************************************************************************
    
            public static NotificationManager Instance { get; protected set; }

            //  ************************************************************************************************************************

            void Awake()
            {
                // Instance is assigned in Awake so callers reaching it from another Start see it set.
                Instance = this;
            }

            void Start()
            {
                // Without a handler nothing is subscribed here, so no handler selection reaches
                // NotificationSelectedEvent.
                if (m_handler) 
                {
                    m_handler.NotificationSelectedEvent += OnNotificationSelected;
                }
            }

            //  ************************************************************************************************************************

            public void PushNotifcation(INotificationData notification)
            {
                // A missing handler makes the push a silent no-op; the notification is dropped,
                // not kept for later.
                if (m_handler == null)
                {                    
                    return;
                }

                // Goes through Instance, the manager whose Awake ran last, which is this object
                // when the scene has one manager.
                Instance.m_handler.PushNotifcation(notification);
            }

            //  ************************************************************************************************************************

            public void DismissNotifcation(string notificationID)
            {
                if (m_handler == null)
                {                    
                    return;
                }

                Instance.m_handler.DismissNotification(notificationID);
            }

            //  ************************************************************************************************************************

            public void OnNotificationSelected(INotificationData notification)
            {
                FireNotificationSelectedEvent(notification);
            }

            //  ************************************************************************************************************************

            public void FireNotificationSelectedEvent(INotificationData notification)
            {
                // The null check keeps a raise with no subscribers from throwing
                // NullReferenceException.
                if (NotificationSelectedEvent != null)
                {
                    NotificationSelectedEvent(notification);
                }
            }
  
        //  ************************************************************************************************************************
    }
}
