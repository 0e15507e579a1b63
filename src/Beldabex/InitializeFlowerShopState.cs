/*
 * Registers the Initialize state id, and UpdateState does no per-frame work.
 */
namespace Beldabex
{
	public class InitializeFlowerShopState : FlowerShopState
	{
		#region State Implementation

		protected override void SetStateID()
		{
			StateID = (int)FlowerShopStateID.Initialize;
		}

		public override void UpdateState(float deltaTime)
		{}

		#endregion
	}
}
