/// <summary>
/// 射击时的瞄准方式：准星或瞄准镜
/// </summary>
public enum GunViewType
{
    FrontSight,
    Sighting,
}
