/*
 * Drives the level-select screen: on show it loads every level's save data, maps each level to a
 * map point, picks a default level and builds list items only for the points the select-level
 * camera can see. As the camera moves, OnCameraMove creates or reuses items for points entering
 * view, parks those leaving it in a stack pool, and reorders the visible ones. Selecting a level
 * updates the level info panel, the gun sub-dialog and each visible item. Money, energy and the
 * recovery countdown stay live through save-data events and a per-tick Update, and AfterHide
 * removes each subscription AfterShow adds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class SelectLevelDialog : BaseDialog<SelectLevelDialog>
{
    /// <summary>
    /// Parent transform under which every level item is created, whether it is new or later reused
    /// from the pool.
    /// </summary>
    private Transform _levelItemContent;
    private MultiImageButton _btnClose;
    private MultiImageButton _btnMoney;
    private Text _txtBtnMoney;
    private MultiImageButton _btnEnergy;
    private Text _txtBtnEnergy;
    private Text _txtRecoveryTime;
    private MultiImageButton _btnVideo;
    private UiBtnDragSelectLevel _uiBtnDragSelectLevel;
    /// <summary>
    /// Set by SetDefaultSelectLevel on each show and by SelectLevel. It is never cleared on hide,
    /// so a show with no levels keeps the previous value.
    /// </summary>
    private LevelData _curSelectLevelData;
    /// <summary>
    /// Keyed by map point id; holds only items currently in view. Items that leave view move to
    /// _unUsedPool.
    /// </summary>
    private Dictionary<int, LevelItemComponet> _dicLevelItemCom = new Dictionary<int, LevelItemComponet>();
    /// <summary>
    /// Items that have left view, kept for reuse by GetLevelCom. RecycleCom recycles them together
    /// with the visible ones.
    /// </summary>
    private Stack<LevelItemComponet> _unUsedPool = new Stack<LevelItemComponet>();
    /// <summary>
    /// Map points in the order of the save-data level list, rebuilt on every show. OnCameraMove
    /// walks this list rather than the dictionaries.
    /// </summary>
    private List<MapPoint> _listMapPos = new List<MapPoint>();
    /// <summary>
    /// Level save data keyed by map point id, rebuilt on every show. Two levels sharing a map point
    /// id make Dictionary.Add throw while the lists are being built.
    /// </summary>
    private Dictionary<int, LevelData> _dicLevelDatas = new Dictionary<int, LevelData>();
    /// <summary>
    /// Reset to false on every show; only LevelItemJumpShowDone sets it back to true.
    /// </summary>
    private bool _levelItemHadPlayIn = false;
    private UiLevelInfo _uiLevelInfo;
    private SelectGunSubDialog _selectGunSubDialog;
    private UiActivityInfo _uiActivityInfo;

    /// <summary> --关卡选中观察者属性-- </summary>
    public LevelData CurSelectLevelData
    {
        get { return _curSelectLevelData; }
        private set { _curSelectLevelData = value; }
    }
    /// <summary> --关卡是否已经播放了弹出动画-- </summary>
    public bool LevelItemHadPlayIn
    {
        get { return _levelItemHadPlayIn; }
    }
    public SelectGunSubDialog SelectGunSubDialog
    {
        get { return _selectGunSubDialog; }
    }

    /// <summary>
    /// Widgets are found by fixed child paths under PanelTran. If a child is renamed, Find returns
    /// null and the chained GetComponent call throws.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _btnClose = PanelTran.Find("TopMenu/BtnBack").GetComponent<MultiImageButton>();
        _btnMoney = PanelTran.Find("TopMenu/BtnMoney").GetComponent<MultiImageButton>();
        _txtBtnMoney = PanelTran.Find("TopMenu/BtnMoney/TxtMoney").GetComponent<Text>();
        _btnEnergy = PanelTran.Find("TopMenu/BtnEnergy").GetComponent<MultiImageButton>();
        _txtBtnEnergy = PanelTran.Find("TopMenu/BtnEnergy/TxtEnergy").GetComponent<Text>();
        _txtRecoveryTime = PanelTran.Find("TopMenu/BtnEnergy/TxtEnergy/TxtTime").GetComponent<Text>();
        _btnVideo = PanelTran.Find("TopMenu/BtnVideo").GetComponent<MultiImageButton>();
        _levelItemContent = PanelTran.Find("LevelItemsList/Viewport/Content");
        _uiBtnDragSelectLevel = new UiBtnDragSelectLevel(PanelTran.Find("LevelItemsList"));
        _uiLevelInfo = new UiLevelInfo(PanelTran.Find("LevelInfo"));
        _selectGunSubDialog = new SelectGunSubDialog();
        _selectGunSubDialog.BindSubDialog(PanelTran.Find("GunSelectSubDialog").gameObject);
        _uiActivityInfo = new UiActivityInfo(PanelTran.Find("ActiveInfo"));

        // All four buttons go to OnBtnClick, which tells them apart by reference.
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });
        _btnMoney.onClick.AddListener(() => { OnBtnClick(_btnMoney); });
        _btnEnergy.onClick.AddListener(() => { OnBtnClick(_btnEnergy); });
        _btnVideo.onClick.AddListener(() => { OnBtnClick(_btnVideo); });
    }
    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
    }
    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
    }
    public override void AfterShow()
    {
        base.AfterShow();
        _uiActivityInfo.AfterShow();
        RefreshMoneyInfo();
        SaveDataManager.Instance.OnMoneyValueChangeEvent += RefreshMoneyInfo;
        // Recovery is checked before the first refresh, so the shown energy already includes any
        // points regained while the screen was closed.
        SaveDataManager.Instance.CheckEnergyRecovery();
        RefreshEnergyInfo();
        SaveDataManager.Instance.OnEnergyValueChangeEvent += RefreshEnergyInfo;
        _selectGunSubDialog.Show();
        _listMapPos.Clear();
        _dicLevelDatas.Clear();
        _levelItemHadPlayIn = false;
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.OpenRender();
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.SetVisible(true);
        // Each of these subscriptions is paired with a removal in AfterHide. Without that pairing,
        // every re-show would add another handler and refresh twice.
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.OnMoveEvent += OnCameraMove;
        _uiBtnDragSelectLevel.OnAfterShow();
        List<LevelData> levelDatas = SaveDataManager.Instance.GetLevelDataList();
        // For each level, fills two parallel structures: the ordered point list and the id-to-data
        // dictionary.
        for (int i = 0; i < levelDatas.Count; i++)
        {
            LevelContent levelContent = levelDatas[i].LevelContent;
            MapPoint mapPos = GetMapPoint(levelContent.MapPointId);
            _listMapPos.Add(mapPos);
            _dicLevelDatas.Add(levelContent.MapPointId, levelDatas[i]);
        }
        // Must run after _dicLevelDatas is filled; DefaultShowInfo below reads CurSelectLevelData
        // and fails if no level exists.
        SetDefaultSelectLevel();
        // The first pass creates items directly instead of taking them from the pool. Points
        // outside the view get no item until the camera moves.
        for (int i = 0; i < _listMapPos.Count; i++)
        {
            Vector3 comPos;
            if (_listMapPos[i].CheckInCameraView(out comPos))
            {
                LevelItemComponet com = new LevelItemComponet(UIComType.LevelItem, _levelItemContent);
                com.SetVisible(true);
                com.SetCom(_listMapPos[i], FindLevelDataByMapPoint(_listMapPos[i].PointId));
                _dicLevelItemCom.Add(_listMapPos[i].PointId, com);
            }
        }
        DefaultShowInfo();
        // Hooks Update to the timer so the countdown refreshes every tick while shown; AfterHide
        // unhooks it.
        TimerManager.Instance.UpdateEvent += Update;
    }
    public override void AfterHide()
    {
        base.AfterHide();
        _uiBtnDragSelectLevel.OnAfterHide();
        _uiActivityInfo.AfterHide();
        _selectGunSubDialog.Hide();
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.OnMoveEvent -= OnCameraMove;
        SaveDataManager.Instance.OnMoneyValueChangeEvent -= RefreshMoneyInfo;
        SaveDataManager.Instance.OnEnergyValueChangeEvent -= RefreshEnergyInfo;
        TimerManager.Instance.UpdateEvent -= Update;
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.CloseRender();
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.SetVisible(false);
    }
    public override void RecycleCom()
    {
        base.RecycleCom();
        // Visible items are copied to a list, recycled, and then the dictionary is cleared.
        List<LevelItemComponet> comList = _dicLevelItemCom.Values.ToList();
        for (int i = 0; i < comList.Count; i++)
        {
            comList[i].Recycle();
        }
        _dicLevelItemCom.Clear();
        // Pooled items are not in the dictionary, so they are drained in a separate loop.
        while (_unUsedPool.Count > 0)
        {
            LevelItemComponet com = _unUsedPool.Pop();
            com.Recycle();
        }
    }
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        // Only the close button does real work: it hides this dialog and opens the main menu. The
        // other three all show the same fixed notice.
        if (btn == _btnClose)
        {
            Hide();
            BaseDialog<MainMenuDialog>.Instance.Show();
        }
        else if (btn == _btnMoney)
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly("暂不可用", false);
        }
        else if (btn == _btnEnergy)
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly("暂不可用", false);
        }
        else if (btn == _btnVideo)
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly("暂不可用", false);
        }
    }
    private void RefreshMoneyInfo()
    {
        _txtBtnMoney.text = SaveDataManager.Instance.Money.ToString();
    }
    private void RefreshEnergyInfo()
    {
        // Formats text entry 1000001 with the current energy and SaveDataManager.MAX_ENERGY as its
        // two arguments.
        _txtBtnEnergy.text = LanguageManager.Instance.GetValueToFormat(1000001, SaveDataManager.Instance.Energy.ToString(), SaveDataManager.MAX_ENERGY.ToString());
    }
    private void SyncEnergyRecoveryTime()
    {
        int time;
        // When no countdown is available, the label is emptied instead of showing a stale time.
        if (SaveDataManager.Instance.TryGetNextRecoveryEnergyCutDownTime(out time))
        {
            int min, sec;
            UtilsTools.FormatTimeStrToMS(time, out min, out sec);
            string minStr, secStr;
            // Pads each part to two digits: min 3 and sec 7 become "03" and "07", while 12 stays
            // "12".
            if (min < 10) minStr = "0" + min;
            else minStr = min.ToString();
            if (sec < 10) secStr = "0" + sec;
            else secStr = sec.ToString();
            _txtRecoveryTime.text = LanguageManager.Instance.GetValueToFormat(1000002, minStr, secStr);
        }
        else
        {
            _txtRecoveryTime.text = string.Empty;
        }
    }
    private void OnCameraMove()
    {
        // Each point is handled one of three ways. An in-view point without an item gets one, an
        // in-view point with an item has its position synced, and an out-of-view point with an
        // item is parked.
        for (int i = 0; i < _listMapPos.Count; i++)
        {
            Vector3 comPos;
            if (_listMapPos[i].CheckInCameraView(out comPos))
            {
                LevelItemComponet com;
                if (!_dicLevelItemCom.TryGetValue(_listMapPos[i].PointId, out com))
                {
                    // Takes an item from the pool if one is free, otherwise creates a new one.
                    // SetCom then binds it to this point and its level data.
                    com = GetLevelCom();
                    com.SetVisible(true);
                    com.SetCom(_listMapPos[i], FindLevelDataByMapPoint(_listMapPos[i].PointId));
                    _dicLevelItemCom.Add(_listMapPos[i].PointId, com);
                }
                else
                {
                    // The item is already shown, so only its position is moved to the screen
                    // position returned by CheckInCameraView.
                    com.SyncPointPos(true, comPos);
                }
            }
            else
            {
                LevelItemComponet com;
                if (_dicLevelItemCom.TryGetValue(_listMapPos[i].PointId, out com))
                {
                    RecycleUnUsedCom(com);
                }
            }
        }
        // Moves each visible item to the end of the sibling list in sorted order, so the hierarchy
        // matches the sort. For a sort of A, B, C, the final order is A, B, C, and C is drawn
        // last.
        List<LevelItemComponet> comList = _dicLevelItemCom.Values.ToList();
        comList.Sort(new LevelItemComponet.SortByMapPoint());
        for (int i = 0; i < comList.Count; i++)
        {
            comList[i].ComTran.SetAsLastSibling();
        }
    }
    private LevelItemComponet GetLevelCom()
    {
        if (_unUsedPool.Count > 0)
        {
            return _unUsedPool.Pop();
        }
        else
        {
            return new LevelItemComponet(UIComType.LevelItem, _levelItemContent);
        }
    }
    /// <summary>
    /// Removes the item from the dictionary by com.MapPoint.PointId, so the item must still hold
    /// the map point it was added under.
    /// </summary>
    public void RecycleUnUsedCom(LevelItemComponet com)
    {
        _dicLevelItemCom.Remove(com.MapPoint.PointId);
        com.UnUsed();
        _unUsedPool.Push(com);
    }
    /// <summary>
    /// Updates the gun sub-dialog, the level info and every visible item. Pooled items are not
    /// notified.
    /// </summary>
    public void SelectLevel(LevelData levelData)
    {
        CurSelectLevelData = levelData;
        _selectGunSubDialog.ShowInfoByLevel(CurSelectLevelData.LevelContent);
        ShowLevelInfo(levelData);
        foreach (LevelItemComponet com in _dicLevelItemCom.Values)
        {
            com.WhenSelectLevelIdChange();
        }
    }
    private void ShowLevelInfo(LevelData levelData)
    {
        _uiLevelInfo.ShowInfo(levelData.LevelContent);
    }
    private void SetDefaultSelectLevel()
    {
        // The default is the first level, in dictionary enumeration order, that is unlocked and
        // not finished.
        foreach (LevelData levelData in _dicLevelDatas.Values)
        {
            if (levelData.Unlock && !levelData.Finished)
            {
                CurSelectLevelData = levelData;
                return;
            }
        }
        // If every level is locked or finished, falls back to the first entry. An empty dictionary
        // leaves the selection unchanged.
        if (_dicLevelDatas.Count > 0)
        {
            CurSelectLevelData = _dicLevelDatas.First().Value;
        }
    }
    private void InitLocateCameraPos()
    {
        // Moves the select-level camera to the selected level's map point.
        MapPoint mapPoint = GetMapPoint(CurSelectLevelData.LevelContent.MapPointId);
        BaseSinglton<CameraManageer>.Instance.CameraSelectLevel.LocateToMapPoint(mapPoint);
    }
    private void DefaultShowInfo()
    {
        InitLocateCameraPos();
        _selectGunSubDialog.ShowInfoByLevel(CurSelectLevelData.LevelContent);
        ShowLevelInfo(CurSelectLevelData);
    }
    private MapPoint GetMapPoint(int mapPointId)
    {
        return BaseSinglton<PlayerData>.Instance.MapConfig.TryGetMapPoint(mapPointId);
    }
    /// <summary>
    /// Throws when a map point has no level, which keeps items from being bound to missing data.
    /// </summary>
    private LevelData FindLevelDataByMapPoint(int mapPointId)
    {
        LevelData levelData;
        if (_dicLevelDatas.TryGetValue(mapPointId, out levelData))
        {
            return levelData;
        }
        else
        {
            throw new System.Exception("不存在MapPointId：" + mapPointId + "的关卡数据");
        }
    }
    /// <summary>
    /// Runs each tick while shown, because AfterShow hooks it to the timer manager.
    /// </summary>
    public override void Update()
    {
        base.Update();
        SyncEnergyRecoveryTime();
    }

    /// <summary>
    /// Public hook. After it is called, LevelItemHadPlayIn reads true until the next show resets
    /// it.
    /// </summary>
    public void LevelItemJumpShowDone()
    {
        _levelItemHadPlayIn = true;
    }
}
