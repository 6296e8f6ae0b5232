/// <summary>
/// Loot box dialog; its content is not in this code, which only creates and opens it.
/// </summary>
public class LootBoxDialog : BaseDialog<LootBoxDialog>
{
}
