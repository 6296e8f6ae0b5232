using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short message over the other dialogs; it goes by itself after a few seconds, or stays until
/// tapped when asked so.
/// </summary>
public class InformDialog : BaseDialog<InformDialog>
{
    /// <summary> 自动关闭前的显示时间（秒，不受暂停影响） </summary>
    private const float SHOW_TIME = 2f;

    private Text _txtInfo;
    private MultiImageButton _btnClose;

    private bool _autoHide;
    private float _leftTime;

    public override void Init()
    {
        base.Init();
        _txtInfo = PanelTran.Find("Window/TxtInfo").GetComponent<Text>();
        _btnClose = PanelTran.Find("BtnMask").GetComponent<MultiImageButton>();

        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        TimerManager.Instance.UpdateEvent += Update;
    }

    public override void AfterHide()
    {
        base.AfterHide();
        TimerManager.Instance.UpdateEvent -= Update;
    }

    /// <summary>
    /// 显示提示信息
    /// </summary>
    /// <param name="text">提示内容</param>
    /// <param name="autoHide">true: goes by itself after SHOW_TIME; false: stays until tapped</param>
    public void ShowInformOnly(string text, bool autoHide = true)
    {
        // A message shown while another is up replaces it and starts its time again.
        Show();
        _txtInfo.text = text;
        _autoHide = autoHide;
        _leftTime = SHOW_TIME;
    }

    public override void Update()
    {
        base.Update();
        if (!_autoHide)
        {
            return;
        }
        _leftTime -= Time.unscaledDeltaTime;
        if (_leftTime <= 0)
        {
            Hide();
        }
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnClose)
        {
            Hide();
        }
    }
}
