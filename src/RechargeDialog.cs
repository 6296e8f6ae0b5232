/*
 * Shows a recharge window whose two video buttons grant 200 money or 1 energy after a video plays.
 * Closing plays an out animation, and Hide is triggered by an animation event on that clip rather
 * than called directly. RefreshAdInfo sets the buttons' visibility and interactability on show and
 * again after each reward, so the energy button locks once energy is full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RechargeDialog : BaseDialog<RechargeDialog>
{
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";

    private Text _txtTitle;
    private Text _txtMoneyPartsTitle;
    private Text _txtOffers1;
    private Text _txtEnergyPartsTitle;
    private Text _txtOffers2;
    private Text _txtTips;
    private MultiImageButton _btnClose;

    private Animation _anim;

    private MultiImageButton _btnVideoMoney;
    private MultiImageButton _btnVideoEnergy;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtMoneyPartsTitle = PanelTran.Find("Window/Content/MoneyRecharge/TxtTitle").GetComponent<Text>();
        _txtOffers1 = PanelTran.Find("Window/Content/MoneyRecharge/Tag/TxtBth").GetComponent<Text>();
        _txtEnergyPartsTitle = PanelTran.Find("Window/Content/EnergyRecharge/TxtTitle").GetComponent<Text>();
        _txtOffers2 = PanelTran.Find("Window/Content/EnergyRecharge/Tag/TxtBth").GetComponent<Text>();
        _txtTips = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();

        _anim = PanelTran.GetComponent<Animation>();

        _btnVideoMoney = PanelTran.Find("Window/Content/MoneyRecharge/RechargeItemList/MoneyVideoGetItem/BtnVideo").GetComponent<MultiImageButton>();
        _btnVideoEnergy = PanelTran.Find("Window/Content/EnergyRecharge/RechargeItemList/EnergyVideoGetItem/BtnVideo").GetComponent<MultiImageButton>();

        _btnClose.onClick.AddListener(() =>
        {
            OnBtnClick(_btnClose);
        });
        _btnVideoMoney.onClick.AddListener(() =>
        {
            OnBtnClick(_btnVideoMoney);
        });
        _btnVideoEnergy.onClick.AddListener(() =>
        {
            OnBtnClick(_btnVideoEnergy);
        });

		// An animation event 1 second into the out clip calls Hide. So pressing close (HideByAnim)
		// only starts the clip, and the dialog hides when playback reaches that point.
		AnimationEventLoader loader = AnimationEventLoader.BuildBind(_anim, true);
        loader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1f, Hide);
	}
    
    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();

        // Stops whichever clip is still playing, in or out, when the canvas hides, so no clip
        // keeps running while the dialog is hidden.
        if(_anim.isPlaying)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();

        _txtTitle.text = LanguageManager.Instance.GetValue(1016001);
        _txtOffers1.text = LanguageManager.Instance.GetValue(1016002);
        _txtOffers2.text = LanguageManager.Instance.GetValue(1016002);
        _txtTips.text = LanguageManager.Instance.GetValue(1016003);

        RefreshAdInfo();
	}

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnClose)
        {
            HideByAnim();
        }
        else if(btn == _btnVideoMoney)
        {
            OnBtnVideoAddMoney();
        }
        else if (btn == _btnVideoEnergy)
        {
            OnBtnVideoAddEnergy();
        }
    }

    private void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    private void RefreshAdInfo()
    {
        // Both video buttons follow one availability check. The energy button is additionally made
        // non-interactable at full energy: it stays visible but cannot be pressed.
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            _btnVideoEnergy.gameObject.SetActive(true);
            _btnVideoMoney.gameObject.SetActive(true);
        }
        else
        {
            _btnVideoEnergy.gameObject.SetActive(false);
            _btnVideoMoney.gameObject.SetActive(false);
        }

        if(SaveDataManager.Instance.IsFullEnergy)
        {
            _btnVideoEnergy.interactable = false;
        }
        else
        {
            _btnVideoEnergy.interactable = true;
        }
    }

    private void OnBtnVideoAddMoney()
    {
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            // The reward is granted inside the video callback. The message is formatted with the
            // same amount of 200 and the money name, then RefreshAdInfo re-evaluates the buttons.
            YunBuAdManager.Instance.PlayYunBuVideo(1, "main", (result) =>
            {
                SaveDataManager.Instance.AddMoney(200);
                string tips = LanguageManager.Instance.GetValueToFormat(1017002, 200.ToString(), SpecialItemId.MoneyName);
                BaseDialog<InformDialog>.Instance.ShowInformOnly(tips);

                RefreshAdInfo();
            });
        }
    }
    private void OnBtnVideoAddEnergy()
    {
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            YunBuAdManager.Instance.PlayYunBuVideo(1, "main", (result) =>
            {
                // One energy is added, and the following RefreshAdInfo disables the energy button
                // if this filled energy.
                SaveDataManager.Instance.AddEnergy(1);
                string tips = LanguageManager.Instance.GetValueToFormat(1017002, 1.ToString(), SpecialItemId.EnergyName);
                BaseDialog<InformDialog>.Instance.ShowInformOnly(tips);

                RefreshAdInfo();
            });
        }
    }
}
