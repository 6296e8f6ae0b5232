/// <summary>
/// One offer of the random store: Count of the item for Price coins, bought at most once.
/// </summary>
public class RandomStoreItemData
{
    public int ItemId;
    public int Count;
    public int Price;
    public bool Sold;
}
