/// <summary>
/// Holds the string keys used for player statistics such as daubs, bingos, time played and
/// purchases. As shown, GetStat returns 0 for every key. IncrementStat, SetField, ClearValues and
/// both sync methods have empty bodies, so they store and send nothing. Callers therefore see no
/// change after an increment or set. The keys keep their exact casing, which differs between the
/// "st_" names and the uppercase ones.
/// </summary>
public class StatisticsManager
{
	public const string KEY_Stat_Daubs = "st_daubs";
	public const string KEY_Stat_Bingos = "st_bingos";
	public const string KEY_Stat_TimePlayed = "st_timeplayed";
	public const string KEY_Stat_CoinsEarned = "st_coinsearned";
	public const string KEY_Stat_AbilitiesUsed = "st_abilitiesused";
	public const string KEY_Stat_Exp = "st_exp";
    public const string KEY_QUESTS_COMPLETED = "st_questsCompleted";
    public const string KEY_GIFT_TIMES = "GIFT_TIME";
    public const string KEY_REQUEST_TIMES = "REQUEST_TIME";
    public const string KEY_PURCHASES_MADE = "st_purchases_made";
    public const string KEY_Stat_ConsecutiveDaysPlayed = "st_daysplayed";
    public const string FREE_CURRENCY_ADS_WATCHED = "FREE_CURRENCY_ADS_WATCHED";
    public const string KEY_OG_POSTS = "OG_POSTS";

    public StatisticsManager()
    {
    }

    public void IncrementStat(string statID, int amount = 1)
    {
    }

    public void SetField(string statID, int value)
    {
    }

	public int GetStat(string statID)
	{
        return 0;
    }

    public void ClearValues()
    {
    }

    public void SyncAllToServer()
    {
    }

    public void SyncAllToClient()
    {
    }


}
