/*
 * Wraps one player's bank update as a queued request: the constructor stores the player id, the
 * JSON changes and the caller's callbacks, and Execute builds the BankSet observable and passes it
 * to ServiceSession with handlers that run the completion handler first.
 */
using System;

namespace Alvotia.RestfulService
{
	public class V5RequestBankSet : V5Request
	{
		public string m_playerID = string.Empty;
		public string m_json = string.Empty;

		public V5RequestBankSet(string playerID, string json, System.Action<BankSetResult> successCallback, System.Action<Exception> errorCallback)
		{
			m_playerID = playerID;
			m_json = json;
			m_successCallback = successCallback;
			m_errorCallback = errorCallback;
		}

		/// <summary>
		/// The handler is required. The completion handler runs before the caller's callback in
		/// both the success and the error paths.
		/// </summary>
		public override void Execute(System.Action completionHandler)
		{
			// Execute throws before anything is queued, so a null handler never reaches
			// ServiceSession.
			if (completionHandler == null)
			{
				throw new ArgumentNullException("completionHandler");
			}

			Action<BankSetResult> successHandler = (BankSetResult result) =>
			{
				if (completionHandler != null)
				{
					completionHandler();
				}

				if (m_successCallback != null)
				{
					m_successCallback(result);
				}
			};

			Action<Exception> errorHandler = (Exception error) =>
			{
				if (completionHandler != null)
				{
					completionHandler();
				}

				if (m_errorCallback != null)
				{
					m_errorCallback(error);
				}
			};

			// BankSet.Do turns a failed HTTP response into success = false, so such failures
			// arrive at successHandler rather than errorHandler.
			ServiceSession.AddRequest<BankSetResult>(BankSet.Do(m_playerID, m_json), successHandler, errorHandler);
		}

		private Action<BankSetResult> m_successCallback;
		private Action<Exception> m_errorCallback;
	}
}
