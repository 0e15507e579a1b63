namespace Alvotia.Notifications
{
    /// <summary>
    /// Source of the notifications a view shows (NotificationHandler is the base implementation).
    /// </summary>
    public interface INotificationProvider
    {
        void PushNotifcation(INotificationData notification);
        void DismissNotification(string notificationID);
        void OnNotificationSelected(string notificationID);
        void OnNotificationDismissed(string notificationID);
        void OnNotificationRequested();
    }
}
