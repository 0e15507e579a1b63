/*
 * Wraps a Player as a league contestant, exposing its player ID and reporting its experience level
 * as the previous score, the overall score and the level.
 */
namespace Beldabex
{
public class BeldabexLeagueContestant : ILeagueContestant
{
	private Player m_player;

	public BeldabexLeagueContestant(Player player)
	{
		m_player = player;
	}

	public string ID {
		get {
			return m_player.playerID;
		}
	}

	public int PreviousScore {
		get
		{
			return m_player.Experience.Level;
		}
	}

	public int OverallScore {
		get
		{
			return m_player.Experience.Level;
		}
	}

	public int Level
	{
		get
		{
			return m_player.Experience.Level;
		}
	}
}
}
