/*
 * Presents the equipment room: three item lists (guns, sights, muzzle parts) chosen by tab
 * buttons, plus a lock bar, an info panel and a model viewer. The viewer renders into a
 * RenderTexture shown by a RawImage. The model viewer prefab is loaded once in Init. The render
 * texture is taken in AfterShow and released in AfterHide. SwitchRoomSubDialog keeps one list
 * visible at a time. Sight and muzzle previews depend on the gun currently previewed by the gun
 * list, so PreviewGun must have set that gun first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RoomDialog : BaseDialog<RoomDialog>
{
    private const string MODEL_SHOW_PREFAB_PATH = "UIPrefab/UIRoomModelShow";

    private const string ANIM_NAME_IN = "UI_Room_In";

    private Text _txtTitle;
    private UiLockInfoBar _lockInfoBar;
    private UiTopMenu _uiTopMenu;
    private UiGunInfo _uiGunInfo;
    private Animation _anim;
    private UiRoomModelShow _uiRoomModelShow;
    private RawImage _rawImgModel;
    /// <summary>
    /// A fresh temporary texture is taken on each show and returned on each hide.
    /// </summary>
    private RenderTexture _modelRenderTex;
    private GameObject _stateLoadingModel;

    private UiRoomInteractiveBtnInfo _interactiveBtnInfo;

    /// <summary>
    /// The tab currently open. SwitchRoomSubDialog returns early when asked for this same value.
    /// </summary>
    private RoomSubDialogType _roomSubDialogType;
    private UiRoomSubDialogButton _btnGunDialog;
    private UiRoomSubDialogButton _btnSightDialog;
    private UiRoomSubDialogButton _btnMuzzlePartsDialog;

    private RoomGunSubDialog _gunSubDialog;
    private RoomSightSubDialog _sightSubDialog;
    private RoomMuzzlePartsDialog _muzzlePartsSubDialog;

    #region Property

    public RoomGunSubDialog GunSubDialog
    {
        get { return _gunSubDialog; }
    }

    public RoomSightSubDialog SightSubDialog
    {
        get { return _sightSubDialog; }
    }

    public RoomMuzzlePartsDialog MuzzlePartsSubDialog
    {
        get { return _muzzlePartsSubDialog; }
    }

    /// <summary>
    /// These properties only forward ids and data owned by the sub-dialogs. PreviewSight and
    /// PreviewMuzzleParts use CurPreviewGunData as the gun the part is shown on.
    /// </summary>
    public int CurPreviewGunId
    {
        get {
            return _gunSubDialog.CurPreviewGunId;
		}
    }

    public GunData CurPreviewGunData
    {
        get
        {
            return _gunSubDialog.CurPreviewGunData;
        }
    }

    public int CurPreviewSight
    {
        get {
            return _sightSubDialog.CurPreviewSightId;
		}
    }

    public int CurPreviewMuzzleParts
    {
        get {
            return _muzzlePartsSubDialog.CurPreviewMuzzlePartsId;
		}
    }

    public UiRoomInteractiveBtnInfo InteractiveBtnInfo
    {
        get { return _interactiveBtnInfo; }
    }
    #endregion

    #region InitAndLogic
    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _rawImgModel = PanelTran.Find("Window/RawImgModel").GetComponent<RawImage>();
        _anim = PanelTran.GetComponent<Animation>();

        _lockInfoBar = new UiLockInfoBar(PanelTran.Find("Window/StateUnlocked"));
        _uiTopMenu = new UiTopMenu(PanelTran.Find("TopMenu"), OnBtnBackClickHandle);
        _uiGunInfo = new UiGunInfo(PanelTran.Find("Window/ItemInfo"));
        _interactiveBtnInfo = new UiRoomInteractiveBtnInfo(PanelTran.Find("Window/InteractiveInfo"));

        _btnGunDialog = new UiRoomSubDialogButton(PanelTran.Find("Window/ItemType/Firearms"), RoomSubDialogType.Gun);
        _btnSightDialog = new UiRoomSubDialogButton(PanelTran.Find("Window/ItemType/Sight"), RoomSubDialogType.Sight);
        _btnMuzzlePartsDialog = new UiRoomSubDialogButton(PanelTran.Find("Window/ItemType/Silencer"), RoomSubDialogType.MuzzleParts);

        _gunSubDialog = new RoomGunSubDialog();
        _gunSubDialog.BindSubDialog(PanelTran.Find("Window/ItemList/GunSubDialog").gameObject);
        _sightSubDialog = new RoomSightSubDialog();
        _sightSubDialog.BindSubDialog(PanelTran.Find("Window/ItemList/SightSubDialog").gameObject);
        _muzzlePartsSubDialog = new RoomMuzzlePartsDialog();
        _muzzlePartsSubDialog.BindSubDialog(PanelTran.Find("Window/ItemList/MuzzlePartsSubDialog").gameObject);

        _stateLoadingModel = PanelTran.Find("Window/RawImgModel/StateLoading").gameObject;

        // Called after _stateLoadingModel is found, because BuildModelShow hands that object to
        // the model viewer as its loading indicator.
        BuildModelShow();
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();

        _uiTopMenu.AfterShow();
        _btnMuzzlePartsDialog.AfterShow();
        _btnGunDialog.AfterShow();
        _btnSightDialog.AfterShow();

        // Reset to None so the following switch to Gun is never skipped by SwitchRoomSubDialog's
        // same-tab check.
        _roomSubDialogType = RoomSubDialogType.None;
        _gunSubDialog.ResetPreviewId();

        // The texture must exist before it is assigned to the raw image and passed to the model
        // viewer.
        GetRenderTex();
        _rawImgModel.texture = _modelRenderTex;
        _uiRoomModelShow.AfterShow(_modelRenderTex);

        _txtTitle.text = LanguageManager.Instance.GetValue(1007018);

        SwitchRoomSubDialog(RoomSubDialogType.Gun);
    }

    public override void AfterHide()
    {
        base.AfterHide();

        _uiTopMenu.AfterHide();
        // Switching to None hides all three lists and updates the tab buttons. The texture is
        // released last, after the model viewer has been hidden.
        SwitchRoomSubDialog(RoomSubDialogType.None);
        _uiRoomModelShow.AfterHide();
        ReleaseRenderTex();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
    }
    #endregion

    #region Logic
    private void OnBtnBackClickHandle()
    {
        Hide();
    }
    #endregion

    #region OtherHandle
    public void PreviewGun(int gunId)
    {
        GunData gunData = SaveDataManager.Instance.FindGunData(gunId);
        _lockInfoBar.ShowLockInfo(gunData);
        _uiGunInfo.PreviewGun(gunData);
        _gunSubDialog.PreviewGun(gunId);

        // The model shows the gun with its currently equipped sight and muzzle part.
        _uiRoomModelShow.ShowModel(gunData.GunId, gunData.HaveEuipSight, gunData.HaveEquipMuzzleParts, gunData.EquipSightId, gunData.EquipMuzzlePartsId);
        _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.Gun);
    }

    public void PreviewSight(int sightId)
    {
        SightData sightData = SaveDataManager.Instance.FindSightData(sightId);

        // If the gun accepts a sight, the model shows the previewed sight forced on and keeps the
        // current muzzle part. Otherwise a message appears, lock info is hidden and the gun is
        // drawn as equipped. In both cases the exhibit type is Sight and the list marks the id.
        if (CurPreviewGunData.CanEquipSight)
        {
            _lockInfoBar.ShowLockInfo(sightData);
            _uiGunInfo.PreviewSight(CurPreviewGunData, sightId);

            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, true, CurPreviewGunData.HaveEquipMuzzleParts, sightId, CurPreviewGunData.EquipMuzzlePartsId);
            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.Sight);
        }
        else
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007049));

            _lockInfoBar.HideLockInfo();
            _uiGunInfo.PreviewGun(CurPreviewGunData);

            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, CurPreviewGunData.HaveEuipSight, CurPreviewGunData.HaveEquipMuzzleParts, CurPreviewGunData.EquipSightId, CurPreviewGunData.EquipMuzzlePartsId);
            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.Sight);
        }
        _sightSubDialog.PreviewSight(sightId);
    }

    public void PreviewMuzzleParts(int muzzlePartsId)
    {
        MuzzlePartsData muzzlePartsData = SaveDataManager.Instance.FindMuzzlePartsData(muzzlePartsId);

        // Mirrors PreviewSight: the previewed part replaces the equipped one only when the gun
        // accepts muzzle parts, and the sight state is kept as equipped.
        if (CurPreviewGunData.CanEquipMuzzleParts)
        {
            _lockInfoBar.ShowLockInfo(muzzlePartsData);
            _uiGunInfo.PreviewMuzzleParts(CurPreviewGunData, muzzlePartsId);

            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, CurPreviewGunData.HaveEuipSight, true, CurPreviewGunData.EquipSightId, muzzlePartsId);
            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.MuzzleParts);
        }
        else
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1007049));

            _lockInfoBar.HideLockInfo();
            _uiGunInfo.PreviewGun(CurPreviewGunData);

            _uiRoomModelShow.ShowModel(CurPreviewGunData.GunId, CurPreviewGunData.HaveEuipSight, CurPreviewGunData.HaveEquipMuzzleParts, CurPreviewGunData.EquipSightId, CurPreviewGunData.EquipMuzzlePartsId);
            _uiRoomModelShow.SetExhibitType(UiRoomModelShow.ExhibitionType.MuzzleParts);
        }

        _muzzlePartsSubDialog.PreviewMuzzleParts(muzzlePartsId);
    }

    public void RefreshPreviewGunInfo()
    {
        // Re-runs the preview with the current id so the panels and model pick up changed save
        // data, then refreshes the list entries.
        PreviewGun(CurPreviewGunId);
        _gunSubDialog.RefreshGunsInfo();
    }

    public void RefreshPreviewSightInfo()
    {
        PreviewSight(CurPreviewSight);
        _sightSubDialog.RefreshSightInfo();
    }

    public void RefreshPreviewMuzzleParts()
    {
        PreviewMuzzleParts(CurPreviewMuzzleParts);
        _muzzlePartsSubDialog.RefreshMuzzlePartsInfo();
    }

    public void SwitchRoomSubDialog(RoomSubDialogType roomSubdialogType)
    {
        // Asking for the open tab does nothing, not even a button update.
        if (roomSubdialogType == _roomSubDialogType)
        {
            return;
        }

        _roomSubDialogType = roomSubdialogType;

        // Each case hides the other lists before showing the chosen one, and None hides all three.
        // The tab buttons are updated afterwards for every change.
        switch (_roomSubDialogType)
        {
            case RoomSubDialogType.Gun:
                _sightSubDialog.Hide();
                _muzzlePartsSubDialog.Hide();
                _gunSubDialog.Show();
                break;
            case RoomSubDialogType.MuzzleParts:
                _sightSubDialog.Hide();
                _gunSubDialog.Hide();
                _muzzlePartsSubDialog.Show();
                break;
            case RoomSubDialogType.Sight:
                _gunSubDialog.Hide();
                MuzzlePartsSubDialog.Hide();
                _sightSubDialog.Show();
                break;
            case RoomSubDialogType.None:
                _gunSubDialog.Hide();
                MuzzlePartsSubDialog.Hide();
                _sightSubDialog.Hide();
                break;
        }

        _btnGunDialog.OnSubDialogChange(_roomSubDialogType);
        _btnSightDialog.OnSubDialogChange(_roomSubDialogType);
        _btnMuzzlePartsDialog.OnSubDialogChange(_roomSubDialogType);
    }
    #endregion

    #region ModelUtils
    private void BuildModelShow()
    {
        GameObject UiRoomModelShowPanel = UtilsTools.LoadGameObject(MODEL_SHOW_PREFAB_PATH);
        UiRoomModelShowPanel.SetActive(true);
        _uiRoomModelShow = UiRoomModelShow.BuildBind(UiRoomModelShowPanel);
        _uiRoomModelShow.SetLoadingTips(_stateLoadingModel);
    }

    private void GetRenderTex()
    {
        // Sizes are truncated to whole pixels: a 512.7 by 400 rect gives a 512 by 400 texture with
        // a 16-bit depth buffer. sizeDelta equals the shown size only when the rect's anchors are
        // not stretched.
        int width = (int)_rawImgModel.rectTransform.sizeDelta.x;
        int height = (int)_rawImgModel.rectTransform.sizeDelta.y;
        _modelRenderTex = RenderTexture.GetTemporary(width, height, 16);
    }

    private void ReleaseRenderTex()
    {
        // Pairs with GetRenderTex: each AfterShow takes one texture and each AfterHide gives it
        // back.
        RenderTexture.ReleaseTemporary(_modelRenderTex);
    }

    #endregion

    public override void PreLoad()
    {
        base.PreLoad();

        // One component of each kind is preloaded per content entry. For example, 12 gun entries
        // preload 12 GunComponet.
        int sightingCount = ContentManager.Instance.DicSightingContents.Count;
        int muzzlePartsCount = ContentManager.Instance.DicMuzzlePartsContents.Count;
        int gunCount = ContentManager.Instance.DicGunContents.Count;

        UIManager.Instance.PreloadComponet(UIComType.GunComponet, gunCount);
        UIManager.Instance.PreloadComponet(UIComType.SightComponet, sightingCount);
        UIManager.Instance.PreloadComponet(UIComType.MuzzlePartsComponet, muzzlePartsCount);
        
    }
}
