/*
 * Wraps the room screen's equip, unlock, upgrade and store buttons with their labels and tip
 * markers. The constructor finds each child by path and wires only the store button, whose handler
 * is here. The other three buttons are exposed through properties so the owner can attach
 * handlers, and RemoveAllBtnHandle clears just those three, leaving the store listener in place.
 * ResetInfo and SwitchState decide which buttons are visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiRoomInteractiveBtnInfo
{
    Transform _root;
    MultiImageButton _btnUnlock;
    Text _txtBtnUnlock;
    GameObject _unlockTips;

    MultiImageButton _btnUpgrade;
    Text _txtBtnUpgrade;
    GameObject _upgradeTips;

    MultiImageButton _btnStore;
    Text _txtBtnStore;

    MultiImageButton _btnEquip;
    Text _txtBtnEquip;

    public UiRoomInteractiveBtnInfo(Transform root)
    {
        _root = root;
        Init();
    }

    public Text TxtBtnUnlock { get { return _txtBtnUnlock; } }
    public GameObject UnlockTips { get { return _unlockTips; } }
    public Text TxtBtnUpgrade { get { return _txtBtnUpgrade; } }
    public GameObject UpgradeTips { get { return _upgradeTips; } }
    public Text TxtBtnEquip { get { return _txtBtnEquip; } }
    public MultiImageButton BtnUnlock { get { return _btnUnlock; } }
    public MultiImageButton BtnUpgrade { get { return _btnUpgrade; } }
    public MultiImageButton BtnStore { get { return _btnStore; } }
    public MultiImageButton BtnEquip { get { return _btnEquip; } }
    public Text TxtBtnStore { get { return _txtBtnStore; } }

    void Init()
    {
        _btnEquip = _root.Find("BtnUse").GetComponent<MultiImageButton>();
        _txtBtnEquip = _root.Find("BtnUse/TxtBth").GetComponent<Text>();
        _btnUnlock = _root.Find("BtnBuy").GetComponent<MultiImageButton>();
        _txtBtnUnlock = _root.Find("BtnBuy/TxtBth").GetComponent<Text>();
        _btnStore = _root.Find("BtnStore").GetComponent<MultiImageButton>();
        _txtBtnStore = _root.Find("BtnStore/TxtBth").GetComponent<Text>();
        _btnUpgrade = _root.Find("BtnUpgrade").GetComponent<MultiImageButton>();
        _txtBtnUpgrade = _root.Find("BtnUpgrade/TxtBth").GetComponent<Text>();
        _unlockTips = _root.Find("BtnBuy/LightTips").gameObject;
        _upgradeTips = _root.Find("BtnUpgrade/LightTips").gameObject;

        _btnStore.onClick.AddListener(() => { OnBtnClick(_btnStore); });
    }

    public void RemoveAllBtnHandle()
    {
        _btnEquip.onClick.RemoveAllListeners();
        _btnUnlock.onClick.RemoveAllListeners();
        _btnUpgrade.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// The store button is always shown and both tip markers are hidden. An unlocked item shows
    /// equip, and upgrade only for Gun; a locked item shows only unlock beside store. For example,
    /// a locked sight leaves store and unlock visible and hides equip and upgrade.
    /// </summary>
    public void ResetInfo(bool stateUnlock, RoomSubDialogType subDialogType)
    {
        _txtBtnStore.text = LanguageManager.Instance.GetValue(1007036);
        _unlockTips.gameObject.SetActive(false);
        _upgradeTips.gameObject.SetActive(false);

        BtnStore.gameObject.SetActive(true);
        if (stateUnlock == true)
        {
            BtnUnlock.gameObject.SetActive(false);
            BtnEquip.gameObject.SetActive(true);

            if (subDialogType == RoomSubDialogType.Gun)
            {
                BtnUpgrade.gameObject.SetActive(true);
            }
            else
            {
                BtnUpgrade.gameObject.SetActive(false);
            }
        }
        else
        {
            BtnEquip.gameObject.SetActive(false);
            BtnUpgrade.gameObject.SetActive(false);
            BtnUnlock.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// If the player holds any of item 3001001 or 3001002, the loot box dialog opens; otherwise the
    /// recharge dialog opens. The room dialog is hidden on both paths.
    /// </summary>
    void OnBtnClick(Button btn)
    {
        if (btn == _btnStore)
        {
            if (SaveDataManager.Instance.FindItemData(3001001).Count > 0
                || SaveDataManager.Instance.FindItemData(3001002).Count > 0)
            {
                BaseDialog<RoomDialog>.Instance.Hide();
                BaseDialog<LootBoxDialog>.Instance.Show(true, 0);
                return;
            }

            BaseDialog<RoomDialog>.Instance.Hide();
            BaseDialog<RechargeDialog>.Instance.Show(true, 0);
            //打开商店
            Debug.Log("打开商店");
        }
    }

    /// <summary>
    /// Gun shows all four buttons, and MuzzleParts and Sight show all but upgrade. Unlike
    /// ResetInfo, this ignores lock state, and any other category value leaves visibility
    /// unchanged.
    /// </summary>
    public void SwitchState(RoomSubDialogType subDialogType)
    {
        switch (subDialogType)
        {
            case RoomSubDialogType.Gun:
                _btnEquip.gameObject.SetActive(true);
                _btnStore.gameObject.SetActive(true);
                _btnUpgrade.gameObject.SetActive(true);
                _btnUnlock.gameObject.SetActive(true);
                break;
            case RoomSubDialogType.MuzzleParts:
            case RoomSubDialogType.Sight:
                _btnEquip.gameObject.SetActive(true);
                _btnStore.gameObject.SetActive(true);
                _btnUpgrade.gameObject.SetActive(false);
                _btnUnlock.gameObject.SetActive(true);
                break;
        }
    }
}
