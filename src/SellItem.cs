/// <summary>
/// An item offered for sale: its ID and what it sells for.
/// </summary>
public class SellItem
{
    public string id;
    public int saleVal;
}
