/*
 * Settings panel for music, sound and language that edits pending copies and commits them only
 * when Save is pressed. AfterShow copies the current language into _tempSelectLanguageType and the
 * stored switches into the two toggles. The arrow buttons move _tempSelectLanguageType through
 * _listLanguageUiSpots, whose order, built in Init, defines the left/right sequence, and
 * RefreshLanguageUIShow redraws the name, the highlighted spot and the arrow states after each
 * change. Save compares each pending value with the stored one, writes only those that differ, and
 * then hides through the out animation. Close hides without writing, and the next AfterShow
 * discards any unsaved edits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionDialog : BaseDialog<OptionDialog>
{
    /// <summary>
    /// Display names written into _txtCurLanguage for the two supported languages; they are fixed
    /// strings, not fetched through LanguageManager.
    /// </summary>
    const string NAME_CHINESE = "简体中文";
    const string NAME_ENGLISH = "English";

    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";
    private Text _txtTitle;
    private Text _txtAudioTitle;
    private Text _txtMusicTitle;
    private Text _txtSoundTitle;
    private MultiImageToggle _toggleMusic;
    private Text _txtMusicOn;
    private Text _txtMusicOff;
    private MultiImageToggle _toggleSound;
    private Text _txtSoundOn;
    private Text _txtSoundOff;

    private Text _txtOtherSettingTitle;
    private Text _txtLanguageTitle;
    private Text _txtCurLanguage;
    private MultiImageButton _btnSelectLanguageL;
    private MultiImageButton _btnSelectLanguageR;
    private Text _txtSaveTips;

    private MultiImageButton _btnAboutUs;
    private Text _txtBtnAboutUs;
    private MultiImageButton _btnExchange;
    private Text _txtBtnExchange;
    private MultiImageButton _btnSave;
    private Text _txtBtnSave;
    private MultiImageButton _btnClose;

    private Text _txtVersion;

    private Animation _anim;

    /// <summary>
    /// Template child that CreateLanguageUiSpot clones once per language into _languageSpotContent.
    /// </summary>
    private GameObject _languageSpotPrefab;
    /// <summary>
    /// Language chosen with the arrows but not yet applied; it is reset from
    /// LanguageManager.CurLanguageType on every AfterShow.
    /// </summary>
    private LanguageType _tempSelectLanguageType;
    private Transform _languageSpotContent;
    /// <summary>
    /// Spots in arrow order; their indexes drive GetCurLanguageTypeIndex and which arrow is
    /// enabled.
    /// </summary>
    List<LanguageUiSpot> _listLanguageUiSpots = new List<LanguageUiSpot>();
    public OptionDialog()
    {

    }

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtAudioTitle = PanelTran.Find("Window/Content/AudioSettings/TxtTitle").GetComponent<Text>();
        _txtMusicTitle = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/TxtName").GetComponent<Text>();
        _txtSoundTitle = PanelTran.Find("Window/Content/AudioSettings/ItemSound/TxtName").GetComponent<Text>();
        _toggleMusic = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/ToggleMusic").GetComponent<MultiImageToggle>();
        _txtMusicOn = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/ToggleMusic/Background/StateOn/TxtBtn").GetComponent<Text>();
        _txtMusicOff = PanelTran.Find("Window/Content/AudioSettings/ItemMusic/ToggleMusic/Background/StateOff/TxtBtn").GetComponent<Text>();
        _toggleSound = PanelTran.Find("Window/Content/AudioSettings/ItemSound/ToggleSound").GetComponent<MultiImageToggle>();
        _txtSoundOn = PanelTran.Find("Window/Content/AudioSettings/ItemSound/ToggleSound/Background/StateOn/TxtBtn").GetComponent<Text>();
        _txtSoundOff = PanelTran.Find("Window/Content/AudioSettings/ItemSound/ToggleSound/Background/StateOff/TxtBtn").GetComponent<Text>();

        _txtOtherSettingTitle = PanelTran.Find("Window/Content/OthersSettings/TxtTitle").GetComponent<Text>();
        _txtLanguageTitle = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/TxtName").GetComponent<Text>();
        _txtCurLanguage = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/TxtState").GetComponent<Text>();
        _btnSelectLanguageL = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/BtnArrowL").GetComponent<MultiImageButton>();
        _btnSelectLanguageR = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/BtnArrowR").GetComponent<MultiImageButton>();
        _txtSaveTips = PanelTran.Find("Window/Content/OthersSettings/UIParts/TxtTips").GetComponent<Text>();
        _btnAboutUs = PanelTran.Find("Window/BtnAboutUs").GetComponent<MultiImageButton>();
        _txtBtnAboutUs = PanelTran.Find("Window/BtnAboutUs/TxtBth").GetComponent<Text>();
        _btnExchange = PanelTran.Find("Window/BtnExchange").GetComponent<MultiImageButton>();
        _txtBtnExchange = PanelTran.Find("Window/BtnExchange/TxtBth").GetComponent<Text>();
        _btnSave = PanelTran.Find("Window/BtnSave").GetComponent<MultiImageButton>();
        _txtBtnSave = PanelTran.Find("Window/BtnSave/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();

        _txtVersion = PanelTran.Find("Window/Content/OthersSettings/UIParts/TxtVersion").GetComponent<Text>();

        _languageSpotPrefab = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/StateSpot/Spot")
            .gameObject;
        _languageSpotContent = PanelTran.Find("Window/Content/OthersSettings/ItemLanguage/StateSelect/StateSpot");
        // The template is hidden before cloning, and each clone is activated in
        // CreateLanguageUiSpot, so only the copies are visible.
        _languageSpotPrefab.SetActive(false);
        // Needs both the template and its parent found above, so it must come after those two
        // lookups.
        InitBuildLanguageUISpot();

        _anim = PanelTran.GetComponent<Animation>();
        //绑定点击事件
        _btnAboutUs.onClick.AddListener(() => { OnBtnClick(_btnAboutUs); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnExchange.onClick.AddListener(() => { OnBtnClick(_btnExchange); });
        _btnSave.onClick.AddListener(() => { OnBtnClick(_btnSave); });
        _btnSelectLanguageL.onClick.AddListener(() => { OnBtnClick(_btnSelectLanguageL); });
        _btnSelectLanguageR.onClick.AddListener(() => { OnBtnClick(_btnSelectLanguageR); });
        var eventLoader = AnimationEventLoader.BuildBind(_anim, true);
        // Hide is attached to the out clip at time 1; HideByAnim relies on this to actually close
        // the panel.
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
        // Stops a running in or out clip when the canvas is hidden, so the next show starts from
        // ANIM_NAME_IN.
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Texts are fetched on every show, so after a language is saved, the next opening displays
        // the new language.
        _txtTitle.text = LanguageManager.Instance.GetValue(1003001);
        _txtAudioTitle.text = LanguageManager.Instance.GetValue(1003002);
        _txtMusicTitle.text = LanguageManager.Instance.GetValue(1003003);
        _txtMusicOff.text = LanguageManager.Instance.GetValue(1003012);
        _txtMusicOn.text = LanguageManager.Instance.GetValue(1003013);
        _txtSoundTitle.text = LanguageManager.Instance.GetValue(1003004);
        _txtSoundOff.text = LanguageManager.Instance.GetValue(1003012);
        _txtSoundOn.text = LanguageManager.Instance.GetValue(1003013);
        _txtOtherSettingTitle.text = LanguageManager.Instance.GetValue(1003006);
        _txtLanguageTitle.text = LanguageManager.Instance.GetValue(1003005);
        _txtSaveTips.text = LanguageManager.Instance.GetValue(1003007);

        _txtBtnAboutUs.text = LanguageManager.Instance.GetValue(1003008);
        _txtBtnExchange.text = LanguageManager.Instance.GetValue(1003009);
        _txtBtnSave.text = LanguageManager.Instance.GetValue(1003010);

        _txtVersion.text = LanguageManager.Instance.GetValueToFormat(1003011,Application.version);
        // Starting the pending choice from the live language discards any arrow selection left
        // unsaved at the last close.
        _tempSelectLanguageType = LanguageManager.Instance.CurLanguageType;
        RefreshLanguageUIShow();
        // The toggles are likewise reloaded from stored values, dropping unsaved toggle changes.
        _toggleMusic.isOn = PlayerPrefsTools.MusicSwitchIsOn;
        _toggleSound.isOn = PlayerPrefsTools.SoundSwitchIsOn;
        // The about-us button is visible only while YunBuAdManager allows the "kefu" switch,
        // checked again on each show.
        if (YunBuAdManager.Instance.CanShowSwich("kefu"))
        {
            _btnAboutUs.gameObject.SetActive(true);
        }
        else
        {
            _btnAboutUs.gameObject.SetActive(false);
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    /// <summary>
    /// Only Save writes settings, and it applies the language before the audio switches.
    /// </summary>
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnAboutUs)
        {
            AboutUsDialog.Instance.Show();
        }
        else if (btn == _btnClose)
        {
            HideByAnim();
        }
        else if (btn == _btnExchange)
        {
        }
        else if (btn == _btnSave)
        {
            // ChangeLanguageType runs only for a real change; for example, opening with English
            // and pressing left then right leaves English, so the call is skipped.
            if (_tempSelectLanguageType != LanguageManager.Instance.CurLanguageType)
            {
                LanguageManager.Instance.ChangeLanguageType(_tempSelectLanguageType);
            }

            // 音效开关保存
            if (PlayerPrefsTools.MusicSwitchIsOn != _toggleMusic.isOn)
            {
                // Each switch is written only when its toggle differs from the stored value.
                PlayerPrefsTools.SetMusicSwitch(_toggleMusic.isOn);
            }
            if (PlayerPrefsTools.SoundSwitchIsOn != _toggleSound.isOn)
            {
                PlayerPrefsTools.SetSoundSwitch(_toggleSound.isOn);
            }
            // Hiding starts after all writes, so the out animation begins with the settings
            // already stored.
            HideByAnim();
        }
        else if (btn == _btnSelectLanguageL)
        {
            SelectLastLanguageType();
        }
        else if (btn == _btnSelectLanguageR)
        {
            SelectNextLanguageType();
        }
    }

    /// <summary>
    /// Starts the out clip; the Hide event bound in Init completes the close.
    /// </summary>
    void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }

    /// <summary>
    /// 刷新当前选择语言的显示
    /// </summary>
    void RefreshLanguageUIShow()
    {
        // Only the two languages created in InitBuildLanguageUISpot have display names here.
        switch (_tempSelectLanguageType)
        {
            case LanguageType.Chinese:
                _txtCurLanguage.text = NAME_CHINESE;
                break;
            case LanguageType.English:
                _txtCurLanguage.text = NAME_ENGLISH;
                break;
        }

        // Highlights the spot whose language matches the pending choice and sets every other spot
        // to white.
        for (int i = 0; i < _listLanguageUiSpots.Count; i++)
        {
            _listLanguageUiSpots[i].SetSpotActive(_listLanguageUiSpots[i].LanguageType == _tempSelectLanguageType);
        }
        // Arrow states are derived last, from the same pending value.
        SyncSelectLanguageBtnShow();
    }

    /// <summary>
    /// 初始化创建语言锚点显示
    /// </summary>
    void InitBuildLanguageUISpot()
    {
        // Creation order sets the arrow order: Chinese is index 0 (the left end) and English is
        // index 1 (the right end).
        CreateLanguageUiSpot(LanguageType.Chinese);
        CreateLanguageUiSpot(LanguageType.English);
    }

    /// <summary>
    /// 根据指定语言类型 克隆一个UI锚点显示
    /// </summary>
    /// <param name="languageType"></param>
    void CreateLanguageUiSpot(LanguageType languageType)
    {
        // Cloned under _languageSpotContent so the copy joins the spot row; it is named after the
        // enum value.
        GameObject go = GameObject.Instantiate(_languageSpotPrefab, _languageSpotContent);
        go.name = languageType.ToString();
        go.SetActive(true);
        // Wraps the clone so SetSpotActive can recolour its Image.
        LanguageUiSpot languageUiSpot = new LanguageUiSpot(go.transform, languageType);
        _listLanguageUiSpots.Add(languageUiSpot);
    }

    /// <summary>
    /// 获取当前语言下标
    /// </summary>
    /// <returns></returns>
    int GetCurLanguageTypeIndex()
    {
        // Linear search over the spots; with two entries this takes at most two comparisons.
        for (int i = 0; i < _listLanguageUiSpots.Count; i++)
        {
            if (_tempSelectLanguageType == _listLanguageUiSpots[i].LanguageType)
            {
                return i;
            }
        }
        // Thrown when _tempSelectLanguageType has no spot, for example if CurLanguageType is a
        // language not created in InitBuildLanguageUISpot; no caller in this class catches it.
        throw new Exception("_listLanguageUiSpots不存在对应语言类型条目");
    }

    /// <summary>
    /// 同步选择语言按钮显示 
    /// </summary>
    void SyncSelectLanguageBtnShow()
    {
        int curLanguageIndex = GetCurLanguageTypeIndex();
        // Both arrows are enabled first, then the ends disable one; for example, with two spots
        // and English (index 1) selected, only the left arrow stays usable.
        _btnSelectLanguageL.interactable = true;
        _btnSelectLanguageR.interactable = true;
        // With a single spot, both checks match and both arrows end up disabled.
        if (curLanguageIndex == 0)
        {
            _btnSelectLanguageL.interactable = false;
        }
        if (curLanguageIndex == _listLanguageUiSpots.Count - 1)
        {
            _btnSelectLanguageR.interactable = false;
        }
    }

    /// <summary>
    /// 选择下一个语言类型！
    /// </summary>
    void SelectNextLanguageType()
    {
        int curLanguageIndex = GetCurLanguageTypeIndex();
        // Already at the right end, so there is no change and no refresh.
        if (curLanguageIndex >= _listLanguageUiSpots.Count - 1)
        {                      
            return;
        }

        int targetIndex = curLanguageIndex + 1;
        _tempSelectLanguageType = _listLanguageUiSpots[targetIndex].LanguageType;
        RefreshLanguageUIShow();
    }

    /// <summary>
    /// 选择上一个语言类型！
    /// </summary>
    void SelectLastLanguageType()
    {
        int curLanguageIndex = GetCurLanguageTypeIndex();
        // Already at index 0, so there is nothing to select.
        if (curLanguageIndex<=0)
        {
            return;
        }

        // For example, index 1 (English) becomes 0 (Chinese), then the label, spots and arrows are
        // redrawn.
        int targetIndex = curLanguageIndex -1;
        _tempSelectLanguageType = _listLanguageUiSpots[targetIndex].LanguageType;
        RefreshLanguageUIShow();
    }

    /// <summary>
    /// 语言UI锚点
    /// </summary>
    public class LanguageUiSpot
    {
        /// <summary>
        /// Shared by all spots; the 0–255 RGB components are scaled into Unity's 0–1 range.
        /// </summary>
        static Color ActiveColor = new Color(255/255f,129/255f,33/255f);

        GameObject _obj;
        Transform _root;
        Image _imgSpot;

        LanguageType _languageType;

        /// <summary>
        /// Caches the root's Image immediately; if the root has no Image, _imgSpot stays null and
        /// SetSpotActive cannot recolour it.
        /// </summary>
        public LanguageUiSpot(Transform root,LanguageType languageType)
        {
            _languageType = languageType;
            _root = root;
            Init();
        }

        public LanguageType LanguageType
        {
            get { return _languageType; }
        }
        void Init()
        {
           
            _obj = _root.gameObject;
            _imgSpot = _root.GetComponent<Image>();
        }

        /// <summary>
        /// Only recolours the image; the spot's GameObject stays active either way.
        /// </summary>
        public void SetSpotActive(bool isActive)
        {
           
            if (isActive)
            {
                _imgSpot.color = ActiveColor;//hex = FF8121FF 
            }
            else
            {
                _imgSpot.color = Color.white;
            }
        }
    }
}
