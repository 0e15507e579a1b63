/*
 * Carries a request's outcome; a default instance means success with code 200 and an empty
 * message.
 */
namespace Beldabex
{
public class TournamentRequestResult
{
	public bool m_wasSuccess = true;
	public string m_message = string.Empty;
	public int m_code = 200;

	public TournamentRequestResult ()
	{
	}

	public TournamentRequestResult(bool wasSuccess, string message, int code)
	{
		m_wasSuccess = wasSuccess;
		m_message = message;
		m_code = code;
	}
}

}
