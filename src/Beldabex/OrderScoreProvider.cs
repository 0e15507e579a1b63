using UnityEngine;

namespace Beldabex
{
	/// <summary>
	/// Class used to create a score for the specified OrderData.Difficulty.
	/// </summary>
	public class OrderScoreProvider
	{
		/// <summary>
		/// Stored but not read by GetScore.
		/// </summary>
		private OrderConfigs m_configs;
		private System.Random m_random = new System.Random();

		/// <summary>
		/// OrderScoreProvider constructor.
		/// </summary>
		/// <param name="configs">Order configuration settings to use.</param>
		public OrderScoreProvider(OrderConfigs configs)
		{
			m_configs = configs;
		}

		/// <summary>
		/// Gets a unique score for the specified difficulty and index.
		/// </summary>
		/// <param name="difficulty">The difficulty.</param>
		/// <param name="index">Order index.</param>
		/// <returns>Returns the unique score for the specified difficulty.</returns>
		public int GetScore(OrderData.Difficulty difficulty, int index)
		{
			// Always returns 0, whatever the difficulty or index.
			return 0;
		}
	}
}
