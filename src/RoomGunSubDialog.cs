/*
 * Drives the gun tab of the weapon room. Show builds one GunComponet for each gun content row, and
 * Hide recycles all of them. PreviewGun marks the chosen item, then rebinds RoomDialog's shared
 * action buttons to that gun. _curPreviewGunId survives Hide, so reopening the tab keeps the last
 * preview until ResetPreviewId sets it back to -1.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gun tab of the weapon room: lists every gun of the content and wires the room's buttons for the
/// previewed one.
/// </summary>
public class RoomGunSubDialog : BaseSubDialog
{
    private Transform _content;
    private List<GunComponet> _listGunComponets = new List<GunComponet>();
    private int _curPreviewGunId = -1;

    public int CurPreviewGunId
    {
        get { return _curPreviewGunId; }
    }

    public GunData CurPreviewGunData
    {
        get { return SaveDataManager.Instance.FindGunData(_curPreviewGunId); }
    }

    protected override void Init()
    {
        base.Init();
        _content = _root.Find("Viewport/Content");
    }

    /// <summary>
    /// Lists the guns, then previews the last previewed gun, or the gun in use after ResetPreviewId.
    /// </summary>
    public override void Show()
    {
        base.Show();
        foreach (GunContent gunContent in ContentManager.Instance.DicGunContents.Values)
        {
            GunComponet com = new GunComponet(UIComType.GunComponet, _content);
            com.SetVisible(true);
            com.SetCom(gunContent.Id);
            // Show and Hide must alternate: the list is emptied only in Hide, so each Show adds a
            // full new set of items.
            _listGunComponets.Add(com);
        }
        if (_curPreviewGunId == -1)
        {
            _curPreviewGunId = SaveDataManager.Instance.CurUseGunId;
        }
        BaseDialog<RoomDialog>.Instance.PreviewGun(_curPreviewGunId);
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < _listGunComponets.Count; i++)
        {
            _listGunComponets[i].Recycle();
        }
        _listGunComponets.Clear();
    }

    public void ResetPreviewId()
    {
        _curPreviewGunId = -1;
    }

    public void PreviewGun(int gunId)
    {
        _curPreviewGunId = gunId;
        for (int i = 0; i < _listGunComponets.Count; i++)
        {
            // Only the item whose id matches is marked; if none matches, no item is marked.
            _listGunComponets[i].SetSelect(_listGunComponets[i].GunId == gunId);
        }

        GunData gunData = CurPreviewGunData;
        bool equipped = gunId == SaveDataManager.Instance.CurUseGunId;
        UiRoomInteractiveBtnInfo btnInfo = BaseDialog<RoomDialog>.Instance.InteractiveBtnInfo;
        // These buttons are shared by all the room's tabs. Old listeners are removed before new
        // ones are added; otherwise one click would run the handlers of every earlier preview.
        btnInfo.RemoveAllBtnHandle();
        btnInfo.ResetInfo(gunData.Unlock, RoomSubDialogType.Gun);
        btnInfo.UnlockTips.SetActive(gunData.CanUnlock);
        btnInfo.TxtBtnUnlock.text = LanguageManager.Instance.GetValue(1009001);
        btnInfo.TxtBtnUpgrade.text = LanguageManager.Instance.GetValue(1021003);
        btnInfo.TxtBtnEquip.text = LanguageManager.Instance.GetValue(equipped ? 1021002 : 1021001);
        // The gun in use shows the equipped label, and its equip button is disabled.
        btnInfo.BtnEquip.interactable = !equipped;

        btnInfo.BtnUnlock.onClick.AddListener(() =>
        {
            // The closure captures gunId, so a click acts on the gun previewed when the listener
            // was added. After an unlock, the room redraws through RefreshPreviewGunInfo.
            BaseDialog<UnlockItemDialog>.Instance.ShowUnlockGunInfo(gunId, BaseDialog<RoomDialog>.Instance.RefreshPreviewGunInfo);
        });
        btnInfo.BtnEquip.onClick.AddListener(() =>
        {
            SaveDataManager.Instance.SetCurUseGun(gunId);
            BaseDialog<RoomDialog>.Instance.RefreshPreviewGunInfo();
        });
        btnInfo.BtnUpgrade.onClick.AddListener(() =>
        {
            BaseDialog<UpgradeDialog>.Instance.Show(true, 0);
        });
    }

    /// <summary>
    /// Redraws every item's locked and in-use state.
    /// </summary>
    public void RefreshGunsInfo()
    {
        for (int i = 0; i < _listGunComponets.Count; i++)
        {
            _listGunComponets[i].RefreshState();
        }
    }
}
