using System;
using TMPro;
using Alvotia;
using UnityEngine;
using UnityEngine.UI;

namespace Beldabex
{
	/// <summary>
	/// Leaderboard cell that can display rank information or Local player information.
	/// </summary>
	public class PrestigeRankView : InfiniteScrollCell
	{
		#region Fields

		/// <summary>
		/// Local player display cell object.
		/// </summary>
		[SerializeField] private GameObject m_playerCell = null;

		/// <summary>
		/// Rank display cell object.
		/// </summary>
		[SerializeField] private GameObject m_rankCell = null;

		/// <summary>
		/// UI text for player name.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_name = null;

		/// <summary>
		/// UI text for player rank.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_rank = null;

		/// <summary>
		/// UI text for player level.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_level = null;

		/// <summary>
		/// UI text for player score.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_score = null;

		/// <summary>
		/// UI text for coins this week.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_coins = null;

		/// <summary>
		/// UI text for gems this week.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_gems = null;

		/// <summary>
		/// UI text for keys this week.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_keys = null;

		/// <summary>
		/// Bracket obtained for the week.
		/// </summary>
		[SerializeField] private Image m_flower = null;

		/// <summary>
		/// Cell's banner background.
		/// </summary>
		[SerializeField] private Image m_bannerImg = null;

		/// <summary>
		/// Cell's bottom border.
		/// </summary>
		[SerializeField] private Image m_frameImg = null;

		/// <summary>
		/// Visitation root object.
		/// </summary>
		[SerializeField] private GameObject m_visitationButtonParent = null;

		/// <summary>
		/// Visit user's profile button.
		/// </summary>
		[SerializeField] private Button m_visitationButton = null;

		/// <summary>
		/// Event thrown when the player visitation button is tapped.
		/// </summary>
		public static event Action<string> PlayerVisitationRequestEvent;

		/// <summary>
		/// The bracket tint colours for the flower image. They match the frame colours set in
		/// SetRankData.
		/// </summary>
		Color m_gold = new Color(1.0f, 0.784f, 0.239f);
		Color m_silver = new Color(0.918f, 0.965f, 0.984f);
		Color m_bronze = new Color(0.898f, 0.525f, 0.0f);

		string m_playerID = string.Empty;

		#endregion // Fields

		#region Properties

		/// <summary>
		/// Gets the cell's size.
		/// </summary>
		public override Rect CellSize
		{
			get
			{
				RectTransform rt = (RectTransform)this.transform;
				return rt.rect;
			}
		}

		#endregion // Properties
		#region Public methods

		/// <summary>
		/// Displays the local player information.
		/// </summary>
		/// <param name="data">Local player data.</param>
		public void SetPlayerData(PlayerRankData data, string playerID)
		{
			// The ID is kept so the visitation button can report which player was tapped.
			m_playerID = playerID;
			m_playerCell.SetActive(true);
			m_rankCell.SetActive(false);

			m_name.text = data.name;

			// Position -1 is shown as "-", and any other position as the formatted number with a
			// period.
			string rank = data.position == -1 ? "-" : StringFormatter.Instance.GetFormattedString(data.position) + ".";

			m_rank.text = rank;
			m_score.text = StringFormatter.Instance.GetFormattedString(data.score); ;
			m_level.text = StringFormatter.Instance.GetFormattedString(data.level);

			// Only rows for other players offer visitation. Whether the button can be pressed also
			// depends on the social config.
			if(playerID != PlayerManager.Instance.LocalPlayer.playerID)
			{
				if(m_visitationButtonParent != null)
				{
					m_visitationButtonParent.SetActive(true);
				}

				if (m_visitationButton != null)
				{
					m_visitationButton.interactable = BeldabexResources.SocialConfig.Visitation;
				}
			}
			else
			{
				if (m_visitationButtonParent != null)
				{
					m_visitationButtonParent.SetActive(false);
				}

				if (m_visitationButton != null)
				{
					m_visitationButton.interactable = false;
				}
			}
		}

		/// <summary>
		/// Displays the provided cell data.
		/// </summary>
		/// <param name="data">Cell data.</param>
		public void SetRankData(PlayerRankData data, LeagueData.LeagueBracket bracket)
		{
			m_playerCell.SetActive(false);
			m_rankCell.SetActive(true);

			m_coins.text = StringFormatter.Instance.GetFormattedString(data.coins);
			m_gems.text = StringFormatter.Instance.GetFormattedString(data.gems);
			m_keys.text = StringFormatter.Instance.GetFormattedString(data.keys);

			// Bracket colours go on the flower, the banner and the frame. Any other bracket value
			// leaves the colours the reused cell had before.
			switch(bracket)
			{
				case LeagueData.LeagueBracket.Gold:
					m_flower.color = m_gold;

					m_bannerImg.color = new Color(0.757f, 0.153f, 0.176f);
					m_frameImg.color = new Color(1.0f, 0.784f, 0.239f);
					break;
				case LeagueData.LeagueBracket.Silver:
					m_flower.color = m_silver;

					m_bannerImg.color = new Color(0.000f, 0.443f, 0.737f);
					m_frameImg.color = new Color(0.918f, 0.965f, 0.984f);
					break;
				case LeagueData.LeagueBracket.Bronze:
					m_flower.color = m_bronze;

					m_bannerImg.color = new Color(0.576f, 0.153f, 0.561f);
					m_frameImg.color = new Color(0.898f, 0.525f, 0.000f);
					break;
				default:
					break;
			}
			// Rank cells never offer visitation. Both objects are null-checked because some cell
			// prefabs do not include them.
			if (m_visitationButtonParent != null)
			{
				m_visitationButtonParent.SetActive(false);
			}

			if (m_visitationButton != null)
			{
				m_visitationButton.interactable = false;
			}
		}

		#endregion // Public methods

		#region Button callbacks

		/// <summary>
		/// Hooked to the visit button. It sends the ID stored by the last SetPlayerData call, or an
		/// empty string if that method was never called.
		/// </summary>
		public void FirePlayerVisitationRequestedEvent()
		{
			if (PlayerVisitationRequestEvent != null)
			{
				PlayerVisitationRequestEvent(m_playerID);
			}
		}

		#endregion // Button callbacks
	}

	/// <summary>
	/// Class to represent the player's ranking data.
	/// </summary>
	public class PlayerRankData
	{
		/// <summary>
		/// Player Name
		/// </summary>
		public string name;

		/// <summary>
		/// Coin rewards amount.
		/// </summary>
		public int coins;

		/// <summary>
		/// Key rewards amount.
		/// </summary>
		public int keys;

		/// <summary>
		/// Gem rewards amount.
		/// </summary>
		public int gems;

		/// <summary>
		/// Player level.
		/// </summary>
		public int level;

		/// <summary>
		/// Rank for leaderboard.
		/// </summary>
		public int position;

		/// <summary>
		/// Score for leaderboard.
		/// </summary>
		public int score;

		/// <summary>
		/// Results of the user for last week
		/// </summary>
		public LeagueResultData results;

		/// <summary>
		/// Constructor
		/// </summary>
		public PlayerRankData()
		{
			// Defaults are level 1 and position 1, with zero score and rewards. The results field
			// stays null until it is assigned.
			name = string.Empty;
			level = 1;
			position = 1;
			score = 0;
			coins = 0;
			gems = 0;
			keys = 0;
		}
	}
}
