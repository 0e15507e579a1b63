namespace Alvotia.Debugging
{
	/// <summary>
	/// Receives the +/- presses of an InventoryItemManipulatorCell, by cell index.
	/// </summary>
	public interface IInventoryItemManipulatorCellListener
	{
		void OnIncrement(int index);
		void OnDecrement(int index);
	}
}
