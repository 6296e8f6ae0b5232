/// <summary>
/// Hit info dialog of a level; its content is not in this code, which only creates and opens it.
/// </summary>
public class HitInfoDialog : BaseDialog<HitInfoDialog>
{
}
