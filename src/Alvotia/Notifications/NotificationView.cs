/*
 * Abstract base for a component that presents notifications on screen. Subclasses implement
 * pushing, dismissing, showing and hiding, then report back through the protected Fire helpers; a
 * handler such as QueuedNotificationHandler subscribes to the selection and dismissal events. The
 * base also runs an optional display timer in Update: a positive m_targetUpTime starts counting,
 * and OnUpTimeExpired is the hook that runs when the count reaches it.
 */
using UnityEngine;

namespace Alvotia.Notifications
{
    public abstract class NotificationView : MonoBehaviour
    {
        // public

        public delegate void ViewStateHandler(NotificationView view);
        public delegate void NotificationStateHandler(string notificationID);

        // protected

        protected string NotificationID { get; set; }
        /// <summary>
        /// Set by the owning handler to itself, which lets a view reach back to the source of its
        /// notifications.
        /// </summary>
        public INotificationProvider NotificationProvider { get; set; }

        /// <summary>
        /// Seconds accumulated since the timer started; m_targetUpTime is the limit, and a limit of
        /// zero or less leaves the timer idle.
        /// </summary>
        protected float m_upTime;
        protected float m_targetUpTime;

        //  ************************************************************************************************************************

        public event ViewStateHandler ViewHiddenEvent;
        public event ViewStateHandler ViewShownEvent;
        public event NotificationStateHandler NotificationSelectedEvent;
        public event NotificationStateHandler NotificationDismissedEvent;

        //  ************************************************************************************************************************

        public abstract void PushNotification(INotificationData data);
        public abstract void DismissNotification(string notificationID);

        protected abstract void Show();
        protected abstract void Hide();

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************

        protected virtual void Update()
        {
            // Example: with m_targetUpTime at 3 and frames of 0.02 s, m_upTime reaches 3 after
            // about 150 frames and the expiry hook runs.
            if (m_targetUpTime > 0f)
            {
                m_upTime += Time.deltaTime;
                
                if (m_upTime >= m_targetUpTime)
                {
                    // Because m_upTime only grows while the target stays positive, an override of
                    // OnUpTimeExpired that neither clears the target nor calls this base version
                    // is called again on every later frame.
                    OnUpTimeExpired();
                }
            }
        }

        //  ************************************************************************************************************************

        protected virtual void OnUpTimeExpired()
        {
            // Zeroing both stops the timer; a subclass starts it again by setting a new positive
            // m_targetUpTime.
            m_targetUpTime = m_upTime = 0f;
        }

        //  ************************************************************************************************************************
        
        public virtual void OnNotificationSelected(string notificationID)
        {
            // Raises NotificationSelectedEvent with the view's NotificationID property.
            FireNotificationSelectedEvent(NotificationID);
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
        
        protected virtual void OnShown()
        {
            FireViewShownEvent();
        }
        
        //  ************************************************************************************************************************
        
        protected virtual void OnHidden()
        {
            FireViewHiddenEvent();
        }
    
        //  ------------------------------------------------------------------------------------------------------------------------

        protected virtual void FireViewShownEvent()
        {
            // Each Fire helper checks for subscribers first, since raising a null event throws
            // NullReferenceException.
            if(ViewShownEvent != null)
            {
                ViewShownEvent(this);
            }
        }
    
        //  ------------------------------------------------------------------------------------------------------------------------

        protected virtual void FireViewHiddenEvent()
        {
            if(ViewHiddenEvent != null)
            {
                ViewHiddenEvent(this);
            }
        }

        //  ------------------------------------------------------------------------------------------------------------------------
        
        protected void FireNotificationSelectedEvent(string notificationID)
        {
            if(NotificationSelectedEvent != null)
            {
                NotificationSelectedEvent(notificationID);
            }
        }
        
        //  ------------------------------------------------------------------------------------------------------------------------
        
        protected void FireNotificationDismissedEvent(string notificationID)
        {
            if(NotificationDismissedEvent != null)
            {
                NotificationDismissedEvent(notificationID);
            }
        }

        //  ************************************************************************************************************************
        //  ************************************************************************************************************************
    }
}
