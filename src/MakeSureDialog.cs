using UnityEngine.UI;

/// <summary>
/// Confirm window: sure runs the given callback and closes, close only closes. It has no
/// animation, so it also works while the game is paused.
/// </summary>
public class MakeSureDialog : BaseDialog<MakeSureDialog>
{
    private Text _txtTitle;
    private Text _txtInfo;
    private MultiImageButton _btnSure;
    private Text _txtBtnSure;
    private MultiImageButton _btnClose;

    //确定后执行的方法
    private OnBtnClickHandle _sureHandle;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtInfo = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();
        _btnSure = PanelTran.Find("Window/BtnSure").GetComponent<MultiImageButton>();
        _txtBtnSure = PanelTran.Find("Window/BtnSure/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();

        _btnSure.onClick.AddListener(() => { OnBtnClick(_btnSure); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1020006);
        _txtBtnSure.text = LanguageManager.Instance.GetValue(1020007);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _sureHandle = null;
    }

    /// <summary>
    /// 显示二次确认框
    /// </summary>
    /// <param name="text">确认内容</param>
    /// <param name="onSure">点击确定后执行</param>
    public void ShowTips(string text, OnBtnClickHandle onSure)
    {
        Show();
        _txtInfo.text = text;
        _sureHandle = onSure;
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnSure)
        {
            // Closed before the callback runs, so a callback may open the window again.
            OnBtnClickHandle handle = _sureHandle;
            Hide();
            if (handle != null)
            {
                handle();
            }
        }
        else if (btn == _btnClose)
        {
            Hide();
        }
    }
}
