/// <summary>
/// 玩家当前的状态：进入关卡时的瞄准方式，以及选关地图的配置。
/// </summary>
public class PlayerData : BaseSinglton<PlayerData>
{
    private GunViewType _curGunViewType;
    private MapConfig _mapConfig = new MapConfig();

    /// <summary>
    /// Set by LevelManager on entering a level: Sighting when the gun in use has a sight.
    /// </summary>
    public GunViewType CurGunViewType
    {
        get { return _curGunViewType; }
        set { _curGunViewType = value; }
    }

    public MapConfig MapConfig
    {
        get { return _mapConfig; }
    }
}
