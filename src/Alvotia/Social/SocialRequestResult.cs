/*
 * Immutable result handed to SocialRequestCallback: a success flag, an optional error and optional
 * Data. Callers in this codebase put a raw response string or the ISocialUser in Data.
 */
namespace Alvotia.Social
{
	/// <summary>
	/// Social request result.
	/// </summary>
	public class SocialRequestResult : ISocialRequestResult
	{		
		// ------------------------------------------------------------
		// PROPERTIES
		// ------------------------------------------------------------
		
		public bool Success {
			get; private set;
		}
		public string Error {
			get; private set;
		}
		public object Data {
			get; private set;
		}
		
		// ------------------------------------------------------------
		// PUBLIC METHODS
		// ------------------------------------------------------------
		
		private SocialRequestResult()
		{
		}
		public SocialRequestResult(bool success, string error = null, object data = null)
		{
			Success = success;
			Error = error;
			Data = data;
		}
	}
}
