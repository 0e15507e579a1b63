/*
 * Passes crash-report user data to static Java methods through the current Unity Android activity.
 * Each setter forwards its strings to CallStaticActivityMethod. That method catches and logs any
 * exception, so callers never see a failure.
 */
using UnityEngine;

public static class BeldabexNativeBridge
{
	public static void SetCrashlyticsUserId(string userId)
	{
		CallStaticActivityMethod ("SetCrashlyticsUserId", userId);
	}

	public static void SetCrashlyticsUserName(string userName)
	{
		CallStaticActivityMethod ("SetCrashlyticsUserName", userName);
	}

	public static void SetCrashlyticsUserEmail(string userEmail)
	{
		CallStaticActivityMethod ("SetCrashlyticsUserEmail", userEmail);
	}

	public static void SetCrashlyticsString(string key, string value)
	{
		CallStaticActivityMethod ("SetCrashlyticsString", key, value);
	}

	public static void CallStaticActivityMethod(string method, params string[] data)
	{
		try
		{
			using (AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject> ("currentActivity"))
				{
					// Each string is passed to the static Java method as its own argument.
					activity.CallStatic (method, (object[]) data);
				}
			}
		}
		catch (System.Exception e)
		{
			Debug.LogError (e);
		}
	}
}
