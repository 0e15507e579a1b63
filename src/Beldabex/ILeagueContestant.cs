namespace Beldabex
{
	/// <summary>
	/// A player as ranked in a prestige league.
	/// </summary>
	public interface ILeagueContestant
	{
		string ID { get; }

		int PreviousScore { get; }

		int OverallScore { get; }

		int Level { get; }
	}
}
