using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Muzzle part tab of the weapon room: lists every muzzle part of the content and wires the room's
/// buttons for the part tried on the previewed gun.
/// </summary>
public class RoomMuzzlePartsDialog : BaseSubDialog
{
    private Transform _content;
    private List<MuzzlePartsComponet> _listMuzzlePartsComponets = new List<MuzzlePartsComponet>();
    private int _curPreviewMuzzlePartsId = -1;

    public int CurPreviewMuzzlePartsId
    {
        get { return _curPreviewMuzzlePartsId; }
    }

    protected override void Init()
    {
        base.Init();
        _content = _root.Find("Viewport/Content");
    }

    /// <summary>
    /// Lists the muzzle parts, then previews the one the previewed gun has equipped, else the first.
    /// </summary>
    public override void Show()
    {
        base.Show();
        foreach (MuzzlePartsContent muzzlePartsContent in ContentManager.Instance.DicMuzzlePartsContents.Values)
        {
            MuzzlePartsComponet com = new MuzzlePartsComponet(UIComType.MuzzlePartsComponet, _content);
            com.SetVisible(true);
            com.SetCom(muzzlePartsContent.Id);
            _listMuzzlePartsComponets.Add(com);
        }
        GunData gunData = BaseDialog<RoomDialog>.Instance.CurPreviewGunData;
        int muzzlePartsId = gunData.HaveEquipMuzzleParts ? gunData.EquipMuzzlePartsId : ContentManager.Instance.DicMuzzlePartsContents.Keys.First();
        BaseDialog<RoomDialog>.Instance.PreviewMuzzleParts(muzzlePartsId);
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < _listMuzzlePartsComponets.Count; i++)
        {
            _listMuzzlePartsComponets[i].Recycle();
        }
        _listMuzzlePartsComponets.Clear();
    }

    public void PreviewMuzzleParts(int muzzlePartsId)
    {
        _curPreviewMuzzlePartsId = muzzlePartsId;
        for (int i = 0; i < _listMuzzlePartsComponets.Count; i++)
        {
            _listMuzzlePartsComponets[i].SetSelect(_listMuzzlePartsComponets[i].MuzzlePartsId == muzzlePartsId);
        }

        MuzzlePartsData muzzlePartsData = SaveDataManager.Instance.FindMuzzlePartsData(muzzlePartsId);
        GunData gunData = BaseDialog<RoomDialog>.Instance.CurPreviewGunData;
        bool equipped = gunData.HaveEquipMuzzleParts && gunData.EquipMuzzlePartsId == muzzlePartsId;
        UiRoomInteractiveBtnInfo btnInfo = BaseDialog<RoomDialog>.Instance.InteractiveBtnInfo;
        btnInfo.RemoveAllBtnHandle();
        btnInfo.ResetInfo(muzzlePartsData.Unlock, RoomSubDialogType.MuzzleParts);
        btnInfo.UnlockTips.SetActive(muzzlePartsData.CanUnlock);
        btnInfo.TxtBtnUnlock.text = LanguageManager.Instance.GetValue(1009001);
        btnInfo.TxtBtnEquip.text = LanguageManager.Instance.GetValue(equipped ? 1021002 : 1021001);
        // A gun that takes no muzzle part, or has this one on, offers no equip.
        btnInfo.BtnEquip.interactable = gunData.CanEquipMuzzleParts && !equipped;

        btnInfo.BtnUnlock.onClick.AddListener(() =>
        {
            BaseDialog<UnlockItemDialog>.Instance.ShowUnlockMuzzlePartsInfo(muzzlePartsId, BaseDialog<RoomDialog>.Instance.RefreshPreviewMuzzleParts);
        });
        btnInfo.BtnEquip.onClick.AddListener(() =>
        {
            SaveDataManager.Instance.EquipMuzzleParts(gunData.GunId, muzzlePartsId);
            BaseDialog<RoomDialog>.Instance.RefreshPreviewMuzzleParts();
        });
    }

    /// <summary>
    /// Redraws every item's locked and equipped state.
    /// </summary>
    public void RefreshMuzzlePartsInfo()
    {
        for (int i = 0; i < _listMuzzlePartsComponets.Count; i++)
        {
            _listMuzzlePartsComponets[i].RefreshState();
        }
    }
}
