using UnityEngine;

/// <summary>
/// The level list's drag area: while the level select is shown, dragging it moves the
/// select-level camera, so level items come into and leave view.
/// </summary>
public class UiBtnDragSelectLevel
{
    private UiDragListener _dragListener;

    public UiBtnDragSelectLevel(Transform root)
    {
        _dragListener = UiDragListener.BuildBind(root.gameObject);
    }

    public void OnAfterShow()
    {
        _dragListener.OnDragEvent += OnDrag;
    }

    public void OnAfterHide()
    {
        _dragListener.OnDragEvent -= OnDrag;
    }

    private void OnDrag(Vector2 delta)
    {
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.MoveByDrag(delta);
    }
}
