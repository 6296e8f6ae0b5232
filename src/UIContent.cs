/*
 * Holds a process-wide registry that maps each UI dialog type and each UI component type to a
 * resource path, plus the paths of the shared canvas, UI camera and event system. Init must run
 * once before any lookup. It stores the root paths, and for every dialog it registers the path,
 * has that dialog's singleton create itself from the path, and hands the dialog to UIManager.
 * Components are only registered, and their paths are read later through GetComPath. Both Get
 * methods throw when a type was never registered, so a missing entry shows up as an exception at
 * the first lookup rather than as a null path.
 */
using System;
using System.Collections.Generic;

public class UIContent
{
    private string _canvasPath;
    private string _eventSystemPath;
    private string _uiCameraPath;
    /// <summary>
    /// Keyed by dialog type and filled only through AddDialogPath, so the first path registered for
    /// a type is the one kept.
    /// </summary>
    private Dictionary<UIDialogType, string> _dicPath = new Dictionary<UIDialogType, string>();
    /// <summary>
    /// Follows the same rules as the dialog map, but for reusable UI components.
    /// </summary>
    private Dictionary<UIComType, string> _dicComPath = new Dictionary<UIComType, string>();

    public string CanvasPath
    {
        get { return _canvasPath; }
    }
    public string EventSystemPath
    {
        get { return _eventSystemPath; }
    }
    public string UiCameraPath
    {
        get { return _uiCameraPath; }
    }

    private static UIContent _instance = null;
    private static readonly object _instanceLock = new object();

    /// <summary>
    /// Double-checked locking: the unlocked null test keeps the common case free of the lock, and
    /// the second test inside the lock stops two threads that both saw null from each creating an
    /// instance. A new instance has empty maps until Init is called.
    /// </summary>
    public static UIContent Instance
    {
        get
        {
            if (_instance == null)
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        _instance = new UIContent();
                    }
                }
            }
            return _instance;
        }
    }

    public void Init()
    {
        //创建需要创建的面板数据
        _canvasPath = "UIDialog/UICanvas";
        // These root paths are only stored here, and the read-only properties above return null
        // for them until Init has run.
        _uiCameraPath = "UIDialog/UICamera";
        _eventSystemPath = "UIDialog/EventSystem";

        // Each path must be registered before CreateDialog, which reads it through GetDialogPath;
        // move both lines together.
        AddDialogPath(UIDialogType.Curtain, "UIDialog/CurtainDialog");
        BaseDialog<CurtainDialog>.Instance.CreateDialog(UIDialogType.Curtain);
        UIManager.Instance.AddDialogToDic(BaseDialog<CurtainDialog>.Instance);

        // Every dialog repeats the same three steps. A dialog type left out of Init makes
        // GetDialogPath throw for it.
        AddDialogPath(UIDialogType.Inform, "UIDialog/InformDialog");
        BaseDialog<InformDialog>.Instance.CreateDialog(UIDialogType.Inform);
        UIManager.Instance.AddDialogToDic(BaseDialog<InformDialog>.Instance);

        AddDialogPath(UIDialogType.Game, "UIDialog/GamePanel");
        BaseDialog<GameDialog>.Instance.CreateDialog(UIDialogType.Game);
        UIManager.Instance.AddDialogToDic(BaseDialog<GameDialog>.Instance);

        AddDialogPath(UIDialogType.MainMenu, "UIDialog/MainMenuPanel");
        BaseDialog<MainMenuDialog>.Instance.CreateDialog(UIDialogType.MainMenu);
        UIManager.Instance.AddDialogToDic(BaseDialog<MainMenuDialog>.Instance);

        AddDialogPath(UIDialogType.Settle, "UIDialog/SettlementCompletePanel");
        BaseDialog<SettleDialog>.Instance.CreateDialog(UIDialogType.Settle);
        UIManager.Instance.AddDialogToDic(BaseDialog<SettleDialog>.Instance);

        AddDialogPath(UIDialogType.LootBox, "UIDialog/LootBoxesPanel");
        BaseDialog<LootBoxDialog>.Instance.CreateDialog(UIDialogType.LootBox);
        UIManager.Instance.AddDialogToDic(BaseDialog<LootBoxDialog>.Instance);

        AddDialogPath(UIDialogType.Option, "UIDialog/OptionsWindowPanel");
        BaseDialog<OptionDialog>.Instance.CreateDialog(UIDialogType.Option);
        UIManager.Instance.AddDialogToDic(BaseDialog<OptionDialog>.Instance);

        AddDialogPath(UIDialogType.MakeSure, "UIDialog/MakeSureWindowPanel");
        BaseDialog<MakeSureDialog>.Instance.CreateDialog(UIDialogType.MakeSure);
        UIManager.Instance.AddDialogToDic(BaseDialog<MakeSureDialog>.Instance);

        AddDialogPath(UIDialogType.GetParts, "UIDialog/GetPartsWindowPanel");
        BaseDialog<GetPartsDialog>.Instance.CreateDialog(UIDialogType.GetParts);
        UIManager.Instance.AddDialogToDic(BaseDialog<GetPartsDialog>.Instance);

        AddDialogPath(UIDialogType.Room, "UIDialog/RoomPanel");
        BaseDialog<RoomDialog>.Instance.CreateDialog(UIDialogType.Room);
        UIManager.Instance.AddDialogToDic(BaseDialog<RoomDialog>.Instance);
        
        AddDialogPath(UIDialogType.Upgrade, "UIDialog/UpgradeWindowPanel");
        BaseDialog<UpgradeDialog>.Instance.CreateDialog(UIDialogType.Upgrade);
        UIManager.Instance.AddDialogToDic(BaseDialog<UpgradeDialog>.Instance);

        AddDialogPath(UIDialogType.UnlockItem, "UIDialog/UnlockItemWindowPanel");
        BaseDialog<UnlockItemDialog>.Instance.CreateDialog(UIDialogType.UnlockItem);
        UIManager.Instance.AddDialogToDic(BaseDialog<UnlockItemDialog>.Instance);

        AddDialogPath(UIDialogType.SelectLevel, "UIDialog/SelectLevelPanel");
        BaseDialog<SelectLevelDialog>.Instance.CreateDialog(UIDialogType.SelectLevel);
        UIManager.Instance.AddDialogToDic(BaseDialog<SelectLevelDialog>.Instance);

        AddDialogPath(UIDialogType.Fail, "UIDialog/SettlementFailPanel");
        BaseDialog<FailDiaog>.Instance.CreateDialog(UIDialogType.Fail);
        UIManager.Instance.AddDialogToDic(BaseDialog<FailDiaog>.Instance);

        AddDialogPath(UIDialogType.Pause, "UIDialog/PauseWindowPanel");
        BaseDialog<PauseDialog>.Instance.CreateDialog(UIDialogType.Pause);
        UIManager.Instance.AddDialogToDic(BaseDialog<PauseDialog>.Instance);

        AddDialogPath(UIDialogType.RandomStore, "UIDialog/RandomStorePanel");
        BaseDialog<RandomStoreDialog>.Instance.CreateDialog(UIDialogType.RandomStore);
        UIManager.Instance.AddDialogToDic(BaseDialog<RandomStoreDialog>.Instance);

        AddDialogPath(UIDialogType.BuyItemChcek, "UIDialog/BuyItemWindowPanel");
        BaseDialog<BuyItemCheckDialog>.Instance.CreateDialog(UIDialogType.BuyItemChcek);
        UIManager.Instance.AddDialogToDic(BaseDialog<BuyItemCheckDialog>.Instance);

        AddDialogPath(UIDialogType.NotEnough, "UIDialog/NotEnoughTipsWindowPanel");
        BaseDialog<NotEnoughTipsDialog>.Instance.CreateDialog(UIDialogType.NotEnough);
        UIManager.Instance.AddDialogToDic(BaseDialog<NotEnoughTipsDialog>.Instance);

        AddDialogPath(UIDialogType.Recharge, "UIDialog/RechargeWindowPanel");
        BaseDialog<RechargeDialog>.Instance.CreateDialog(UIDialogType.Recharge);
        UIManager.Instance.AddDialogToDic(BaseDialog<RechargeDialog>.Instance);

        AddDialogPath(UIDialogType.HitInfo, "UIDialog/HitInfoPanel");
        BaseDialog<HitInfoDialog>.Instance.CreateDialog(UIDialogType.HitInfo);
        UIManager.Instance.AddDialogToDic(BaseDialog<HitInfoDialog>.Instance);

        AddDialogPath(UIDialogType.AboutUs, "UIDialog/LorrofenAboutWindowPanel");
        BaseDialog<AboutUsDialog>.Instance.CreateDialog(UIDialogType.AboutUs);
        UIManager.Instance.AddDialogToDic(BaseDialog<AboutUsDialog>.Instance);

        // Component paths are only recorded here and nothing is instantiated; callers fetch a path
        // with GetComPath when they build the component.
        AddComPath(UIComType.MessageItem, "UIComponet/MessageItem");
        AddComPath(UIComType.GetPartsComponet, "UIComponet/GetPartsComponet");
        AddComPath(UIComType.GunComponet, "UIComponet/GunComponet");
        AddComPath(UIComType.MuzzlePartsComponet, "UIComponet/MuzzlePartsComponet");
        AddComPath(UIComType.SightComponet, "UIComponet/SightComponet");
        AddComPath(UIComType.LevelItem, "UIComponet/LevelItemComponet");
        AddComPath(UIComType.GunSelectItem, "UIComponet/GunSelectItem");
        AddComPath(UIComType.StoreCardItem, "UIComponet/StoreCardItem");
        AddComPath(UIComType.HitInfoItem, "UIComponet/HitInfoCom");
        AddComPath(UIComType.HpBarItem, "UIComponet/HpBarCom");
    }

    /// <summary>
    /// A duplicate key is ignored instead of replacing the entry. Calling Init again on the same
    /// instance therefore keeps every path from the first call and never throws from
    /// Dictionary.Add.
    /// </summary>
    private void AddDialogPath(UIDialogType key, string path)
    {
        if (_dicPath.ContainsKey(key))
        {
            return;
        }
        _dicPath.Add(key, path);
    }

    /// <summary>
    /// ContainsKey guards the indexer, so an unregistered type reaches the explicit exception,
    /// whose message includes the type name, instead of a KeyNotFoundException.
    /// </summary>
    public string GetDialogPath(UIDialogType uiDialogType)
    {
        if (_dicPath.ContainsKey(uiDialogType))
        {
            return _dicPath[uiDialogType];
        }
        throw new Exception("UIContent未绑定" + uiDialogType + "面板路径");
    }

    /// <summary>
    /// Public so that code outside Init can register more components. As with AddDialogPath, a
    /// second registration for the same key is silently dropped.
    /// </summary>
    public void AddComPath(UIComType key, string path)
    {
        if (_dicComPath.ContainsKey(key))
        {
            return;
        }
        _dicComPath.Add(key, path);
    }

    /// <summary>
    /// Throws with the component type in the message when no path was registered for it.
    /// </summary>
    public string GetComPath(UIComType comType)
    {
        if (_dicComPath.ContainsKey(comType))
        {
            return _dicComPath[comType];
        }
        throw new Exception("UIContent未绑定" + comType + "路径");
    }

    /// <summary>
    /// Only the static reference is dropped. The next Instance call builds a fresh object with
    /// empty maps, so Init must run again before any Get call on it. Code that still holds the old
    /// instance keeps using that instance's maps.
    /// </summary>
    public void Clear()
    {
        _instance = null;
    }
}
