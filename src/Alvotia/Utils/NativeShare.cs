using UnityEngine;

namespace Alvotia.Utils
{
    /// <summary>
    /// Hands text, a file and a link to the device's share sheet. Only the mobile platforms have
    /// one; elsewhere the request is logged and dropped.
    /// </summary>
    public static class NativeShare
    {
        public static void Share(string body, string filePath, string url, string subject, string mimeType)
        {
            Share(body, filePath, url, subject, mimeType, false, string.Empty);
        }

        public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
        {
            Debug.Log(string.Format("NativeShare: no share sheet on {0}; \"{1}\" ({2}) not shared", Application.platform, subject, filePath));
        }
    }
}
