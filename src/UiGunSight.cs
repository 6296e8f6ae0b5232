using UnityEngine;

/// <summary>
/// A sight of the level's HUD (front sight or scope); its node is the crosshair.
/// </summary>
public class UiGunSight
{
    private Transform _root;

    public UiGunSight(Transform root)
    {
        _root = root;
    }

    public bool SightIsVisible
    {
        get { return _root.gameObject.activeInHierarchy; }
    }

    /// <summary>
    /// The crosshair's screen position: the HUD fills the screen, its centre at the screen's
    /// centre, one unit a pixel.
    /// </summary>
    public Vector3 ShootCenterScreenPos
    {
        get
        {
            Vector3 pos = _root.localPosition;
            return new Vector3(Screen.width / 2f + pos.x, Screen.height / 2f + pos.y, 0);
        }
    }

    public void SetVisible(bool isVisible)
    {
        _root.gameObject.SetActive(isVisible);
    }
}
