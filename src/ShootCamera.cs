using UnityEngine;

/// <summary>
/// The camera the player aims through in a level; the shoot target casts its rays from it. It
/// stands at the origin and looks along +Z.
/// </summary>
public class ShootCamera
{
    private Camera _camera;

    public ShootCamera()
    {
        GameObject obj = new GameObject("CameraShoot");
        Object.DontDestroyOnLoad(obj);
        _camera = obj.AddComponent<Camera>();
    }

    public Camera Camera
    {
        get { return _camera; }
    }
}
