/*
 * Shows a choice between a local save and a server save when the two conflict, and reports which
 * one the player confirmed. Create loads the prefab and pushes it through the DialogManager. The
 * caller fills the local name and level, then calls LoadServerAccountData, which builds a
 * temporary Player, loads it by id and fills the server side when loading finishes. Either choice
 * button opens a Yes/No confirmation. Only a Yes raises the matching public event and closes this
 * dialog.
 */
using UnityEngine;
using TMPro;
using System;
using Alvotia;
using Alvotia.ResourceManagement;

namespace Beldabex
{
	public class AccountConflictDialog : BaseDialog
	{
		/// <summary>
		/// Resources path, relative to a Resources folder, used by Create when no other path is
		/// given.
		/// </summary>
		private const string k_dialogPrefabPath = "Prefabs/Beldabex/Dialogs/AccountConflictDialog";

		[SerializeField]
		[Header( "Local User Data" )]
		private TMP_Text m_localPlayerNameTMP;

		[SerializeField]
		private TMP_Text m_localLevelTMP;

		/// <summary>
		/// Raised with this dialog once the player confirms keeping local data, just before the
		/// dialog closes.
		/// </summary>
		public Action<IDialog> LocalDataSelectedEvent;

		private int m_localLevel = 0;

		[SerializeField]
		[Header("Server User Data")]
		private TMP_Text m_serverPlayerNameTMP;

		[SerializeField]
		private TMP_Text m_serverLevelTMP;

		/// <summary>
		/// Raised with this dialog once the player confirms loading server data, just before the
		/// dialog closes.
		/// </summary>
		public Action<IDialog> ServerDataSelectedEvent;

		private int m_serverLevel = 0;

		private string m_localPlayerName = string.Empty;
		private string m_serverPlayerName = string.Empty;

		/// <summary>
		/// Temporary Player used only to read the server account; it exists only between
		/// LoadServerAccountData and its load callback.
		/// </summary>
		private Player serverPlayer;

		/// <summary>
		/// Returns null if the resource is missing or its dialog is not an AccountConflictDialog;
		/// in the second case the pushed dialog is closed again so it does not stay on screen.
		/// </summary>
		public static AccountConflictDialog Create( string prefabPath = k_dialogPrefabPath )
		{
			var dialogAsset = Resources.Load( prefabPath ) as GameObject;
			if( dialogAsset == null )
			{
				Debug.LogError( "Failed to create AccountConflictDialog from resource at " + prefabPath + " because no resource was found." );
				return null;
			}

			IDialog baseDialog = Singleton<DialogManager>.Instance.PushDialog( dialogAsset, "default_layer" );
			AccountConflictDialog dialog = baseDialog as AccountConflictDialog;
			if( dialog == null )
			{
				Debug.LogError( "Failed to create AccountConflictDialog from resource at " + prefabPath + " because the prefab is not of type AccountConflictDialog." );
				baseDialog.Close();
				return null;
			}
			return dialog;
		}

		/// <summary>
		/// Opens a Yes/No confirmation instead of acting at once. For example, local level 12
		/// "Rose" against server level 30 "Oak" reads "save your level 12 garden, Rose... discard
		/// your level 30 garden, Oak".
		/// </summary>
		public void OnLocalDataSelected()
		{
			BeldabexGenericDialog dialog = BeldabexGenericDialog.Create( GenericDialog.DialogType.YesNo, true );
			dialog.Title = "Confirm";
			dialog.SubTitle = "Are you sure?";
			dialog.Description = String.Format( "You have selected to save your level {0} garden, {1}.\n\nDo you wish to discard your level {2} garden, {3}? You will not be able to recover it.", LocalLevel, LocalPlayerName, ServerLevel, ServerPlayerName );
			dialog.OnYesSelectedEvent += handleConfirmLocalYesSelected;
			dialog.OnNoSelectedEvent += handleConfirmLocalNoSelected;
			// The destroyed handler removes all three handlers, so a reused confirmation dialog
			// never calls this one twice.
			dialog.DialogDestroyedEvent += handleConfirmLocalDialogClosed;
		}

		private void handleConfirmLocalYesSelected( IDialog dialog )
		{
			// Null when no listener has subscribed.
			if( LocalDataSelectedEvent != null )
			{
				LocalDataSelectedEvent( this );
			}
			Close();
		}

		private void handleConfirmLocalNoSelected( IDialog dialog )
		{

		}

		private void handleConfirmLocalDialogClosed( IDialog dialog )
		{
			// The cast holds because these handlers are only attached to dialogs made by
			// BeldabexGenericDialog.Create.
			BeldabexGenericDialog confirmDialog = (BeldabexGenericDialog)dialog;
			confirmDialog.OnYesSelectedEvent -= handleConfirmLocalYesSelected;
			confirmDialog.OnNoSelectedEvent -= handleConfirmLocalNoSelected;
			confirmDialog.DialogDestroyedEvent -= handleConfirmLocalDialogClosed;
		}

		public string LocalPlayerName
		{
			get { return m_localPlayerName; }
			set
			{
				m_localPlayerName = value;
				if( m_localPlayerNameTMP != null )
				{
					m_localPlayerNameTMP.text = m_localPlayerName;
				}
			}
		}

		/// <summary>
		/// Clamped so negative input is stored and shown as 0.
		/// </summary>
		public int LocalLevel
		{
			get { return m_localLevel; }
			set
			{
				m_localLevel = Mathf.Max( value, 0 );
				if( m_localLevelTMP != null )
				{
					m_localLevelTMP.text = m_localLevel.ToString();
				}
			}
		}

		/// <summary>
		/// Mirror of OnLocalDataSelected with the two sides swapped in the message text.
		/// </summary>
		public void OnServerDataSelected()
		{
			BeldabexGenericDialog dialog = BeldabexGenericDialog.Create( GenericDialog.DialogType.YesNo, true );
			dialog.Title = "Confirm";
			dialog.SubTitle = "Are you sure?";
			dialog.Description = String.Format( "You have selected to load your level {0} garden, {1}.\n\nDo you wish to discard your level {2} garden, {3}? You will not be able to recover it.", ServerLevel, ServerPlayerName, LocalLevel, LocalPlayerName );
			dialog.OnYesSelectedEvent += handleConfirmServerYesSelected;
			dialog.OnNoSelectedEvent += handleConfirmServerNoSelected;
			dialog.DialogDestroyedEvent += handleConfirmServerDialogClosed;
		}

		private void handleConfirmServerYesSelected( IDialog dialog )
		{
			if( ServerDataSelectedEvent != null )
			{
				ServerDataSelectedEvent( this );
			}
			Close();
		}

		private void handleConfirmServerNoSelected( IDialog dialog )
		{

		}

		private void handleConfirmServerDialogClosed( IDialog dialog )
		{
			BeldabexGenericDialog confirmDialog = (BeldabexGenericDialog)dialog;
			confirmDialog.OnYesSelectedEvent -= handleConfirmServerYesSelected;
			confirmDialog.OnNoSelectedEvent -= handleConfirmServerNoSelected;
			confirmDialog.DialogDestroyedEvent -= handleConfirmServerDialogClosed;
		}

		public string ServerPlayerName
		{
			get { return m_serverPlayerName; }
			set
			{
				m_serverPlayerName = value;
				if( m_serverPlayerNameTMP != null )
				{
					m_serverPlayerNameTMP.text = m_serverPlayerName;
				}
			}
		}

		/// <summary>
		/// Clamped to 0 or more; 0 shows an empty label, so the level stays blank while server data
		/// is loading or after it fails.
		/// </summary>
		public int ServerLevel
		{
			get { return m_serverLevel; }
			set
			{
				m_serverLevel = Mathf.Max( value, 0 );
				if( m_serverLevelTMP != null )
				{
                    m_serverLevelTMP.text = m_serverLevel > 0 ? m_serverLevel.ToString() : string.Empty;
				}
			}
		}

		/// <summary>
		/// Shows the placeholder name and a blank level at once. Any Player left from an earlier
		/// call is destroyed first, so only one temporary Player exists at a time.
		/// </summary>
		public void LoadServerAccountData( int serverUserId, string loadingNameText = "loading..." )
		{
			ServerPlayerName = loadingNameText;
			ServerLevel = 0; 
			if( serverPlayer != null )
			{
				Destroy( serverPlayer.gameObject );
			}
			// The Player is parented under PlayerManager rather than under this dialog.
			serverPlayer = ResourceManager.Inventory.CreateResourceAtPathParentedTo("Prefabs/Beldabex/Player/Player", PlayerManager.Instance.transform).GetComponent<Player>();
			serverPlayer.Initialize(serverUserId.ToString(), false );
			serverPlayer.Load( 1, OnServerPlayerLoadComplete );
		}

		/// <summary>
		/// The name falls back to "Local Garden" when the account has no garden_name tag. The
		/// temporary Player is destroyed on success and on failure alike.
		/// </summary>
		private void OnServerPlayerLoadComplete( bool success, Exception[] errors )
		{
			if( success )
			{
				string tag = serverPlayer.Settings.GetTag("garden_name", "Local Garden");
				ServerPlayerName = tag;
				ServerLevel = serverPlayer.Experience.Level;
			}
			else
			{
				ServerPlayerName = "Error: Failed to load player data";
			}
			Destroy( serverPlayer.gameObject );
			serverPlayer = null;
		}
	}
}
