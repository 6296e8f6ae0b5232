/// <summary>
/// One item row of Content.json. An item with a Price above 0 is offered by the random store,
/// StoreCount of it for that price.
/// </summary>
public class ItemContent
{
    public int Id;
    public int NameId;
    public string IconPath;
    public int Price;
    public int StoreCount;
}
