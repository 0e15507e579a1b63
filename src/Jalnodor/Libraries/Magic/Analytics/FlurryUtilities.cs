/*
 * A static helper that takes an app key and branches on whether the player runs on iOS or Android.
 */
using UnityEngine;


namespace Jalnodor.Libraries.Magic.Analytics{
	public class FlurryUtilities
	{
		public FlurryUtilities ()
		{
		}
		
		
		public static void InitializeFlurry(string flurryAppKey){			
			if(Application.platform == RuntimePlatform.IPhonePlayer){
			}else if(Application.platform == RuntimePlatform.Android){
			}
		}
	}
}
