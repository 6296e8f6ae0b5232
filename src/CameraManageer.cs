/// <summary>
/// 相机管理：选关地图的相机和射击用的相机，两者都跨场景保留。
/// </summary>
public class CameraManageer : BaseSinglton<CameraManageer>
{
    /// <summary>
    /// Both cameras are created with the manager and live as long as it does; the properties hand
    /// out these same instances.
    /// </summary>
    private SelectLevelCamera _cameraSelectLevel = new SelectLevelCamera();
    private ShootCamera _cameraShoot = new ShootCamera();

    public SelectLevelCamera CameraSelectLevel
    {
        get { return _cameraSelectLevel; }
    }

    public ShootCamera CameraShoot
    {
        get { return _cameraShoot; }
    }
}
