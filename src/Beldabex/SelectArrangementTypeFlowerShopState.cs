/*
 * Runs the arrangement-type picker: it subscribes to the picker's selection and close events on
 * entry and unsubscribes on exit. Choosing a type stores it on the controller and moves to
 * editing. Closing clears the chosen type and display stand and returns to the display stand view.
 */
using Alvotia;

namespace Beldabex
{
	public class SelectArrangementTypeFlowerShopState : FlowerShopState
	{
		#region State Implementation

		protected override void SetStateID()
		{
			StateID = (int)FlowerShopStateID.SelectArrangementType;
		}

		public override void UpdateState (float deltaTime)
		{}

		#endregion

		public override void OnEnter ()
		{
			base.OnEnter ();

			controller.arrangementTypeViewCtrl.OnArrangementTypeSelected += handleArrangementTypeSelected;
			controller.arrangementTypeViewCtrl.OnClose += handleClose;
		}

		public override void OnExit ()
		{
			// Unsubscribing here keeps these handlers from firing, or stacking up on re-entry,
			// once another state is active.
			controller.arrangementTypeViewCtrl.OnClose -= handleClose;
			controller.arrangementTypeViewCtrl.OnArrangementTypeSelected -= handleArrangementTypeSelected;

			base.OnExit ();
		}

		private void handleArrangementTypeSelected (ArrangementTypeView arrangementTypeView)
		{
			controller.selectedArrangementType = arrangementTypeView.arrangementTypeEntry;
			controller.SwitchState ((int)FlowerShopStateID.EditArrangement);
		}

		private void handleClose ()
		{
			controller.selectedArrangementType = null;
			controller.selectedDisplayStand = null;
			controller.SwitchState((int)FlowerShopStateID.ShowDisplayStands);
		}
	}
}
