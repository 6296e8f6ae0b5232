using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复用组件基类：对象从 UIManager 的对象池中取出，回收时放回。A pooled object gets a new
/// wrapper each time it is taken, so Init finds the nodes and adds the click listeners again;
/// Recycle removes them.
/// </summary>
public abstract class BaseComponet
{
    protected UIComType _comType;
    protected GameObject _obj;
    protected Transform _comTran;

    public Transform ComTran
    {
        get { return _comTran; }
    }

    public BaseComponet(UIComType comType, Transform parent)
    {
        _comType = comType;
        _obj = UIManager.Instance.GetComponetObj(comType, parent);
        _comTran = _obj.transform;
        Init();
    }

    protected virtual void Init()
    {
    }

    public virtual void SetVisible(bool isVisible)
    {
        _obj.SetActive(isVisible);
    }

    public virtual void Recycle()
    {
        Button[] buttons = _comTran.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.RemoveAllListeners();
        }
        UIManager.Instance.RecycleComponetObj(_comType, _obj);
    }
}
