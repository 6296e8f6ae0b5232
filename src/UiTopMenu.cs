/*
 * Drives the top bar of a panel. The back button calls the handler passed to the constructor, and
 * the money label follows the saved money value while the bar is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTopMenu
{
    private OnBtnClickHandle _backHandle;
    private Transform _root;
    private GameObject _obj;
    private MultiImageButton _btnBack;
    private MultiImageButton _btnMoney;
    private Text _txtMoney;
    private MultiImageButton _btnOptions;

    public UiTopMenu(Transform root, OnBtnClickHandle backHandle)
    {
        _root = root;
        _obj = _root.gameObject;
        Init();

        _backHandle = backHandle;
    }

    private void Init()
    {
        _btnBack = _root.Find("BtnBack").GetComponent<MultiImageButton>();
        _btnMoney = _root.Find("BtnMoney").GetComponent<MultiImageButton>();
        _txtMoney = _root.Find("BtnMoney/TxtMoney").GetComponent<Text>();

        // The listeners read _backHandle at click time, so assigning it after Init in the
        // constructor still takes effect.
        _btnBack.onClick.AddListener(() => { OnBtnClick(_btnBack); });
        _btnMoney.onClick.AddListener(() => { OnBtnClick(_btnMoney); });
    }

    public void AfterShow()
    {
        RefreshMoneyInfo();
        // AfterShow and AfterHide must be called in pairs: each AfterShow adds one subscription,
        // and only AfterHide removes it.
        SaveDataManager.Instance.OnMoneyValueChangeEvent += WhenMoneyChange;
    }

    public void AfterHide()
    {
        SaveDataManager.Instance.OnMoneyValueChangeEvent -= WhenMoneyChange;
    }

    private void RefreshMoneyInfo()
    {
        _txtMoney.text = SaveDataManager.Instance.Money.ToString();
    }

    private void WhenMoneyChange()
    {
        RefreshMoneyInfo();
    }

    private void OnBtnClick(Button btn)
    {
        if (btn == _btnMoney)
        {
        }
        else if (btn == _btnBack)
        {
            // With a null handler, the back button does nothing.
            if (_backHandle != null)
            {
                _backHandle();
            }
        }
    }
}
