/*
 * Fills a level-detail panel from a LevelContent record and turns its two buttons into level
 * entry. The constructor looks up each child widget once by path and wires both buttons to
 * OnBtnClick. ShowInfo(LevelContent) stores the record in _levelContent, which every later check
 * and click handler reads, so it must be called before either button is pressed. Texts come from
 * LanguageManager by id, and player level, energy and unlocked guns come from SaveDataManager.
 * Entry is handed to LevelManager, either paid through CostEnterLevel or free through
 * FreeEnterLevel.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiLevelInfo
{
    #region 字段
    Transform _root;
    Text _txtTitle;
    Text _txtSummary;
    Text _txtWarn;
    Text _txtPlayerLv;
    Text _txtDetailed;
    Text _txtAwardTitle;
    Text _txtDropMoneyTitle;
    Text _txtDropMoney;
    Text _txtExpTitle;
    Text _txtExp;

    MultiImageButton _btnPlay;
    Text _txtBtnPlay;

    MultiImageButton _btnVideo;
    Text _txtBtnVideo;

    Text _txtCostEnergy;
    #endregion

    #region 辅助字段
    LevelContent _levelContent;
    #endregion


    #region 方法
    public UiLevelInfo(Transform root)
    {
        _root = root;
        Init();
    }

    /// <summary>
    /// Every path is relative to _root; if a child is renamed or missing, Find returns null and the
    /// chained GetComponent throws here, at construction time.
    /// </summary>
    void Init()
    {
        _txtTitle = _root.Find("TxtTitle").GetComponent<Text>();
        _txtSummary = _root.Find("TxtLevelInfo1").GetComponent<Text>();
        _txtWarn = _root.Find("TxtLevelInfo2").GetComponent<Text>();
        _txtPlayerLv = _root.Find("TxtPlayerLv").GetComponent<Text>();
        _txtDetailed = _root.Find("TxtTips").GetComponent<Text>();
        _txtAwardTitle = _root.Find("TxtAward").GetComponent<Text>();

        _txtDropMoneyTitle = _root.Find("TxtMoney").GetComponent<Text>();
        _txtDropMoney = _root.Find("TxtMoney/TxtNumber").GetComponent<Text>();
        _txtExpTitle = _root.Find("TxtExp").GetComponent<Text>();
        _txtExp = _root.Find("TxtExp/TxtNumber").GetComponent<Text>();


        _btnPlay = _root.Find("ButtonList/BtnStart").GetComponent<MultiImageButton>();
        _txtBtnPlay = _root.Find("ButtonList/BtnStart/TxtBth").GetComponent<Text>();

        _btnVideo = _root.Find("ButtonList/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideo = _root.Find("ButtonList/BtnVideo/TxtBth").GetComponent<Text>();

        _txtCostEnergy = _root.Find("ButtonList/BtnStart/TxtBth/ImgIcon/TxtValue").GetComponent<Text>();

        // Both lambdas route into one handler, which tells the buttons apart by reference.
        _btnPlay.onClick.AddListener(() =>
        {
            OnBtnClick(_btnPlay);
        });
        _btnVideo.onClick.AddListener(() =>
        {
            OnBtnClick(_btnVideo);
        });
    }

    public void ShowInfo(LevelContent levelContent)
    {
        _levelContent = levelContent;
        ShowInfo();
    }

    /// <summary>
    /// Redraws everything from _levelContent: each shown text is reassigned and every visibility
    /// and interactable flag is set both ways, so nothing from a previously shown level survives.
    /// </summary>
    void ShowInfo()
    {
        _txtTitle.text = LanguageManager.Instance.GetValue(_levelContent.TitleId);
        _txtSummary.text = LanguageManager.Instance.GetValue(_levelContent.SummaryId);

        string warnStr = LanguageManager.Instance.GetValue(_levelContent.WarnId);
        // The warning line is shown only when its localized text is non-empty; an empty lookup
        // hides the widget instead of leaving a blank line.
        if (warnStr != string.Empty)
        {
            _txtWarn.gameObject.SetActive(true);
            _txtWarn.text = warnStr;
        }
        else
        {
            _txtWarn.gameObject.SetActive(false);
        }


        // Same rule as CheckPlayerLv. For example, PlayerLv 4 against PlayerLvAstrict 5 shows the
        // line with "5" formatted in, while a level of 5 or more hides it.
        if (SaveDataManager.Instance.PlayerLv < _levelContent.PlayerLvAstrict)
        {
            _txtPlayerLv.gameObject.SetActive(true);
            _txtPlayerLv.text = LanguageManager.Instance.GetValueToFormat(1010001,
                    _levelContent.PlayerLvAstrict.ToString());
        }
        else
        {
            _txtPlayerLv.gameObject.SetActive(false);
        }

        _txtDetailed.text = LanguageManager.Instance.GetValue(_levelContent.Detailed);

        _txtDropMoneyTitle.text = LanguageManager.Instance.GetValue(1010003);
        _txtDropMoney.text = _levelContent.DropMoney.ToString();

        _txtExpTitle.text = LanguageManager.Instance.GetValue(1010004);
        _txtExp.text = _levelContent.Exp.ToString();

        _txtBtnPlay.text = LanguageManager.Instance.GetValue(1010005);
        _txtBtnVideo.text = LanguageManager.Instance.GetValue(1010006);
        _txtAwardTitle.text = LanguageManager.Instance.GetValue(1010002);

        _txtCostEnergy.text = LanguageManager.Instance.GetValueToFormat(1010007,
            _levelContent.CostEnery.ToString());

        // The level and gun requirements enable or disable both buttons together. Energy is not
        // part of this test and is checked only on click.
        if (CheckEnterAstrict() == true)
        {
            _btnPlay.interactable = true;
            _btnVideo.interactable = true;
        }
        else
        {
            _btnPlay.interactable = false;
            _btnVideo.interactable = false;
        }

        // Visibility is decided once per ShowInfo call; the click handler checks ad availability
        // again before playing.
        if (YunBuAdManager.Instance.HaveVideo("main"))
        {
            _btnVideo.gameObject.SetActive(true);
        }
        else
        {
            _btnVideo.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// If a play click has too little energy, it opens the not-enough dialog, whose callback enters
    /// the level for free; with enough energy, LevelManager charges for entry. A video click plays
    /// the ad and enters for free from its callback, which does not read the result value.
    /// </summary>
    void OnBtnClick(Button btn)
    {
        if (btn == _btnPlay)
        {
            if (CheckEnergy() == false)
            {
                BaseDialog<NotEnoughTipsDialog>.Instance.ShowEnergyNotEnoughForEnterLevel(() =>
                {
                    FreeEnterLevel(_levelContent);
                });
                return;
            }

            BaseSinglton<LevelManager>.Instance.CostEnterLevel(_levelContent);
        }
        else if (btn == _btnVideo)
        {
            if (YunBuAdManager.Instance.HaveVideo("main"))
            {
                YunBuAdManager.Instance.PlayYunBuVideo(1, "main", (int result) =>
                {
                    FreeEnterLevel(_levelContent);
                });
            }
        }
        else
        {
        }
    }

    enum ImpedeEnterType
    {
        Enery,
        PlayerLv,
        Gun,
    }

    /// <summary>
    /// Returns true when the level has no gun requirement, or as soon as one unlocked gun's type
    /// appears in the level's list. When HaveAstrict is set and the list is empty or has no match,
    /// it returns false.
    /// </summary>
    bool CheckGunAstrict()
    {
        if (_levelContent.GunAstrictConfig.HaveAstrict == true)
        {
            List<GunData> unlockGunList = SaveDataManager.Instance.GetUnlockGunDataList();
            List<GunType> astrictList = _levelContent.GunAstrictConfig.ListGunType;

            for (int i = 0; i < unlockGunList.Count; i++)
            {
                GunContent gun = unlockGunList[i].GetGunContent();
                for (int j = 0; j < astrictList.Count; j++)
                {
                    if (astrictList[j] == gun.GunType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// 检测前往的条件
    /// </summary>
    bool CheckEnterAstrict()
    {
        if (CheckPlayerLv() == false)
        {
            return false;
        }

        if (CheckGunAstrict() == false)
        {
            return false;
        }

        return true;
    }

    bool CheckPlayerLv()
    {
        if (SaveDataManager.Instance.PlayerLv >= _levelContent.PlayerLvAstrict)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Equality passes, so Energy 10 against CostEnery 10 allows paid entry.
    /// </summary>
    bool CheckEnergy()
    {
        if (SaveDataManager.Instance.Energy >= _levelContent.CostEnery)
        {
            return true;
        }

        return false;
    }

    void FreeEnterLevel(LevelContent levelContent)
    {
        BaseSinglton<LevelManager>.Instance.FreeEnterLevel(levelContent);
    }
    #endregion
}
