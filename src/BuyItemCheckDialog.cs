/*
 * Shows one random-store offer in an animated window. ShowBuyItemInfo must open it, since it
 * stores the offer that BuyItem reads. The in clip plays on show, and closing plays the out clip,
 * whose end event (added once in Init) calls Hide. The localized title and button texts are set
 * again on every show.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The random store's buy confirm window: shows one offer; confirm pays and adds the items when
/// the coins are enough, else opens the coins tips; close just closes.
/// </summary>
public class BuyItemCheckDialog : BaseDialog<BuyItemCheckDialog>
{
    private const string ANIM_NAME_IN = "UI_DefaultWindow_In";
    private const string ANIM_NAME_OUT = "UI_DefaultWindow_Out";

    private Text _txtTitle;
    private Image _imgIcon;
    private Text _txtName;
    private Text _txtCount;
    private Text _txtPrice;
    private MultiImageButton _btnBuy;
    private Text _txtBtnBuy;
    private MultiImageButton _btnClose;
    private Animation _anim;

    /// <summary>
    /// Kept from the last ShowBuyItemInfo call; BuyItem reads its Price and passes it to
    /// BuyRandomStoreItem.
    /// </summary>
    private RandomStoreItemData _randomStoreItemData;
    //购买成功后执行的方法
    private OnBtnClickHandle _buySuccessHandle;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _imgIcon = PanelTran.Find("Window/Content/ImgItemIcon").GetComponent<Image>();
        _txtName = PanelTran.Find("Window/Content/TxtName").GetComponent<Text>();
        _txtCount = PanelTran.Find("Window/Content/TxtCount").GetComponent<Text>();
        _txtPrice = PanelTran.Find("Window/Content/TxtPrice").GetComponent<Text>();
        _btnBuy = PanelTran.Find("Window/BtnBuy").GetComponent<MultiImageButton>();
        _txtBtnBuy = PanelTran.Find("Window/BtnBuy/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();

        // Both buttons route through OnBtnClick, which tells them apart by reference.
        _btnBuy.onClick.AddListener(() => { OnBtnClick(_btnBuy); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });

        // Hide runs when the out clip ends, as in the other windows.
        AnimationEventLoader anim = AnimationEventLoader.BuildBind(_anim);
        // Normalized time 1 puts the event at the clip's last moment, so the window hides only
        // after the out animation has played.
        anim.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1, Hide);
    }

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        _anim.Play(ANIM_NAME_IN);
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        // Stops whichever clip is still running at the moment Hide runs.
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        _txtTitle.text = LanguageManager.Instance.GetValue(1023002);
        _txtBtnBuy.text = LanguageManager.Instance.GetValue(1023003);
    }

    /// <summary>
    /// 显示要购买的随机商店道具
    /// </summary>
    /// <param name="buySuccessHandle">购买成功后的回调</param>
    public void ShowBuyItemInfo(RandomStoreItemData randomStoreItemData, OnBtnClickHandle buySuccessHandle)
    {
        // Show on a visible window would only move it to the front; skipping it keeps the sibling
        // order, and a new offer just replaces the shown content.
        if (!_isVisible)
        {
            Show();
        }
        _randomStoreItemData = randomStoreItemData;
        _buySuccessHandle = buySuccessHandle;
        ItemContent itemContent = UtilsTools.FindItemContent(randomStoreItemData.ItemId);
        _imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        _txtName.text = LanguageManager.Instance.GetValue(itemContent.NameId);
        // Count and price go into the formatted texts as strings; the price text also takes the
        // coin name.
        _txtCount.text = LanguageManager.Instance.GetValueToFormat(1023004, randomStoreItemData.Count.ToString());
        _txtPrice.text = LanguageManager.Instance.GetValueToFormat(1023005, randomStoreItemData.Price.ToString(), SpecialItemId.MoneyName);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnBuy)
        {
            BuyItem();
        }
        else if (btn == _btnClose)
        {
            HideByAnim();
        }
    }

    private void BuyItem()
    {
        // A shortfall leaves the window open and the save untouched; for example, 80 coins against
        // a price of 100 opens the tips dialog.
        if (SaveDataManager.Instance.Money < _randomStoreItemData.Price)
        {
            BaseDialog<NotEnoughTipsDialog>.Instance.ShowMoneyNotEnough();
            return;
        }
        // If the purchase reports failure, neither the callback runs nor the window closes.
        if (SaveDataManager.Instance.BuyRandomStoreItem(_randomStoreItemData))
        {
            if (_buySuccessHandle != null)
            {
                _buySuccessHandle();
            }
            // The actual Hide comes later, from the out clip's end event.
            HideByAnim();
        }
    }

    private void HideByAnim()
    {
        _anim.Play(ANIM_NAME_OUT);
    }
}
