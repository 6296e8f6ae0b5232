using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One offer card of the random store: icon, name, count, price and the sold mark; its buy button
/// opens the buy confirm window, which marks the card sold after a purchase.
/// </summary>
public class StoreCardItemComponet : BaseComponet
{
    private Image _imgIcon;
    private Text _txtName;
    private Text _txtCount;
    private MultiImageButton _btnBuy;
    private Text _txtPrice;
    private GameObject _objSold;
    private Text _txtSold;

    private RandomStoreItemData _randomStoreItemData;

    public StoreCardItemComponet(UIComType comType, Transform parent) : base(comType, parent)
    {
    }

    protected override void Init()
    {
        base.Init();
        _imgIcon = _comTran.Find("ImgIcon").GetComponent<Image>();
        _txtName = _comTran.Find("TxtName").GetComponent<Text>();
        _txtCount = _comTran.Find("TxtCount").GetComponent<Text>();
        _btnBuy = _comTran.Find("BtnBuy").GetComponent<MultiImageButton>();
        _txtPrice = _comTran.Find("BtnBuy/TxtPrice").GetComponent<Text>();
        _objSold = _comTran.Find("ImgSold").gameObject;
        _txtSold = _comTran.Find("ImgSold/TxtSold").GetComponent<Text>();

        _btnBuy.onClick.AddListener(OnBtnBuyClick);
    }

    /// <summary>
    /// The card is named after the offer's item id (the offers hold different items), so each card
    /// has its own path.
    /// </summary>
    public void SetCom(RandomStoreItemData randomStoreItemData)
    {
        _randomStoreItemData = randomStoreItemData;
        _comTran.name = randomStoreItemData.ItemId.ToString();
        ItemContent itemContent = UtilsTools.FindItemContent(randomStoreItemData.ItemId);
        _imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        _txtName.text = LanguageManager.Instance.GetValue(itemContent.NameId);
        _txtCount.text = LanguageManager.Instance.GetValueToFormat(1023004, randomStoreItemData.Count.ToString());
        _txtPrice.text = randomStoreItemData.Price.ToString();
        _txtSold.text = LanguageManager.Instance.GetValue(1023001);
        RefreshSoldInfo();
    }

    /// <summary>
    /// 已售出：显示售出标记，购买按钮不可用
    /// </summary>
    private void RefreshSoldInfo()
    {
        _objSold.SetActive(_randomStoreItemData.Sold);
        _btnBuy.interactable = !_randomStoreItemData.Sold;
    }

    private void OnBtnBuyClick()
    {
        BaseDialog<BuyItemCheckDialog>.Instance.ShowBuyItemInfo(_randomStoreItemData, RefreshSoldInfo);
    }
}
