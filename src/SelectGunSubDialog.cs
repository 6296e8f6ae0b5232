using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level select's gun list: the unlocked guns, which of them the selected level allows, and
/// the one in use. Clicking an allowed gun takes it into the level.
/// </summary>
public class SelectGunSubDialog : BaseSubDialog
{
    private Text _txtTitle;
    private Transform _itemContent;
    private List<GunSelectItem> _listItems = new List<GunSelectItem>();

    protected override void Init()
    {
        base.Init();
        _txtTitle = _root.Find("TxtTitle").GetComponent<Text>();
        _itemContent = _root.Find("GunList");
    }

    public override void Show()
    {
        base.Show();
        _txtTitle.text = LanguageManager.Instance.GetValue(1022006);
    }

    public override void Hide()
    {
        base.Hide();
        RecycleItems();
    }

    /// <summary>
    /// A level without a gun restriction allows every gun.
    /// </summary>
    public void ShowInfoByLevel(LevelContent levelContent)
    {
        RecycleItems();
        GunAstrictConfig astrict = levelContent.GunAstrictConfig;
        List<GunData> unlockGunList = SaveDataManager.Instance.GetUnlockGunDataList();
        for (int i = 0; i < unlockGunList.Count; i++)
        {
            GunType gunType = unlockGunList[i].GetGunContent().GunType;
            GunSelectItem item = new GunSelectItem(UIComType.GunSelectItem, _itemContent);
            item.SetVisible(true);
            item.SetCom(unlockGunList[i].GunId, !astrict.HaveAstrict || astrict.ListGunType.Contains(gunType));
            _listItems.Add(item);
        }
    }

    public void ChooseGun(int gunId)
    {
        SaveDataManager.Instance.SetCurUseGun(gunId);
        for (int i = 0; i < _listItems.Count; i++)
        {
            _listItems[i].RefreshUseState();
        }
    }

    private void RecycleItems()
    {
        for (int i = 0; i < _listItems.Count; i++)
        {
            _listItems[i].Recycle();
        }
        _listItems.Clear();
    }
}
