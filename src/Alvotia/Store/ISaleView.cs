using System;

namespace Alvotia.Store
{
	/// <summary>
	/// A view of a running sale and its time left (SaleDisplayView is the base implementation).
	/// </summary>
	public interface ISaleView
	{
		bool IsShowing { get; }
		void Show();
		void Hide();
		void UpdateTime(TimeSpan timeLeft);
	}
}
