/*
 * Registers the ViewAd state id, and UpdateState adds no per-frame behaviour.
 */
namespace Beldabex
{
	public class ViewAdFlowerShopState : FlowerShopState
	{
		#region State Implementation

		protected override void SetStateID()
		{
			StateID = (int)FlowerShopStateID.ViewAd;
		}

		public override void UpdateState(float deltaTime)
		{}

		#endregion
	}
}
