/*
 * A component whose public method asks the shared bundle loader to retry failed downloads.
 */
using UnityEngine;

public class Retry : MonoBehaviour
{
    public void RetryFailed()
    {
        MAR.MARHub.bundleLoader.RetryFailedDownloads();
    }
}
