/*
 * Queues notifications first in, first out and feeds them one at a time to a single
 * NotificationView. The head entry stays queued while the view shows it and leaves the queue in
 * OnNotificationDismissed, which the view's dismissed event calls. A push made while a request is
 * still open goes straight to the view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Alvotia.Notifications
{
    
    public class QueuedNotificationHandler : NotificationHandler
    {
        public NotificationView m_view;

        /// <summary>
        /// The head is the entry currently handed to the view; later pushes wait behind it.
        /// </summary>
        Queue<INotificationData> m_pendingNotifications = new Queue<INotificationData>();

        //  ************************************************************************************************************************
        
        void Start()
        {
            // Registering as the view's provider and subscribing to its events happen in Start, so
            // a view assigned after Start is not wired up by this code.
            if(m_view != null)
            {
	            m_view.NotificationProvider = this;
	            m_view.NotificationSelectedEvent += OnNotificationSelected;
	            m_view.NotificationDismissedEvent += OnNotificationDismissed;
            }
        }
        
        //  ************************************************************************************************************************

        public override void PushNotifcation(INotificationData notification)
        {
            m_pendingNotifications.Enqueue(notification);

            // If a request is still open because the queue was empty, the new entry is shown at
            // once.
            if (NotificationRequested)
            {
                OnNotificationRequested();
            }
        }

        //  ************************************************************************************************************************

        public override void DismissNotification(string notificationID)
        {
            if (m_view != null)
            {
                m_view.DismissNotification(notificationID);
            }
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************

        public override void OnNotificationRequested()
        {
            // The flag stays true when nothing can be shown, either because the queue is empty or
            // because there is no view, and it is cleared only after a successful push. After a
            // dismissal, the next entry waits for another request.
            NotificationRequested = true;
            
            INotificationData data = null;

            if (m_pendingNotifications.Count > 0)
            {
                data = m_pendingNotifications.Peek();
            }

            if (data != null && m_view != null)
            {
                m_view.PushNotification(data);
                NotificationRequested = false;
            }
        }

        //  ************************************************************************************************************************

        public override void OnNotificationSelected(string notificationID)
        {
            // Selection and dismissal act on the queue head. On an empty queue, Peek and Dequeue
            // throw InvalidOperationException.
            HandleSelectedNotification(m_pendingNotifications.Peek());
        }

        //  ************************************************************************************************************************

        public override void OnNotificationDismissed(string notificationID)
        {
            m_pendingNotifications.Dequeue();
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
