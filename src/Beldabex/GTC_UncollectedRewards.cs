/*
 * Tutorial condition that is true when the local player has at least one arrangement reward entry,
 * XORed with m_invert; a null local player counts as none.
 */
using Alvotia;
using Alvotia.Tutorials;

namespace Beldabex
{		
	public class GTC_UncollectedRewards : ITutorialCondition
	{
		private readonly bool m_invert;

		public GTC_UncollectedRewards()
		{
			m_invert = false;
		}

		public GTC_UncollectedRewards(bool invert)
		{
			m_invert = invert;
		}

		public bool Evaluate()
		{
			bool uncollected = PlayerManager.Instance.LocalPlayer != null && PlayerManager.Instance.LocalPlayer.FlowerShopData.arrangementRewardData.Count > 0;

			return m_invert ^ uncollected;
		}
	}
}
