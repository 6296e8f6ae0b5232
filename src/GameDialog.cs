/*
 * Builds the in-level HUD once in Init from fixed child paths. On each show it reads the current
 * level's title and the player's view type, and it passes true to one of the front sight and the
 * scope and false to the other. The shoot-target part is told of every show and hide, and the
 * pause button opens the pause dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡内的界面：准星或瞄准镜、目标提示和暂停按钮。
/// </summary>
public class GameDialog : BaseDialog<GameDialog>
{
    private UiGunSight _frontSight;
    private UiGunSight _sighting;
    private UiShootTarget _uiShootTarget;
    private Text _txtTitle;
    private MultiImageButton _btnPause;
    private Text _txtBtnPause;

    public UiGunSight FrontSight
    {
        get { return _frontSight; }
    }

    public UiGunSight Sighting
    {
        get { return _sighting; }
    }

    public override void Init()
    {
        base.Init();
        _frontSight = new UiGunSight(PanelTran.Find("FrontSight"));
        _sighting = new UiGunSight(PanelTran.Find("Sighting"));
        _uiShootTarget = UiShootTarget.BuildBind(PanelTran.Find("ShootTarget").gameObject);
        _txtTitle = PanelTran.Find("TxtTitle").GetComponent<Text>();
        _btnPause = PanelTran.Find("BtnPause").GetComponent<MultiImageButton>();
        _txtBtnPause = PanelTran.Find("BtnPause/TxtBth").GetComponent<Text>();
        _btnPause.onClick.AddListener(() => { OnBtnClick(_btnPause); });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // The title comes from the current level's content row, so LevelManager needs a current
        // level before this dialog is shown.
        _txtTitle.text = LanguageManager.Instance.GetValue(BaseSinglton<LevelManager>.Instance.CurLevelContent.TitleId);
        _txtBtnPause.text = LanguageManager.Instance.GetValue(1022001);
        // Any view type other than Sighting counts as the front sight.
        bool isSighting = BaseSinglton<PlayerData>.Instance.CurGunViewType == GunViewType.Sighting;
        _frontSight.SetVisible(!isSighting);
        _sighting.SetVisible(isSighting);
        _uiShootTarget.AfterShow();
    }

    public override void AfterHide()
    {
        base.AfterHide();
        _uiShootTarget.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnPause)
        {
            // Show with no arguments puts the pause dialog in front of this one.
            BaseDialog<PauseDialog>.Instance.Show();
        }
    }
}
