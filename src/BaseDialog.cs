using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板基类：UIManager 通过它统一管理所有面板。Show runs the panel to the front, then
/// CanvasShowLogic and AfterShow; Hide runs CanvasHideLogic, hides the panel, then AfterHide and
/// RecycleCom.
/// </summary>
public abstract class BaseDialog
{
    protected bool _isVisible;
    private Transform _panelTran;

    public Transform PanelTran
    {
        get { return _panelTran; }
    }

    public bool IsVisible
    {
        get { return _isVisible; }
    }

    /// <summary>
    /// Instantiates the panel registered in UIContent under the canvas; it starts hidden. PreLoad
    /// runs later, from UIManager.Init, since UIContent registers the component paths after the
    /// dialogs.
    /// </summary>
    public void CreateDialog(UIDialogType dialogType)
    {
        string path = UIContent.Instance.GetDialogPath(dialogType);
        GameObject panel = Object.Instantiate(Resources.Load<GameObject>(path), UIManager.Instance.CanvasTran);
        panel.name = path.Substring(path.LastIndexOf('/') + 1);
        panel.SetActive(false);
        _panelTran = panel.transform;
        _isVisible = false;
        Init();
    }

    public void Show()
    {
        Show(true, 0);
    }

    /// <summary>
    /// toFront puts the panel over every other one; otherwise it takes the given sibling index.
    /// Showing a visible panel only moves it.
    /// </summary>
    public void Show(bool toFront, int siblingIndex)
    {
        if (toFront)
        {
            _panelTran.SetAsLastSibling();
        }
        else
        {
            _panelTran.SetSiblingIndex(siblingIndex);
        }
        if (_isVisible)
        {
            return;
        }
        _isVisible = true;
        _panelTran.gameObject.SetActive(true);
        CanvasShowLogic();
        AfterShow();
    }

    public void Hide()
    {
        if (!_isVisible)
        {
            return;
        }
        _isVisible = false;
        CanvasHideLogic();
        _panelTran.gameObject.SetActive(false);
        AfterHide();
        RecycleCom();
    }

    public virtual void Init()
    {
    }

    public virtual void CanvasShowLogic()
    {
    }

    public virtual void CanvasHideLogic()
    {
    }

    public virtual void AfterShow()
    {
    }

    public virtual void AfterHide()
    {
    }

    protected virtual void OnBtnClick(Button btn)
    {
    }

    /// <summary>
    /// Not called by the base: a dialog that needs it subscribes it to TimerManager.UpdateEvent.
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// 回收面板上的复用组件
    /// </summary>
    public virtual void RecycleCom()
    {
    }

    /// <summary>
    /// 预加载面板需要的复用组件，所有面板创建后执行一次
    /// </summary>
    public virtual void PreLoad()
    {
    }
}
