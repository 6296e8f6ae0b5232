/*
 * Shows the level-complete screen. ShowSettleInfo fills in the level title, summary and drop
 * amounts, records the win through SaveDataManager.SettleLevel and animates the activeness bar.
 * Each activeness-full event received while the dialog is shown increments a counter.
 * ShowSettleEffect plays one full-bar effect per counted event, and each completion empties the
 * bar and recurses, until the bar finally fills to the current percent. The video button grants
 * the drop money a second time, and the next button shows an interstitial before loading the main
 * menu scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettleDialog : BaseDialog<SettleDialog>
{
    /// <summary>
    /// Colour applied to the level summary, which is appended after the title.
    /// </summary>
    private const string COLOR_LEVEL_SUMMARY = "#ff7f22ff";
    private const string ANIM_IN = "UI_SettlementComplete_In";

    private MultiImageButton _btnVideo;
    private Text _txtBtnVideo;
    private MultiImageButton _btnNext;
    private Text _txtBtnNext;
    private Text _txtTitle;
    private Text _txtLevelInfo;
    private Text _txtAwardTitle;
    private Text _txtDropMoneyTitle;
    private Text _txtDropMoney;
    private Text _txtDropExpTitle;
    private Text _txtDropExp;
    private Text _txtActivenessTitle;
    private Text _txtGetBoxTip;
    private CanvasGroup _canvasGroupGetTip;
    private FilledHorizontalImgBar _barActiveness;
    private UiFullActivenessBarTips _uiActivenessFullTips;
    private Animation _anim;
    LevelContent _levelContent;
    /// <summary>
    /// Number of activeness-full events not yet shown as a full-bar effect. The event handler
    /// increments it and ShowGetLootBoxTip decrements it.
    /// </summary>
    int _fullTipsTimes;

    public override void Init()
    {
        base.Init();
        _btnVideo = PanelTran.Find("Content/ButtonList/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideo = PanelTran.Find("Content/ButtonList/BtnVideo/TxtBth").GetComponent<Text>();
        _btnNext = PanelTran.Find("Content/ButtonList/BtnNext").GetComponent<MultiImageButton>();
        _txtBtnNext = PanelTran.Find("Content/ButtonList/BtnNext/TxtBth").GetComponent<Text>();
        _txtTitle = PanelTran.Find("Content/TxtTitle").GetComponent<Text>();
        _txtLevelInfo = PanelTran.Find("Content/TxtLevelName").GetComponent<Text>();
        _txtAwardTitle = PanelTran.Find("Content/TxtInfo").GetComponent<Text>();
        _txtDropMoneyTitle = PanelTran.Find("Content/TxtMoney").GetComponent<Text>();
        _txtDropMoney = PanelTran.Find("Content/TxtMoney/TxtNumber").GetComponent<Text>();
        _txtDropExpTitle = PanelTran.Find("Content/TxtExp").GetComponent<Text>();
        _txtDropExp = PanelTran.Find("Content/TxtExp/TxtNumber").GetComponent<Text>();
        _txtActivenessTitle = PanelTran.Find("Content/TxtActive").GetComponent<Text>();
        _txtGetBoxTip = PanelTran.Find("Content/TxtActive/TxtMax").GetComponent<Text>();
        _canvasGroupGetTip = PanelTran.Find("Content/TxtActive/TxtMax").GetComponent<CanvasGroup>();
        Image imgActiveness = PanelTran.Find("Content/TxtActive/UIProgress/Value").GetComponent<Image>();
        _barActiveness = new FilledHorizontalImgBar(imgActiveness, imgActiveness.rectTransform.sizeDelta.x, 22);
        Animation animGetTip = PanelTran.Find("Content/TxtActive").GetComponent<Animation>();
        _uiActivenessFullTips = new UiFullActivenessBarTips(_barActiveness, animGetTip);
        _anim = PanelTran.GetComponent<Animation>();
        _btnNext.onClick.AddListener(() => { OnBtnClick(_btnNext); });
        _btnVideo.onClick.AddListener(() => { OnBtnClick(_btnVideo); });
    }
    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // Stopping first makes the intro clip start over when the dialog is shown again while it
        // is still playing.
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
        _anim.Play(ANIM_IN);
    }
    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
    }
    public override void AfterShow()
    {
        base.AfterShow();
        _uiActivenessFullTips.AfterShow();
        // Paired with the removal in AfterHide; full events are only counted while this dialog is
        // shown.
        SaveDataManager.Instance.OnActivenessFullEvent += OnFullActivenessFull;
        _txtTitle.text = LanguageManager.Instance.GetValue(1012001);
        _txtAwardTitle.text = LanguageManager.Instance.GetValue(1012008);
        _txtActivenessTitle.text = LanguageManager.Instance.GetValue(1012005);
        _txtDropExpTitle.text = LanguageManager.Instance.GetValue(1012003);
        _txtDropMoneyTitle.text = LanguageManager.Instance.GetValue(1012002);
        _txtGetBoxTip.text = LanguageManager.Instance.GetValue(1013004);
        _txtBtnVideo.text = LanguageManager.Instance.GetValue(1012007);
        _txtBtnNext.text = LanguageManager.Instance.GetValue(1012006);
    }
    public override void AfterHide()
    {
        base.AfterHide();
        _uiActivenessFullTips.AfterHide();
        SaveDataManager.Instance.OnActivenessFullEvent -= OnFullActivenessFull;
    }
    public void ShowSettleInfo(int levelId)
    {
        // Showing first runs AfterShow, so the full-event handler is subscribed before SettleLevel
        // is called below.
        if (!IsVisible)
        {
            Show();
        }
        _levelContent = UtilsTools.FindLevelContent(levelId);
        // Zeroed before SettleLevel, so only full events received from this point on are counted
        // for this settlement.
        _fullTipsTimes = 0;
        string title = LanguageManager.Instance.GetValue(_levelContent.TitleId);
        string summary = LanguageManager.Instance.GetValue(_levelContent.SummaryId);
        title += UtilsTools.SetTxtColor(COLOR_LEVEL_SUMMARY, summary);
        _txtLevelInfo.text = title;

        _txtDropExp.text = _levelContent.Exp.ToString();
        _txtDropMoney.text = _levelContent.DropMoney.ToString();
        // The bar is set before SettleLevel, so the effect starts from the pre-settlement
        // activeness.
        _barActiveness.SetFillAmount(SaveDataManager.Instance.GetActivenessPercent());
        // The loot-box tip stays hidden until the first full-bar effect completes.
        _txtGetBoxTip.gameObject.SetActive(false);
        SaveDataManager.Instance.SettleLevel(true, levelId);
        ShowSettleEffect();
        // The double-bonus button is offered only when an ad video for "level" is available.
        if (YunBuAdManager.Instance.HaveVideo("level"))
        {
            _btnVideo.gameObject.SetActive(true);
        }
        else
        {
            _btnVideo.gameObject.SetActive(false);
        }
    }
    private void ShowDoubleBonusEffect()
    {
        _anim.Play(ANIM_IN);
        // The shown amount is twice the drop: a DropMoney of 50 shows 100, matching the one extra
        // AddMoney in the video callback.
        _txtDropMoney.text = (_levelContent.DropMoney + _levelContent.DropMoney).ToString();
        // The button is hidden so the bonus cannot be claimed again from this screen.
        _btnVideo.gameObject.SetActive(false);
    }
    private void OnFullActivenessFull()
    {
        _fullTipsTimes++;
    }
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnVideo)
        {
            OnBtnVideoDoubleBonusClick();
        }
        else if (btn == _btnNext)
        {
            YunBuAdManager.Instance.ShowInterstitial("home");
            SceneMoudle.SceneManager.Instance.LoadSceneBySceneName("MainMenu");
        }
    }
    /// <summary>
    /// With two counted full events, this plays a full effect, its callback empties the bar and
    /// plays a second one, and the third call finds the count at 0 and fills the bar to the current
    /// percent.
    /// </summary>
    private void ShowSettleEffect()
    {
        if (_fullTipsTimes <= 0)
        {
            _uiActivenessFullTips.PlayEffect(SaveDataManager.Instance.GetActivenessPercent());
        }
        if (_fullTipsTimes > 0)
        {
            _uiActivenessFullTips.PlayFullEffect(ShowGetLootBoxTip);
        }
    }
    private void ShowGetLootBoxTip()
    {
        // On its first appearance the tip is activated with its alpha at 0. Later calls leave its
        // alpha as it is.
        if (!_txtGetBoxTip.gameObject.activeSelf)
        {
            _canvasGroupGetTip.alpha = 0;
            _txtGetBoxTip.gameObject.SetActive(true);
        }
        _fullTipsTimes--;
        // The bar is emptied before the next effect, so each full effect and the final fill start
        // from zero.
        _barActiveness.SetFillAmount(0);
        ShowSettleEffect();
    }
    private void OnBtnVideoDoubleBonusClick()
    {
        if (YunBuAdManager.Instance.HaveVideo("level"))
        {
            // Money is added and the doubled amount is shown only inside the video callback.
            YunBuSdkManager.Instance.PlayYunBuVideo(1, "level", (result) =>
            {
                SaveDataManager.Instance.AddMoney(_levelContent.DropMoney);
                ShowDoubleBonusEffect();
            });
        }
    }
}
