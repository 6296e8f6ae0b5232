/*
 * Shows a tip when the player lacks money or energy, with a recharge button, a video button that
 * grants a reward after a video, and a close button. One of three Show methods opens the panel if
 * needed and fills its texts through LanguageManager. It then records in _curType which shortage
 * is shown, and OnBtnClick later reads _curType to pick the video reward. All three buttons end in
 * HideByAnim, which plays the out clip whose animation event calls Hide, so hiding follows the
 * animation rather than happening at once. The video button is visible only while YunBuAdManager
 * reports a "main" video.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotEnoughTipsDialog : BaseDialog<NotEnoughTipsDialog>
{
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";

    /// <summary>
    /// Which shortage the dialog is showing; OnBtnClick switches on it to decide what the video
    /// button does, and with None a video click does nothing but hide.
    /// </summary>
    public enum NotEnoughType
    {
        None,              //空类型
        Money,             //金币类型
        Energy,            // 精力类型

        NoEnergyEnterLevel, // 进入关卡的时候，精力不足的类型
    }

    /// <summary>
    /// Callback passed to ShowEnergyNotEnoughForEnterLevel and run after its video finishes; the
    /// other Show methods leave it untouched, so it keeps its last value until that method is
    /// called again.
    /// </summary>
    private OnBtnClickHandle _videoClickHandle;

    private Text _txtTitle;
    private Text _txtDes;
    private Text _txtDetail;

    private MultiImageButton _btnRecharge;
    private Text _txtBtnRecharge;

    private MultiImageButton _btnVideo;
    private Text _txtBtnVideo;

    private MultiImageButton _btnClose;

    /// <summary>
    /// Reset to None in AfterShow and AfterHide, and set by each Show method as its last step.
    /// </summary>
    private NotEnoughType _curType;

    private Animation _anim;
    public NotEnoughTipsDialog()
    {

    }

    /// <summary>
    /// Every child is found by a fixed path under PanelTran, so the paths (including the
    /// "Window/BthClose" spelling) must match the prefab, or Find returns null and GetComponent
    /// throws.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtDes = PanelTran.Find("Window/Content/TxtInfo1").GetComponent<Text>();
        _txtDetail = PanelTran.Find("Window/Content/TxtInfo2").GetComponent<Text>();

        _btnRecharge = PanelTran.Find("Window/BtnRecharge").GetComponent<MultiImageButton>();
        _txtBtnRecharge = PanelTran.Find("Window/BtnRecharge/TxtBth").GetComponent<Text>();

        _btnVideo = PanelTran.Find("Window/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideo = PanelTran.Find("Window/BtnVideo/TxtBth").GetComponent<Text>();

        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();

        _anim = PanelTran.GetComponent<Animation>();
        //绑定点击事件
        _btnRecharge.onClick.AddListener(() => { OnBtnClick(_btnRecharge); });
        _btnVideo.onClick.AddListener(() => { OnBtnClick(_btnVideo); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });

        // Hide is attached to the out clip at time 1, so playing ANIM_NAME_OUT is what finally
        // hides the panel; HideByAnim depends on this binding.
        var eventLoader = AnimationEventLoader.BuildBind(_anim, true);
        eventLoader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        // Stops any in or out clip still running when the canvas is hidden, so the next show
        // starts from ANIM_NAME_IN.
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Clears the type left from a previous showing; the title and recharge label are the same
        // for every shortage, so they are set here rather than in the Show methods.
        _curType = NotEnoughType.None;
        _btnVideo.interactable = true;
        _txtTitle.text = LanguageManager.Instance.GetValue(1015001);
        _txtBtnRecharge.text = LanguageManager.Instance.GetValue(1015004);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _curType = NotEnoughType.None;
    }

    void CheckVideoBtn()
    {
        // Shows or hides the video button by video availability; it runs on every Show call and
        // again after each reward, so the button disappears once no video is reported.
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            _btnVideo.gameObject.SetActive(true);
        }else
        {
            _btnVideo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示购买金币的提示
    /// </summary>
    public void ShowMoneyNotEnough()
    {
        // Show is called only when hidden, so calling this while the dialog is already up just
        // swaps the texts and the type.
        if (!IsVisible)
        {
            Show();
        }

        CheckVideoBtn();

        var moneyName = SpecialItemId.MoneyName;

        _txtDes.text = LanguageManager.Instance.GetValueToFormat(1015002,moneyName);
        _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1015003, moneyName);
        // The 200 shown on the button matches the AddMoney(200) reward in OnBtnVideoAddMoney;
        // change both together.
        _txtBtnVideo.text = LanguageManager.Instance.GetValueToFormat(1015005, 200.ToString(), moneyName);

        _curType = NotEnoughType.Money;//设置标注
    }
    /// <summary>
    /// 精力变动提示
    /// </summary>
    public void ShowEnergyNotEnough()
    {
        if (!IsVisible)
        {
            Show();
        }

        CheckVideoBtn();

        var name = SpecialItemId.EnergyName;
        _txtDes.text = LanguageManager.Instance.GetValueToFormat(1015002, name);
        _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1015003, name);
        // Same keys as the money tip with the energy name, and a button amount of 1 that matches
        // AddEnergy(1) in OnBtnVideoAddEnergy.
        _txtBtnVideo.text = LanguageManager.Instance.GetValueToFormat(1015005, 1.ToString(), name);

        _curType = NotEnoughType.Energy;
    }

    /// <summary>
    /// 提示精力不足不足以进入关卡！
    /// </summary>
    /// <param name="onBtnVideoClick">观看视频完成后的回调！</param>
    public void ShowEnergyNotEnoughForEnterLevel(OnBtnClickHandle onBtnVideoClick = default(OnBtnClickHandle))
    {
        if (!IsVisible)
        {
            Show();
        }

        CheckVideoBtn();

        // A null callback (the default) still lets the video play, but nothing extra runs
        // afterwards.
        _videoClickHandle = onBtnVideoClick;

        var name = SpecialItemId.EnergyName;
        _txtDes.text = LanguageManager.Instance.GetValueToFormat(1015002, name);
        _txtDetail.text = LanguageManager.Instance.GetValueToFormat(1015003, name);
        // This label uses a different key from the other two tips and takes no amount argument.
        _txtBtnVideo.text = LanguageManager.Instance.GetValueToFormat(1015006);

        // A video click then runs the stored callback, which enters the level free.
        _curType = NotEnoughType.NoEnergyEnterLevel;
    }

    public void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    /// <summary>
    /// The video branch only starts the video flow for the current type and then starts hiding at
    /// once, so reward callbacks run after the out animation has begun; if no video is available,
    /// the click just hides the dialog.
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnVideo)
        {
            switch (_curType)
            {
                case NotEnoughType.Money:
                    OnBtnVideoAddMoney();
                    break;
                case NotEnoughType.Energy:
                    OnBtnVideoAddEnergy();
                    break;
                case NotEnoughType.NoEnergyEnterLevel:
                    Debug.Log("//TODO//进入关卡能量不足！");
                    WatchVideoEnterLevel();
                    break;
                default:
                    break;
            }

            HideByAnim();
        }
        else if (btn == _btnRecharge)
        {
            // Opens the recharge dialog before this dialog's out animation starts.
            RechargeDialog.Instance.Show();
            HideByAnim();
        }

        if (btn == _btnClose)
        {
            HideByAnim();
        }
    }

    void OnBtnVideoAddMoney()
    {
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            // The reward is granted inside the callback, that is, only when PlayYunBuVideo invokes
            // it, not at click time.
            YunBuAdManager.Instance.PlayYunBuVideo(1, "main", (result) =>
            {
                SaveDataManager.Instance.AddMoney(200);

                var inform = LanguageManager.Instance.GetValueToFormat(1017002, 200.ToString(), SpecialItemId.MoneyName);
                InformDialog.Instance.ShowInformOnly(inform);

                CheckVideoBtn();
            });
        }
    } 

    void OnBtnVideoAddEnergy()
    {
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            YunBuAdManager.Instance.PlayYunBuVideo(1, "main", (result) =>
            {
                SaveDataManager.Instance.AddEnergy(1);
                var inform = LanguageManager.Instance.GetValueToFormat(1017002, 1.ToString(), SpecialItemId.EnergyName);
                InformDialog.Instance.ShowInformOnly(inform);
                CheckVideoBtn();
            });
        }
    }

    /// <summary>
    /// 通过视频，看完进入关卡能量不足的场景！
    /// </summary>
    void WatchVideoEnterLevel()
    {
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            YunBuAdManager.Instance.PlayYunBuVideo(1, "main", (result) =>
            {
                // Runs the caller's action first, then plays the out animation again from inside
                // the callback.
                if (_videoClickHandle != null)
                {
                    _videoClickHandle();
                }
                // Disables the video button after use; AfterShow turns it back on.
                _btnVideo.interactable = false;

                HideByAnim();
            });
        }
    }
}
