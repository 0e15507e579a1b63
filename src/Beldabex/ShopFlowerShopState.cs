/*
 * Registers the Shop state id, and UpdateState does nothing each frame.
 */
namespace Beldabex
{
	public class ShopFlowerShopState : FlowerShopState
	{
		#region State Implementation

		protected override void SetStateID()
		{
			StateID = (int)FlowerShopStateID.Shop;
		}

		public override void UpdateState(float deltaTime)
		{}

		#endregion
	}
}
