using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One unlocked gun in the level select's gun list: icon, name and whether it is in use; a gun
/// the level does not allow cannot be clicked.
/// </summary>
public class GunSelectItem : BaseComponet
{
    private MultiImageButton _btn;
    private Image _imgIcon;
    private Text _txtName;
    private Text _txtUse;
    private int _gunId;

    public GunSelectItem(UIComType comType, Transform parent) : base(comType, parent)
    {
    }

    protected override void Init()
    {
        base.Init();
        _btn = _comTran.GetComponent<MultiImageButton>();
        _imgIcon = _comTran.Find("ImgIcon").GetComponent<Image>();
        _txtName = _comTran.Find("TxtName").GetComponent<Text>();
        _txtUse = _comTran.Find("StateUse").GetComponent<Text>();
        _btn.onClick.AddListener(() =>
        {
            BaseDialog<SelectLevelDialog>.Instance.SelectGunSubDialog.ChooseGun(_gunId);
        });
    }

    /// <summary>
    /// The item is named after the gun id so each item has its own path.
    /// </summary>
    public void SetCom(int gunId, bool isAllowed)
    {
        _gunId = gunId;
        _comTran.name = gunId.ToString();
        GunContent gunContent = UtilsTools.FindGunContent(gunId);
        _imgIcon.sprite = UtilsTools.LoadSprite(gunContent.ExhibitionIcon);
        _txtName.text = LanguageManager.Instance.GetValue(gunContent.NameId);
        _txtUse.text = LanguageManager.Instance.GetValue(1022005);
        _btn.interactable = isAllowed;
        RefreshUseState();
    }

    public void RefreshUseState()
    {
        _txtUse.gameObject.SetActive(_gunId == SaveDataManager.Instance.CurUseGunId);
    }
}
