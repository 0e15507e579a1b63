/*
 * Pairs a player ID with an integer score. The parameterless constructor gives an empty ID and
 * score 0, and the copy constructor copies both values.
 */
namespace Beldabex
{

public class ScoreData
{
	protected string m_id;
	protected int m_score;

	public ScoreData() : this(string.Empty,0)
	{
	}
	
	public ScoreData(string ID, int score)
	{
		m_id = ID;
		m_score = score;
	}
	
	public ScoreData(ScoreData data)
	{
		m_id = data.ID;
		m_score = data.Score;
	}
	

	public string ID
	{
		get
		{
			return m_id;
		}
		set
		{
			m_id=value;
		}
	}
	
	public int Score
	{
		get
		{
			return m_score;
		}
		set
		{
			m_score=value;
		}
	}

	public override string ToString ()
	{
		return string.Format ("[ScoreData: ID={0}, Score={1}]", ID, Score);
	}
}
}
