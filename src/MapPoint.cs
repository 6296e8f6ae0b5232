using UnityEngine;

/// <summary>
/// A level's point on the select-level map, seen through the select-level camera.
/// </summary>
public class MapPoint
{
    private int _pointId;
    private Vector3 _position;

    public MapPoint(MapPointContent content)
    {
        _pointId = content.Id;
        _position = new Vector3(content.X, content.Y, content.Z);
    }

    public int PointId
    {
        get { return _pointId; }
    }

    /// <summary> 地图点的世界坐标 </summary>
    public Vector3 Position
    {
        get { return _position; }
    }

    /// <summary>
    /// The point's screen position through the select-level camera; true when it is in front of
    /// the camera and inside the screen.
    /// </summary>
    public bool CheckInCameraView(out Vector3 screenPos)
    {
        screenPos = BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.Camera.WorldToScreenPoint(_position);
        return screenPos.z > 0 && screenPos.x >= 0 && screenPos.x <= Screen.width
            && screenPos.y >= 0 && screenPos.y <= Screen.height;
    }
}
