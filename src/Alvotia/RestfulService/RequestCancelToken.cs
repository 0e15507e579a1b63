/*
 * Cancellation flag for requests: IsDisposed reports true once CancelRequest has been called, and
 * Dispose changes nothing.
 */
using UniRx;
using System;

namespace Alvotia.RestfulService
{
	public class RequestCancelToken : IDisposable, ICancelable
	{
		public void Dispose()
		{

		}

		public bool IsDisposed {
			get {
				return m_shouldCancel;
			}
		}

		public void CancelRequest()
		{
			m_shouldCancel = true;
		}

		bool m_shouldCancel = false;
	}
}
