/// <summary>
/// How many of one item the player holds.
/// </summary>
public class ItemData
{
    public int ItemId;
    public int Count;
}
