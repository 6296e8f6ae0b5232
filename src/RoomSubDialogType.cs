/// <summary>
/// 武器库子面板类型
/// </summary>
public enum RoomSubDialogType
{
    None,
    Gun,
    Sight,
    MuzzleParts,
}
