/// <summary>
/// Dialog listing the parts the player got; its content is not in this code, which only creates and opens it.
/// </summary>
public class GetPartsDialog : BaseDialog<GetPartsDialog>
{
}
