/*
 * Shows a store of randomly drawn goods as cards built from the saved RandomStoreItemDatas list,
 * with a countdown to the next automatic redraw. The goods can be redrawn three ways: by paying
 * money, by watching a video, or when the countdown runs out. Each of these calls
 * SaveDataManager.RefreshRandomStoreItem. AfterShow subscribes Update to the timer tick and
 * WhenStoreRefresh to the save data's refresh event, and AfterHide removes both, so the countdown
 * and card rebuilding only run while the dialog is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RandomStoreDialog : BaseDialog<RandomStoreDialog>
{
    public delegate void OnGoodsRefreshEventHandle();
    /// <summary>
    /// Raised at the start of each LoadStoreItemInfo, before the old cards are recycled.
    /// </summary>
    public event OnGoodsRefreshEventHandle OnGoodsRefreshEvent;

    private const string ANIM_NAME_IN = "UI_Room_In";

    /// <summary> 每次刷新道具的消耗 </summary>
    private const int REFRESH_GOODS_MONEY_COST = 200;

    private UiTopMenu _uiTopMenu;
    private Text _txtTitle;
    private MultiImageButton _btnFreeMoney;
    private Text _txtBtnFreeMoney;
    private MultiImageButton _btnNoAdv;
    private Text _txtBtnNoAdv;
    private Text _txtNoAdvOriginalPrice;
    private Text _txtNoAdvCurPrice;
    private MultiImageButton _btnRefresh;
    private Text _txtBtnRefresh;
    private MultiImageButton _btnVideoRefresh;
    private Text _txtBtnVideoRefresh;
    private Text _txtRefreshTimeTitle;
    private Text _txtRefreshTime;
    private Text _txtTips;
    private Transform _storeItemContent;

    private Animation _anim;

    /// <summary>
    /// Cards created by LoadStoreItemInfo, kept so RecycleCom can recycle each one before the next
    /// rebuild.
    /// </summary>
    private List<StoreCardItemComponet> _listStoreCardItemComponets = new List<StoreCardItemComponet>();

    #region Property

    /// <summary>
    /// Read from the save data on every access. Update treats the value as the seconds left until
    /// the next refresh, not as a point in time.
    /// </summary>
    private float NextRefreshTime
    {
        get
        {
            return SaveDataManager.Instance.GetNextRefreshTime();
        }
    }

    #endregion
    #region InitAndLogic

    public override void Init()
    {
        base.Init();

        // The top menu's close callback is OnBtnClose, which hides the dialog. The free-money
        // button below sits under the same TopMenu node but is wired here.
        _uiTopMenu = new UiTopMenu(PanelTran.Find("TopMenu"), OnBtnClose);
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();

        _btnFreeMoney = PanelTran.Find("TopMenu/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnFreeMoney = PanelTran.Find("TopMenu/BtnVideo/TxtBth").GetComponent<Text>();

        _btnNoAdv = PanelTran.Find("Window/Content/BtnNoADV").GetComponent<MultiImageButton>();
        _txtBtnNoAdv = PanelTran.Find("Window/Content/BtnNoADV/TxtBth").GetComponent<Text>();
        _txtNoAdvOriginalPrice = PanelTran.Find("Window/Content/BtnNoADV/TxtPrice/TxtOidPrice").GetComponent<Text>();
        _txtNoAdvCurPrice = PanelTran.Find("Window/Content/BtnNoADV/TxtPrice").GetComponent<Text>();
        _btnRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnPay").GetComponent<MultiImageButton>();
        _txtBtnRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnPay/TxtBth").GetComponent<Text>();

        _btnVideoRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnVideo").GetComponent<MultiImageButton>();
        _txtBtnVideoRefresh = PanelTran.Find("Window/Content/Tips/BtnList/BtnVideo/TxtBth").GetComponent<Text>();

        _txtRefreshTimeTitle = PanelTran.Find("Window/Content/Tips/TxtTime").GetComponent<Text>();
        _txtRefreshTime = PanelTran.Find("Window/Content/Tips/TxtTime/TxtValue").GetComponent<Text>();
        _txtTips = PanelTran.Find("Window/Content/Tips/TxtInfo").GetComponent<Text>();
        _storeItemContent = PanelTran.Find("Window/Content/Content/StoreCardItemList");

        _anim = PanelTran.GetComponent<Animation>();

        // All four buttons route to OnBtnClick, which picks the action by comparing the clicked
        // button against these fields.
        _btnNoAdv.onClick.AddListener(() =>
        {
            OnBtnClick(_btnNoAdv);
        });
        _btnFreeMoney.onClick.AddListener(() =>
        {
            OnBtnClick(_btnFreeMoney);
        });
        _btnRefresh.onClick.AddListener(() =>
        {
            OnBtnClick(_btnRefresh);
        });
        _btnVideoRefresh.onClick.AddListener(() =>
        {
            OnBtnClick(_btnVideoRefresh);
        });
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();

        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
    }

    public override void AfterShow()
    {
        base.AfterShow();

        _uiTopMenu.AfterShow();

        _txtTitle.text = LanguageManager.Instance.GetValue(1011001);
        _txtBtnNoAdv.text = LanguageManager.Instance.GetValue(1011002);
        _txtBtnFreeMoney.text = LanguageManager.Instance.GetValue(1011008);
        // The label is formatted with the same constant that OnBtnClick charges, so changing
        // REFRESH_GOODS_MONEY_COST updates both the text and the price.
        _txtBtnRefresh.text = LanguageManager.Instance.GetValueToFormat(1011006, REFRESH_GOODS_MONEY_COST.ToString());
        _txtBtnVideoRefresh.text = LanguageManager.Instance.GetValue(1011007);
        _txtNoAdvOriginalPrice.text = "$3.00";
        _txtNoAdvCurPrice.text = "$0.99";
        _txtRefreshTimeTitle.text = LanguageManager.Instance.GetValue(1011003);
        _txtTips.text = LanguageManager.Instance.GetValue(1011005);

        // Both subscriptions are removed in AfterHide. Showing again without a hide in between
        // would add a second handler and run Update twice per tick.
        TimerManager.Instance.UpdateEvent += Update;
        SaveDataManager.Instance.OnRandomStoreRefreshEvent += this.WhenStoreRefresh;

        // The handler is subscribed before this check, so a refresh raised by the check already
        // reaches WhenStoreRefresh. The explicit LoadStoreItemInfo below recycles first, so
        // building twice leaves no duplicate cards.
        SaveDataManager.Instance.CheckRandomStore();

        LoadStoreItemInfo();

        // Video availability is decided once per show and is not re-checked while the dialog stays
        // open.
        if(YunBuAdManager.Instance.HaveVideo("main"))
        {
            _btnVideoRefresh.gameObject.SetActive(true);
        }
        else
        {
            _btnVideoRefresh.gameObject.SetActive(false);
        }
    }

    public override void AfterHide()
    {
        base.AfterHide();

        _uiTopMenu.AfterHide();

        TimerManager.Instance.UpdateEvent -= Update;
        SaveDataManager.Instance.OnRandomStoreRefreshEvent -= this.WhenStoreRefresh;
    }

    public override void Update()
    {
        base.Update();

        // Example: a value of 3725.6 is cast to 3725 whole seconds before being split into hours,
        // minutes and seconds.
        float remainTime = NextRefreshTime;

        int hour = 0;
        int minute = 0;
        int second = 0;

        UtilsTools.FormatTimeStrToHMS((int)remainTime, out hour, out minute, out second);

        // A negative value is still passed to the formatter above. Its outputs are then
        // overwritten with zeros so the label never shows negative parts.
        if(remainTime < 0)
        {
            hour = 0;
            minute = 0;
            second = 0;
        }

        _txtRefreshTime.text = LanguageManager.Instance.GetValueToFormat(1011004, hour.ToString(), minute.ToString(), second.ToString());

        // Zero counts as expired too, so the refresh request is made on every frame while the
        // value stays at or below zero.
        if (remainTime <= 0)
        {
            SaveDataManager.Instance.RefreshRandomStoreItem();
        }
    }

    /// <summary>
    /// Recycles the cards in creation order and empties the list. LoadStoreItemInfo calls this
    /// before building new cards.
    /// </summary>
    public override void RecycleCom()
    {
        base.RecycleCom();

        for (int i = 0; i < _listStoreCardItemComponets.Count; i++)
        {
            _listStoreCardItemComponets[i].Recycle();
        }
        _listStoreCardItemComponets.Clear();
    }
    #endregion
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);

        if (btn == _btnFreeMoney)
        {
        }
        else if (btn == _btnNoAdv)
        {
            BaseDialog<InformDialog>.Instance.ShowInformOnly("暂不可用");
        }
        else if (btn == _btnRefresh)
        {
            // The check uses >=, so a balance equal to the cost is enough. With 200 money the
            // refresh goes through; with 199 the not-enough dialog is shown and nothing is
            // charged.
            if (SaveDataManager.Instance.Money >= REFRESH_GOODS_MONEY_COST)
            {
                // Money is cut before the refresh request. The cards are rebuilt through
                // WhenStoreRefresh when the save data raises its refresh event.
                SaveDataManager.Instance.CutMoney(REFRESH_GOODS_MONEY_COST);
                SaveDataManager.Instance.RefreshRandomStoreItem();
            }
            else
            {
                BaseDialog<NotEnoughTipsDialog>.Instance.ShowMoneyNotEnough();
            }
        }
        else if (btn == _btnVideoRefresh)
        {
            // Availability is checked again at click time, because the button's visibility was
            // only decided in AfterShow.
            if (YunBuAdManager.Instance.HaveVideo("main"))
            {
                YunBuAdManager.Instance.PlayYunBuVideo(1, "main", (result) =>
                {
                    SaveDataManager.Instance.RefreshRandomStoreItem();
                });
            }
        }
    }

    #region other
    private void OnBtnClose()
    {
        Hide();
    }

    /// <summary> 获取随机道具组件 </summary>
    private void LoadStoreItemInfo()
    {
        if (OnGoodsRefreshEvent != null)
        {
            OnGoodsRefreshEvent();
        }

        RecycleCom();

        // One card is created per saved entry, in list order. An empty list leaves the content
        // area with no cards.
        List<RandomStoreItemData> randomList = SaveDataManager.Instance.Data.RandomStoreItemDatas;

        for (var i = 0; i < randomList.Count; i++)
        {
            StoreCardItemComponet storeCardItemComponet = new StoreCardItemComponet(UIComType.StoreCardItem, _storeItemContent);
            storeCardItemComponet.SetVisible(true);
            storeCardItemComponet.SetCom(randomList[i]);
            _listStoreCardItemComponets.Add(storeCardItemComponet) ;
        }
    }

    /// <summary> 本次更新的商品显示 </summary>
    private void WhenStoreRefresh()
    {
        LoadStoreItemInfo();
    }

    public override void PreLoad()
    {
        base.PreLoad();
        // Preloads four StoreCardItem components ahead of the cards that LoadStoreItemInfo
        // creates.
        UIManager.Instance.PreloadComponet(UIComType.StoreCardItem, 4);
    }
    #endregion
}
