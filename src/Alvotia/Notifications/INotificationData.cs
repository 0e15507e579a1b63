/*
 * Data of one notification, which INotificationProvider dismisses, selects or reports dismissed by
 * its ID.
 */
namespace Alvotia.Notifications
{
    public interface INotificationData
    {
        string ID { get; set; }
        int Tag { get; set; }
        float Duration { get; set; }
        bool UserCanDismiss { get; set; }
        string Message { get; set; }
        string ImgPath { get; set; }
    }
}
