using TMPro;
using UnityEngine;
using UnityEngine.UI;

using Alvotia;

namespace Beldabex
{
	/// <summary>
	/// Tournament profile dialog that contains the global leaderboard.
	/// </summary>
	public class PrestigeProfileView : BaseDialog
	{
		#region Constants

		/// <summary>
		///  Main message displayed during the rest state.
		/// </summary>
		private const string k_coolDownMsg = "Come back soon!";

		/// <summary>
		///  Main message displayed when the client has an issue fetching tourmanet data.
		/// </summary>
		private const string k_errorMsg = "Error fetching tournament data!";

		/// <summary>
		/// File path to profile dialog prefab.
		/// </summary>
		private const string k_profileDlgFilePath = "Prefabs/Beldabex/Prestige/PrestigeDlg";

		#endregion // Constants

		#region Enumerations

		/// <summary>
		/// Different states the Leaderboard can be in.
		/// </summary>
		public enum State
		{
			/// <summary>
			/// Undefined is the starting value of m_state and is drawn by the default branch of
			/// DisplayCurrentState, the same way as Rest.
			/// </summary>
			Undefined = -1,
			Refresh,
			Leaderboard,
			Unavailable,
			Rest,
		}

		#endregion // Enumerations

		#region Fields

		/// <summary>
		/// Player ranking tab object.
		/// </summary>
		[Header("Tabs")]
		[SerializeField] private GameObject m_prestigeLeague = null;

		/// <summary>
		/// Global leaderboard tab object.
		/// </summary>
		[SerializeField] private GameObject m_globalLeaderboard = null;

		[Header("Labels")]

		/// <summary>
		/// Main dialog title text.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_title = null;

		/// <summary>
		/// Dialog subtitle text.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_subtitle = null;

		/// <summary>
		/// UI text for player rank.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_rank = null;

		/// <summary>
		/// UI text for local player level.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_level = null;

		/// <summary>
		/// UI text for local player name.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_name = null;

		/// <summary>
		/// UI text for local player score.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_score = null;

		/// <summary>
		/// UI text for rest state messages.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_coolDownTxt = null;

		/// <summary>
		/// Root object for rest state clock icons.
		/// </summary>
		[SerializeField] private GameObject m_coolDownIcons = null;

		/// <summary>
		/// Root GameObject for rest state GameObjects.
		/// </summary>
		[Header("State Root Objects")]
		[SerializeField] private GameObject m_coolDownRoot = null;

		/// <summary>
		/// Root object for leaderboard GameObject.
		/// </summary>
		[SerializeField] private GameObject m_playerContentRoot = null;

		/// <summary>
		/// Root object for player details header.
		/// </summary>
		[SerializeField] private GameObject m_playerRankDetailsRoot = null;

		[SerializeField] private PrestigeLoadingView m_loadingDlg = null;

		/// <summary>
		/// Scroll manager for the global leaderboard.
		/// </summary>
		InfiniteScrollManager m_manager = null;

		InfiniteScrollManager m_scrollView;

		/// <summary>
		/// Nothing is drawn when this changes; it only takes effect when Show calls
		/// DisplayCurrentState.
		/// </summary>
		State m_state = State.Undefined;

		#endregion // Fields

		#region Properties

		/// <summary>
		/// Sets the DataSource on the scroll manager.
		/// </summary>
		public DataSource Data
		{
			set
			{
				// The scroll manager is looked up lazily, on the first assignment, so Data can be
				// set before anything else has touched m_manager.
				if (m_manager == null)
				{
					m_manager = GetComponentInChildren<InfiniteScrollManager>();
				}

				// RefreshLeaderboard and ResetLeaderboard use m_manager without this lookup, so
				// Data must be set at least once before either is called.
				m_manager.m_dataSource = value;
			}
		}

		/// <summary>
		/// Gets/sets the next dialog state.
		/// </summary>
		public State NextState { 
			get { return m_state; } 
			set { m_state = value; }
		}

		#endregion // Properties

		#region Public methods

		/// <summary>
		/// Refreshes the cell views.
		/// </summary>
		public void RefreshLeaderboard()
		{
			m_manager.RefreshView();
		}

		/// <summary>
		/// Resets the scroll manager.
		/// </summary>
		public void ResetLeaderboard()
		{
			m_manager.ResetView();
		}

		/// <summary>
		/// Sets the UI for rest state with the amount time left.
		/// </summary>
		/// <param name="timeLeft">Amount of time left.</param>
		public void SetRestState(int timeLeft)
		{
			m_coolDownTxt.text = DateTimeHelper.GetTimeDisplayString(timeLeft);
			m_coolDownIcons.SetActive(true);
		}

		/// <summary>
		/// Sets the UI for rest state with a custom message.
		/// </summary>
		/// <param name="msg">The message to display.</param>
		public void SetRestState(string msg)
		{
			m_coolDownTxt.text = msg;
			m_coolDownIcons.SetActive(false);
		}

		/// <summary>
		/// Sets the dialog title.
		/// </summary>
		/// <param name="title">New title.</param>
		public void SetTitle(string title)
		{
			m_title.text = title;
		}

		/// <summary>
		/// Sets the dialog subtitle.
		/// </summary>
		/// <param name="subtitle">New subtitle.</param>
		public void SetSubtitle(string subtitle)
		{
			m_subtitle.text = subtitle;
		}

		/// <summary>
		/// Sets the local player info header with the provided data.
		/// </summary>
		/// <param name="entryData">Local player data.</param>
		public void SetLocalPlayerInfo(LeaderboardEntry entryData)
		{
			// A rank of -1 means the player has no placement and is shown as "-". Any other rank
			// gets a trailing period, so 12 is shown as "12.".
			string rank = entryData.rank == -1 ? "-" : StringFormatter.Instance.GetFormattedString(entryData.rank) + ".";

			m_rank.text = rank;
			m_level.text = StringFormatter.Instance.GetFormattedString(entryData.level);
			m_name.text = entryData.name;
			m_score.text = StringFormatter.Instance.GetFormattedString(entryData.score);
		}

		#endregion // Public methods

		#region Private methods

		/// <summary>
		/// Display the current leaderboard state.
		/// </summary>
		protected void DisplayCurrentState()
		{
			// Each branch sets every root, icon and subtitle flag itself, so the result never
			// depends on which state was drawn before.
			switch (m_state)
			{
				case State.Refresh:
					m_loadingDlg.Show();
					// The empty message clears text left over from an earlier rest or error state.
					// That call turns the clock icons off, and the next line turns them off again.
					SetRestState(string.Empty);
					m_coolDownIcons.SetActive(false);
					m_playerRankDetailsRoot.SetActive(false);
					m_subtitle.enabled = false;
					m_coolDownRoot.SetActive(true);
					m_playerContentRoot.SetActive(false);
					break;
				case State.Leaderboard:
					m_loadingDlg.Hide();
					m_coolDownIcons.SetActive(false);
					m_playerRankDetailsRoot.SetActive(true);
					m_subtitle.enabled = true;
					m_coolDownRoot.SetActive(false);
					m_playerContentRoot.SetActive(true);
					break;
				// Rest shows the fixed cool-down message with the clock icons. SetRestState(int)
				// can later replace the text with a countdown.
				case State.Rest:
					m_loadingDlg.Hide();
					SetRestState(k_coolDownMsg);
					m_coolDownIcons.SetActive(true);
					m_playerRankDetailsRoot.SetActive(false);
					m_subtitle.enabled = false;
					m_coolDownRoot.SetActive(true);
					m_playerContentRoot.SetActive(false);
					break;
				// Fetch errors reuse the rest-state layout, but with the error text and without
				// clock icons.
				case State.Unavailable:
					m_loadingDlg.Hide();
					SetRestState(k_errorMsg);
					m_coolDownIcons.SetActive(false);
					m_playerRankDetailsRoot.SetActive(false);
					m_subtitle.enabled = false;
					m_coolDownRoot.SetActive(true);
					m_playerContentRoot.SetActive(false);
					break;
				// Undefined and any unlisted value fall back to the rest-state layout.
				default:
					m_loadingDlg.Hide();
					SetRestState(k_coolDownMsg);
					m_coolDownIcons.SetActive(true);
					m_playerRankDetailsRoot.SetActive(false);
					m_subtitle.enabled = false;
					m_coolDownRoot.SetActive(true);
					m_playerContentRoot.SetActive(false);
					break;
			}
		}

		#endregion // Private methods

		#region Button callbacks

		/// <summary>
		/// Callback to show the "Player Ranking" tab.
		/// </summary>
		public void ShowPrestigeLeaguePg()
		{
			m_prestigeLeague.SetActive(true);
			m_globalLeaderboard.SetActive(false);
		}

		/// <summary>
		/// Callback to show the "Global Leaderboard" tab.
		/// </summary>
		public void ShowGlobalLeaderboardPg()
		{
			m_prestigeLeague.SetActive(false);
			m_globalLeaderboard.SetActive(true);
		}

		#endregion  // Button callbacks

		/// <summary>
		/// This is the only shown caller of DisplayCurrentState, so set NextState before calling
		/// it.
		/// </summary>
		public void Show()
		{
			DisplayCurrentState();
		}
		/// <summary>
		/// Pushes the profile dialog onto the dialog stack.
		/// </summary>
		/// <returns></returns>
		public static PrestigeProfileView CreateProfileDlg()
		{
			// The prefab is loaded from Resources on every call. If the pushed dialog is not a
			// PrestigeProfileView, the "as" cast returns null.
			PrestigeProfileView profileDlg = Singleton<DialogManager>.Instance.PushDialog(Resources.Load(k_profileDlgFilePath) as GameObject, "tournament_leaderboard", false, "default_layer") as PrestigeProfileView;
			return profileDlg;
		}
	}
}
