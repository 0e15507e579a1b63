/*
 * Receives purchase logs; Store shows messages only in debug builds, errors always.
 */
namespace Alvotia.Store
{
	public interface IPurchaseLogHandler
	{
		void LogMessage(string message);
		void LogError(string message);
	}
}
