/// <summary>
/// 选关地图：关卡所在的地图点，来自 ContentManager 的地图点表。
/// </summary>
public class MapConfig
{
    /// <summary>
    /// An id missing from the map point table throws, naming the id.
    /// </summary>
    public MapPoint TryGetMapPoint(int pointId)
    {
        return new MapPoint(ContentManager.Instance.DicMapPointContents[pointId]);
    }
}
