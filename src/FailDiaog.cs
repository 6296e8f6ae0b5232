/// <summary>
/// Settlement dialog of a failed level; its content is not in this code, which only creates and opens it.
/// </summary>
public class FailDiaog : BaseDialog<FailDiaog>
{
}
