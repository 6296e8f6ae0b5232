using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One muzzle part in the weapon room's list: icon, name, locked, equipped (on the previewed gun)
/// and selected state; a click tries the part on the previewed gun.
/// </summary>
public class MuzzlePartsComponet : BaseComponet
{
    private MultiImageButton _btn;
    private Image _imgIcon;
    private Text _txtName;
    private Text _txtStateLocked;
    private Text _txtStateEquiped;
    private GameObject _stateSelect;
    private int _muzzlePartsId;

    public MuzzlePartsComponet(UIComType comType, Transform parent) : base(comType, parent)
    {
    }

    public int MuzzlePartsId
    {
        get { return _muzzlePartsId; }
    }

    protected override void Init()
    {
        base.Init();
        _btn = _comTran.GetComponent<MultiImageButton>();
        _imgIcon = _comTran.Find("ImgIcon").GetComponent<Image>();
        _txtName = _comTran.Find("TxtName").GetComponent<Text>();
        _txtStateLocked = _comTran.Find("StateLocked").GetComponent<Text>();
        _txtStateEquiped = _comTran.Find("StateEquiped").GetComponent<Text>();
        _stateSelect = _comTran.Find("StateSelect").gameObject;
        _btn.onClick.AddListener(() => { BaseDialog<RoomDialog>.Instance.PreviewMuzzleParts(_muzzlePartsId); });
    }

    /// <summary>
    /// The icon is the part's fragment item icon, as in the unlock dialog; the item is named after
    /// the part id so each item has its own path.
    /// </summary>
    public void SetCom(int muzzlePartsId)
    {
        _muzzlePartsId = muzzlePartsId;
        _comTran.name = muzzlePartsId.ToString();
        MuzzlePartsContent content = UtilsTools.FindMuzzlePartsContent(muzzlePartsId);
        _imgIcon.sprite = UtilsTools.LoadSprite(UtilsTools.FindItemContent(content.FragmentItemId).IconPath);
        _txtName.text = LanguageManager.Instance.GetValue(content.NameId);
        _txtStateLocked.text = LanguageManager.Instance.GetValue(1021004);
        _txtStateEquiped.text = LanguageManager.Instance.GetValue(1021002);
        SetSelect(false);
        RefreshState();
    }

    public void RefreshState()
    {
        GunData gunData = BaseDialog<RoomDialog>.Instance.CurPreviewGunData;
        _txtStateLocked.gameObject.SetActive(!SaveDataManager.Instance.FindMuzzlePartsData(_muzzlePartsId).Unlock);
        _txtStateEquiped.gameObject.SetActive(gunData.HaveEquipMuzzleParts && gunData.EquipMuzzlePartsId == _muzzlePartsId);
    }

    public void SetSelect(bool isSelect)
    {
        _stateSelect.SetActive(isSelect);
    }
}
