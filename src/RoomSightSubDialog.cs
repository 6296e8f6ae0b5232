using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sight tab of the weapon room: lists every sight of the content and wires the room's buttons for
/// the sight tried on the previewed gun.
/// </summary>
public class RoomSightSubDialog : BaseSubDialog
{
    private Transform _content;
    private List<SightComponet> _listSightComponets = new List<SightComponet>();
    private int _curPreviewSightId = -1;

    public int CurPreviewSightId
    {
        get { return _curPreviewSightId; }
    }

    protected override void Init()
    {
        base.Init();
        _content = _root.Find("Viewport/Content");
    }

    /// <summary>
    /// Lists the sights, then previews the one the previewed gun has equipped, else the first.
    /// </summary>
    public override void Show()
    {
        base.Show();
        foreach (SightingContent sightingContent in ContentManager.Instance.DicSightingContents.Values)
        {
            SightComponet com = new SightComponet(UIComType.SightComponet, _content);
            com.SetVisible(true);
            com.SetCom(sightingContent.Id);
            _listSightComponets.Add(com);
        }
        GunData gunData = BaseDialog<RoomDialog>.Instance.CurPreviewGunData;
        int sightId = gunData.HaveEuipSight ? gunData.EquipSightId : ContentManager.Instance.DicSightingContents.Keys.First();
        BaseDialog<RoomDialog>.Instance.PreviewSight(sightId);
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < _listSightComponets.Count; i++)
        {
            _listSightComponets[i].Recycle();
        }
        _listSightComponets.Clear();
    }

    public void PreviewSight(int sightId)
    {
        _curPreviewSightId = sightId;
        for (int i = 0; i < _listSightComponets.Count; i++)
        {
            _listSightComponets[i].SetSelect(_listSightComponets[i].SightId == sightId);
        }

        SightData sightData = SaveDataManager.Instance.FindSightData(sightId);
        GunData gunData = BaseDialog<RoomDialog>.Instance.CurPreviewGunData;
        bool equipped = gunData.HaveEuipSight && gunData.EquipSightId == sightId;
        UiRoomInteractiveBtnInfo btnInfo = BaseDialog<RoomDialog>.Instance.InteractiveBtnInfo;
        btnInfo.RemoveAllBtnHandle();
        btnInfo.ResetInfo(sightData.Unlock, RoomSubDialogType.Sight);
        btnInfo.UnlockTips.SetActive(sightData.CanUnlock);
        btnInfo.TxtBtnUnlock.text = LanguageManager.Instance.GetValue(1009001);
        btnInfo.TxtBtnEquip.text = LanguageManager.Instance.GetValue(equipped ? 1021002 : 1021001);
        // A gun that takes no sight, or has this one on, offers no equip.
        btnInfo.BtnEquip.interactable = gunData.CanEquipSight && !equipped;

        btnInfo.BtnUnlock.onClick.AddListener(() =>
        {
            BaseDialog<UnlockItemDialog>.Instance.ShowUnlockSightInfo(sightId, BaseDialog<RoomDialog>.Instance.RefreshPreviewSightInfo);
        });
        btnInfo.BtnEquip.onClick.AddListener(() =>
        {
            SaveDataManager.Instance.EquipSight(gunData.GunId, sightId);
            BaseDialog<RoomDialog>.Instance.RefreshPreviewSightInfo();
        });
    }

    /// <summary>
    /// Redraws every item's locked and equipped state.
    /// </summary>
    public void RefreshSightInfo()
    {
        for (int i = 0; i < _listSightComponets.Count; i++)
        {
            _listSightComponets[i].RefreshState();
        }
    }
}
