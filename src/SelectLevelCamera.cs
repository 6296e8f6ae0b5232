using UnityEngine;

/// <summary>
/// The camera over the select-level map: it looks along +Z at the map points, which lie along X,
/// and moves along X when the level list is dragged. Each move raises OnMoveEvent.
/// </summary>
public class SelectLevelCamera
{
    public delegate void OnMoveEventHandle();
    public event OnMoveEventHandle OnMoveEvent;

    /// <summary> 正交视野的半高：16:9 的屏幕横向能看到约 36 个单位 </summary>
    private const float VIEW_SIZE = 10f;
    private const float CAMERA_DISTANCE = 10f;

    private Camera _camera;

    public SelectLevelCamera()
    {
        GameObject obj = new GameObject("CameraSelectLevel");
        Object.DontDestroyOnLoad(obj);
        obj.transform.position = new Vector3(0, 0, -CAMERA_DISTANCE);
        _camera = obj.AddComponent<Camera>();
        _camera.orthographic = true;
        _camera.orthographicSize = VIEW_SIZE;
        CloseRender();
        SetVisible(false);
    }

    public Camera Camera
    {
        get { return _camera; }
    }

    public void OpenRender()
    {
        _camera.enabled = true;
    }

    public void CloseRender()
    {
        _camera.enabled = false;
    }

    public void SetVisible(bool isVisible)
    {
        _camera.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// 把地图点移到屏幕中间
    /// </summary>
    public void LocateToMapPoint(MapPoint point)
    {
        MoveTo(point.Position.x);
    }

    /// <summary>
    /// The map follows the finger: dragging left by the screen's height moves the camera right by
    /// the view's height.
    /// </summary>
    public void MoveByDrag(Vector2 delta)
    {
        MoveTo(_camera.transform.position.x - delta.x * 2 * VIEW_SIZE / Screen.height);
    }

    private void MoveTo(float x)
    {
        _camera.transform.position = new Vector3(x, 0, -CAMERA_DISTANCE);
        if (OnMoveEvent != null)
        {
            OnMoveEvent();
        }
    }
}
