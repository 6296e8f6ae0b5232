/// <summary>
/// 物体层级
/// </summary>
public enum GameLayer
{
    DefaultOne = 0,
    PlayerBody = 8,
    AnimalBody = 9,
    UIModel = 12,
}
