/*
 * Wraps one pooled list item of the weapon room. Init binds the child nodes and a click that
 * previews the stored gun id. SetCom fills the item for one gun and clears its selection, and
 * RefreshState can be called again later to redraw the locked and in-use labels from the save
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One gun in the weapon room's list: icon, name, locked, in-use and selected state; a click
/// previews the gun.
/// </summary>
public class GunComponet : BaseComponet
{
    private MultiImageButton _btn;
    private Image _imgIcon;
    private Text _txtName;
    private Text _txtStateLocked;
    private Text _txtStateEquiped;
    private GameObject _stateSelect;
    private int _gunId;

    public GunComponet(UIComType comType, Transform parent) : base(comType, parent)
    {
    }

    public int GunId
    {
        get { return _gunId; }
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
        // The listener reads _gunId when clicked, not when added, so it follows whichever gun
        // SetCom last set.
        _btn.onClick.AddListener(() => { BaseDialog<RoomDialog>.Instance.PreviewGun(_gunId); });
    }

    /// <summary>
    /// The item is named after the gun id so each item has its own path.
    /// </summary>
    public void SetCom(int gunId)
    {
        _gunId = gunId;
        _comTran.name = gunId.ToString();
        GunContent gunContent = UtilsTools.FindGunContent(gunId);
        _imgIcon.sprite = UtilsTools.LoadSprite(gunContent.ExhibitionIcon);
        _txtName.text = LanguageManager.Instance.GetValue(gunContent.NameId);
        _txtStateLocked.text = LanguageManager.Instance.GetValue(1021004);
        _txtStateEquiped.text = LanguageManager.Instance.GetValue(1021002);
        // A freshly filled item starts unselected, even if the pooled object was selected before.
        SetSelect(false);
        RefreshState();
    }

    public void RefreshState()
    {
        // The locked label shows while the saved gun is not unlocked; the in-use label shows only
        // when this gun id equals the save's current gun id.
        _txtStateLocked.gameObject.SetActive(!SaveDataManager.Instance.FindGunData(_gunId).Unlock);
        _txtStateEquiped.gameObject.SetActive(_gunId == SaveDataManager.Instance.CurUseGunId);
    }

    public void SetSelect(bool isSelect)
    {
        _stateSelect.SetActive(isSelect);
    }
}
