namespace Alvotia.Generic
{
    /// <summary>
    /// An inventory with a limit on the total item count (FixedSizeInventory is the implementation).
    /// </summary>
    public interface IFixedSizeInventory<ItemDataType>
    {
        long Size { get; }
        bool IsHardSizeLimit { get; set; }
        void SetSize(long size);
        bool WillFit(int itemsToAdd);
    }
}
