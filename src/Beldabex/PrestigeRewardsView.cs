using System;
using TMPro;
using Alvotia;
using UnityEngine;
using UnityEngine.UI;



namespace Beldabex
{
	/// <summary>
	/// Dialog that shows last week's league result and lets the player claim the rewards.
	/// </summary>
	public class PrestigeRewardsView : BaseDialog
	{
		#region Fields

		/// <summary>
		/// Inventory item view for generating the reward items.
		/// </summary>
		[SerializeField] private InvItemView m_view = null;

		/// <summary>
		/// Position on the leaderboard.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_position = null;

		/// <summary>
		/// Player level.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_level = null;

		/// <summary>
		/// Score for leaderboard.
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_score = null;

		/// <summary>
		/// Player Name
		/// </summary>
		[SerializeField] private TextMeshProUGUI m_name = null;

		/// <summary>
		/// Background color.
		/// </summary>
		[SerializeField] private Image m_bannerImg = null;

		/// <summary>
		/// Frame color.
		/// </summary>
		[SerializeField] private Image m_frameImg = null;

		/// <summary>
		/// Flowers
		/// </summary>
		[SerializeField] private Image[] m_flowerImg = null;

		/// <summary>
		/// Flowe's highlights
		/// </summary>
		[SerializeField] private Image[] m_flowerHighlightImg = null;

		/// <summary>
		/// Resource root GameObjects.
		/// </summary>
		[SerializeField] private GameObject[] m_resourceRoots = null;

		/// <summary>
		/// Collect button.
		/// </summary>
		[SerializeField] private GameObject m_collectionBtn = null;

		/// <summary>
		/// Callback for the collect rewards action.
		/// </summary>
		public Action<bool, GameObject> m_listener;

		/// <summary>
		/// Each bracket has its own banner, frame, flower and highlight colours. All three frame
		/// colours are white.
		/// </summary>
		Color m_bannerRed = new Color(0.757f, 0.153f, 0.176f);
		Color m_frameGold = new Color(1.0f, 1.0f, 1.0f);
		Color m_flwrGold = new Color(0.941f, 0.710f, 0.098f);
		Color m_flwrHighlightGold = new Color(1.0f, 0.937f, 0.604f);
		Color m_bannerBlue = new Color(0.000f, 0.443f, 0.737f);
		Color m_frameSilver = new Color(1.0f, 1.0f, 1.0f);
		Color m_flwrSilver = new Color(0.725f, 0.796f, 0.827f);
		Color m_flwrHighlightSilver = new Color(1.0f, 1.0f, 1.0f);
		Color m_bannerPurple = new Color(0.576f, 0.153f, 0.561f);
		Color m_frameBronze = new Color(1.0f, 1.0f, 1.0f);
		Color m_flwrBronze = new Color(0.796f, 0.443f, 0.047f);
		Color m_flwrHighlightBronze = new Color(1.0f, 0.812f, 0.251f);

		#endregion // Fields

		#region Properties

		/// <summary>
		/// Gets the resource root objects.
		/// </summary>
		public GameObject[] ResourceRoots { get { return m_resourceRoots; } }

		#endregion // Properties
		#region Public methods

		/// <summary>
		/// The listener gets (true, collect button) on a claim and (false, null) on every close.
		/// </summary>
		public void SetListener(Action<bool, GameObject> listener)
		{
			m_listener = listener;
		}

		/// <summary>
		/// Callback for the collect rewards button.
		/// </summary>
		public void OnClaimRewards()
		{
			Confirm();

			if (m_listener != null)
			{
				m_listener(true, m_collectionBtn);
			}
		}

		/// <summary>
		/// Displays the local player information.
		/// </summary>
		/// <param name="data">Local player data.</param>
		public void SetPlayerData(PlayerRankData data)
		{
			// Unlike the rank rows, an unplaced result is shown as "-." here, with a period.
			// Data.results must not be null.
			string rank = data.results.LeaderboardPlacement == -1 ? "-." : StringFormatter.Instance.GetFormattedString(data.results.LeaderboardPlacement) + ".";

			m_position.text = rank;
			m_level.text = StringFormatter.Instance.GetFormattedString(data.level);
			m_score.text = StringFormatter.Instance.GetFormattedString(data.results.LeaderboardScore);
			m_name.text = data.name;

			// Bronze is passed as the fallback bracket for a placement that no bracket covers.
			LeagueData.LeagueBracket bracket = BeldabexResources.PrestigeLeagueConfigs.GetBracketForPosition(data.results.LeaderboardPlacement, LeagueData.LeagueBracket.Bronze);

			switch (bracket)
			{
				case LeagueData.LeagueBracket.Gold:
					m_bannerImg.color = m_bannerRed;
					m_frameImg.color = m_frameGold;
					for(int i = 0; i < m_flowerImg.Length; i++)
					{
						m_flowerImg[i].color = m_flwrGold;
					}
					for(int i = 0; i < m_flowerHighlightImg.Length; i++)
					{
						m_flowerHighlightImg[i].color = m_flwrHighlightGold;
					}
					break;
				case LeagueData.LeagueBracket.Silver:
					m_bannerImg.color = m_bannerBlue;
					m_frameImg.color = m_frameSilver;
					for (int i = 0; i < m_flowerImg.Length; i++)
					{
						m_flowerImg[i].color = m_flwrSilver;
					}
					for (int i = 0; i < m_flowerHighlightImg.Length; i++)
					{
						m_flowerHighlightImg[i].color = m_flwrHighlightSilver;
					}
					break;
				case LeagueData.LeagueBracket.Bronze:
					m_bannerImg.color = m_bannerPurple;
					m_frameImg.color = m_frameBronze;
					for (int i = 0; i < m_flowerImg.Length; i++)
					{
						m_flowerImg[i].color = m_flwrBronze;
					}
					for (int i = 0; i < m_flowerHighlightImg.Length; i++)
					{
						m_flowerHighlightImg[i].color = m_flwrHighlightBronze;
					}

					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Sets the reward item to be grabbed.
		/// </summary>
		/// <param name="icon">Icon of the inventory item.</param>
		/// <param name="amt">Amount of that inventory item.</param>
		/// <param name="index">Index of this item in its pool.</param>
		public void SetRewardItemData(RectTransform icon, int amt, int index)
		{
			// The amount is formatted first, then the icon is attached at the same index.
			m_view.SetViewData(StringFormatter.Instance.GetFormattedString(amt), index, false);
			m_view.OnViewCreated(icon, index, string.Empty, false, false);
		}

		/// <summary>
		/// Resets the reward item data.
		/// </summary>
		public void ResetItems()
		{
			m_position.text = string.Empty;
			m_level.text = string.Empty;
			m_score.text = string.Empty;
			// Each cell is reset with a null icon. The name label is not cleared here.
			for (int i = 0; i < m_view.CellCount; i++)
			{
				m_view.OnViewCreated(null, i, string.Empty, false, false);
			}
		}

		/// <summary>
		/// Shows the dialog.
		/// </summary>
		/// <param name="resultCallback"></param>
		public override void Show(DialogResultMethod resultCallback)
		{
			base.Show(resultCallback);
		}

		/// <summary>
		/// Closes the dialog and notifies the listener.
		/// </summary>
		/// <param name="forceClose"></param>
		public override void Close(bool forceClose = false)
		{
			// The listener is told about every close, including a close that follows a claim.
			// After a claim it therefore gets true and then false.
			base.Close(forceClose);

			if (m_listener != null)
			{
				m_listener(false, null);
			}
		}

		#endregion // Public methods
	}

}
