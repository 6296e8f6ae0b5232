using UnityEngine;

/// <summary>
/// 子面板基类：绑定在父面板的一个节点上，随父面板显示或隐藏。
/// </summary>
public class BaseSubDialog
{
    protected GameObject _obj;
    protected Transform _root;

    public virtual void BindSubDialog(GameObject obj)
    {
        _obj = obj;
        _root = obj.transform;
        Init();
    }

    protected virtual void Init()
    {
    }

    public virtual void Show()
    {
        _obj.SetActive(true);
    }

    /// <summary>
    /// Safe on a sub-dialog that was never shown.
    /// </summary>
    public virtual void Hide()
    {
        _obj.SetActive(false);
    }
}
