/*
 * Asks the player to confirm leaving with a yes/no dialog, then runs an exit action for the
 * current platform. Start registers this component with BackoutDelegator and picks that action
 * once: on Android the app is sent to the background, in the editor nothing happens, and elsewhere
 * the application quits. OnBackout builds a dialog only while the field holds none, so repeated
 * back requests do not stack dialogs.
 */
using UnityEngine;
using Alvotia;

namespace Beldabex
{
	public class DefaultBackoutHandler
		: MonoBehaviour
		, IBackoutHandler
	{
		private delegate	void		BackoutDelegate();
		private BackoutDelegate			m_backoutDelegate		= null;
		private BeldabexGenericDialog		dlg						= null;

		private void					Start()
		{
			BackoutDelegator.Instance.DefaultBackoutHandler		= this;

			if( Application.platform == RuntimePlatform.Android )
			{
				m_backoutDelegate	= new BackoutDelegate(AndroidBackout);
			}
			else if( Application.isEditor )
			{
				m_backoutDelegate	= new BackoutDelegate(EditorBackout);
			}
			else
			{
				m_backoutDelegate	= new BackoutDelegate(DefaultBackout);
			}
		}

		public void					OnBackout()
		{
			// The dialog is kept in this field after creation, so later calls do nothing while it
			// is still held.
			if( dlg == null)
			{
				dlg						= BeldabexGenericDialog.Create ( GenericDialog.DialogType.YesNo, false, "generic", false, string.Empty );
				if (dlg != null )
				{
					dlg.OnYesSelectedEvent		+= OnBackoutConfirmed;
					dlg.Title					= "Leaving So Soon?";
					dlg.Description				= "Are you sure you want to leave the garden?";
					dlg.SubTitle				= string.Empty;
				}
			}
		}	

		private void				OnBackoutConfirmed(IDialog dialog)
		{
			if( m_backoutDelegate != null )
				m_backoutDelegate();
		}

		private void DefaultBackout()
		{
			Application.Quit();
		}

		private void EditorBackout()
		{

		}

		private void AndroidBackout()
		{
			AndroidJavaClass 	jc 				= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject 	obj_Activity 	= jc.GetStatic<AndroidJavaObject>("currentActivity");
			// Calls the Android activity's moveTaskToBack, which backgrounds the app instead of
			// ending it.
			obj_Activity.Call<bool>("moveTaskToBack", true);
		}
	}
}
