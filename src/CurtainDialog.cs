/// <summary>
/// Transition curtain dialog; its content is not in this code, which only creates and opens it.
/// </summary>
public class CurtainDialog : BaseDialog<CurtainDialog>
{
}
