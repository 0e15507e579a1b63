/*
 * Switches the HUD between the player's own garden (Default) and a visited garden (Visitation).
 * Start compares the current player with the local player to choose the view. A switch deactivates
 * the objects of the old view and activates those of the new one. In Visitation it also fetches
 * the visited player's "profile" storage and shows the garden name from it. OnHomePressed makes
 * the local player current again and loads the overworld scene.
 */
using UnityEngine;
using TMPro;
using Alvotia;
using Alvotia.ResourceManagement;
using Alvotia.SceneManagement;

namespace Beldabex
{
	public class VisitationHUDCtrl : MonoBehaviour
	{
		public	bool				m_allowDebug				= false;

		private	PlayerManager		m_playerManager				= null;
		
		[SerializeField]
		[Header("Default")]
		private GameObject			m_progressBar				= null;
		[SerializeField]
		private GameObject			m_shop						= null;
		[SerializeField]
		private GameObject			m_prestigeIcon				= null;

		[SerializeField]
		[Header("Visitation")]
		private GameObject			m_homeButton				= null;
		[SerializeField]
		private GameObject			m_gardenNameParent			= null;
		[SerializeField]
		private TMP_Text			m_gardenNameTMP				= null;

		private ViewStates			m_currentState				= ViewStates.Invalid;

		private	Settings			m_settingsSurogate			= new Settings();

		private	SettingsSerializer	m_settingsSerializer		= new SettingsSerializer( "settings" );

		private enum				ViewStates
		{
			Invalid						= -1	,
			Default							,
			Visitation						,
		}

		private void				Awake()
		{
			// Debug logging stays off outside debug builds whatever the inspector says.
			m_allowDebug			= Debug.isDebugBuild && m_allowDebug;
		}

		private void				Start()
		{
			m_playerManager			= PlayerManager.Instance;

			if( m_playerManager != null )
			{
				//Default for the local player, Visitation for anyone else
				ViewStates state		= m_playerManager.CurrentPlayer.playerID == m_playerManager.LocalPlayer.playerID ? ViewStates.Default : ViewStates.Visitation;
				SwitchHUDView(state);
			}
		}

		private void SwitchHUDView(ViewStates state)
		{
			// On the first switch the state is Invalid, so SetStateAs matches no case and
			// deactivates nothing.
			SetStateAs(m_currentState, false);

			m_currentState			= state;

			SetStateAs(m_currentState, true);

			Player player = null;

			switch(state)
			{
				case ViewStates.Visitation:
					if( m_playerManager != null )
					{
						player = m_playerManager.CurrentPlayer;

						string playerID = player.playerID;

						// The callbacks capture playerID and write into the shared settings
						// surrogate.
						var onResultReceived = new System.Action<Alvotia.RestfulService.StorageGetResult>( result =>
						{
							try
							{
								m_settingsSerializer.Deserialize( result.storage_data, ref m_settingsSurogate );
							}
							catch( System.ArgumentException e )	{ Debug.LogFormat( "Unhandled serialization exception={0}", e.ToString() ); }


							// The label is set even when deserialization threw, from whatever the
							// surrogate then holds, with "Local Garden" passed to GetTag as the
							// second argument.
							m_gardenNameTMP.text = m_settingsSurogate.GetTag("garden_name", "Local Garden");
						});

						var onError = new System.Action<System.Exception>(error =>
						{
							if( m_allowDebug )
								Debug.LogFormat("VisitationHUDCtrl.cs request for player data with id {0} failed.", playerID);

							// A failed request shows a fixed label instead of a name.
							m_gardenNameTMP.text = "Not My Garden";
						});

						// The request is queued with both callbacks, and one of them updates the
						// label later.
						Alvotia.RestfulService.ServiceSession.AddRequest( Alvotia.RestfulService.StorageGet.Do(playerID, "profile"), onResultReceived, onError );
					}
				break;
			}
		}

		private void				SetStateAs(ViewStates state, bool active)
		{
			switch( state )
			{
				case ViewStates.Default:
					if( m_progressBar != null )
						m_progressBar.SetActive(active);

					if( m_shop != null )
						m_shop.SetActive(active);

					if( m_prestigeIcon != null )
						m_prestigeIcon.SetActive(active);
				break;

				case ViewStates.Visitation:
					if( m_homeButton != null )
						m_homeButton.SetActive(active);

					if( m_gardenNameParent != null )
						m_gardenNameParent.SetActive(active);
				break;
			}
		}

		public	void		OnHomePressed()
		{
			if( m_allowDebug )
				Debug.Log("OnHomePressed(): Venture home started!");
			
			if( PlayerManager.Instance != null )
			{
				// The current player is reset before the scene switch, so the next scene loads the
				// local player's data.
				PlayerManager.Instance.CurrentPlayer = PlayerManager.Instance.LocalPlayer;
				SceneManager.Instance.SwitchScene("OverWorldScene", ResourceManager.Inventory.GetResourceAtPath("Prefabs/Beldabex/UserInterface/Loading/TitleLoading_"), true);
			}
		}
	}
}
