/*
 * Presents a confirm window for unlocking a gun, sight or muzzle part. Each Show method opens the
 * dialog if it is hidden, stores the item id, type and an optional success callback, loads an icon
 * and writes the cost text from the item's unlock condition. The unlock button dispatches on the
 * stored type to a method that checks CanUnlock, spends the cost through SaveDataManager, shows a
 * notice, disables the button, runs the callback and closes. Both close paths play the out
 * animation, and Hide is bound to that clip.
 */
using UnityEngine.UI;
using UnityEngine;

public class UnlockItemDialog : BaseDialog<UnlockItemDialog>
{
    /// <summary>
    /// None is the initial value; until a Show method sets a real type, the unlock button does
    /// nothing.
    /// </summary>
    private enum UnlockItemType
    {
        None,
        Gun,
        Sight,
        MuzzleParts,
    }
    private const string ANIM_NAME_IN = "UI_UnlockItemWindow_In";
    private const string ANIM_NAME_OUT = "UI_UnlockItemWindow_Out";


    private Text _txtTitle;
    private Text _txtInfo;
    private Image _imgIcon;
    private MultiImageButton _btnUnlock;
    private Text _txtBtnUnlock;
    private MultiImageButton _btnClose;
    private Animation _anim;


    //解锁成功后执行的方法
    private OnBtnClickHandle _unlockSuccessHandle;
    //武器ID。尾罩ID，附加组件ID
    private int _unlockId;
    //解锁物品类型
    private UnlockItemType _unlockItemType;

    public override void Init()
    {
        base.Init();
        _txtTitle = PanelTran.Find("Window/TxtTitle").GetComponent<Text>();
        _txtInfo = PanelTran.Find("Window/Content/TxtInfo").GetComponent<Text>();
        _imgIcon = PanelTran.Find("Window/Content/ImgItemIcon").GetComponent<Image>();
        _btnUnlock = PanelTran.Find("Window/BtnUnlock").GetComponent<MultiImageButton>();
        _txtBtnUnlock = PanelTran.Find("Window/BtnUnlock/TxtBth").GetComponent<Text>();
        _btnClose = PanelTran.Find("Window/BthClose").GetComponent<MultiImageButton>();
        _anim = PanelTran.GetComponent<Animation>();

        _btnUnlock.onClick.AddListener(() => { OnBtnClick(_btnUnlock); });
        _btnClose.onClick.AddListener(() => { OnBtnClick(_btnClose); });

        AnimationEventLoader eventLoader = AnimationEventLoader.BuildBind(_anim);
        // Binds Hide to the out clip, so HideByAnim only plays the clip and the actual hide
        // happens from the animation.
        eventLoader.AddEvent(_anim.GetClip(ANIM_NAME_OUT), 1, Hide);
    }
    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        // The intro clip plays on every show.
        _anim.Play(ANIM_NAME_IN);
    }
    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }
    public override void AfterShow()
    {
        base.AfterShow();
        SetStaticTxt();
        // Re-enabled on each show, because a successful unlock disables the button.
        _btnUnlock.interactable = true;
    }
    public override void AfterHide()
    {
        base.AfterHide();
    }
    /// <summary>
    /// Guns use their own exhibition icon, while sights and muzzle parts use the icon of their
    /// fragment item.
    /// </summary>
    public void ShowUnlockGunInfo(int gunId, OnBtnClickHandle unlockSuccessHandle = null)
    {
        if (!_isVisible)
        {
            Show();
        }
        // Each call replaces the stored callback, so passing null drops one left from an earlier
        // call.
        _unlockSuccessHandle = unlockSuccessHandle;
        _unlockId = gunId;
        _unlockItemType = UnlockItemType.Gun;
        GunContent gunContent = UtilsTools.FindGunContent(gunId);
        _imgIcon.sprite = UtilsTools.LoadSprite(gunContent.ExhibitionIcon);
        int money = gunContent.UnlockCondition.CostMoney;
        int fragment = gunContent.UnlockCondition.CostFragment;
        SetCostInfo(money, fragment);
    }
    public void ShowUnlockSightInfo(int sightId, OnBtnClickHandle unlockSuccessHandle = null)
    {
        if (!_isVisible)
        {
            Show();
        }
        _unlockSuccessHandle = unlockSuccessHandle;
        _unlockId = sightId;
        _unlockItemType = UnlockItemType.Sight;
        SightingContent sightingContent = UtilsTools.FindSightingContent(sightId);
        // The icon comes from the fragment item that the sight's config points to.
        ItemContent itemContent = UtilsTools.FindItemContent(sightingContent.FragmentItemId);
        _imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        int money = sightingContent.UnlockCondition.CostMoney;
        int fragment = sightingContent.UnlockCondition.CostFragment;
        SetCostInfo(money, fragment);
    }
    public void ShowUnlockMuzzlePartsInfo(int muzzlePartsId, OnBtnClickHandle unlockSuccessHandle = null)
    {
        if (!_isVisible)
        {
            Show();
        }
        _unlockSuccessHandle = unlockSuccessHandle;
        _unlockId = muzzlePartsId;
        _unlockItemType = UnlockItemType.MuzzleParts;
        MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(muzzlePartsId);
        ItemContent itemContent = UtilsTools.FindItemContent(muzzlePartsContent.FragmentItemId);
        _imgIcon.sprite = UtilsTools.LoadSprite(itemContent.IconPath);
        int money = muzzlePartsContent.UnlockCondition.CostMoney;
        int fragment = muzzlePartsContent.UnlockCondition.CostFragment;
        SetCostInfo(money, fragment);
    }
    private void SetCostInfo(int money, int fragment)
    {
        // A fragment cost of 0 uses the money-only entry 1009003. Any other fragment cost uses
        // 1009002 with both amounts, so money 300 with fragment 5 passes "300" and "5".
        if (fragment == 0)
        {
            _txtInfo.text = LanguageManager.Instance.GetValueToFormat(1009003,money.ToString());
        }
        else
        {
            _txtInfo.text = LanguageManager.Instance.GetValueToFormat(1009002, money.ToString(), fragment.ToString());
        }
    }
    private void SetStaticTxt()
    {
        _txtTitle.text = LanguageManager.Instance.GetValue(1009001);
        // The title and the button show the same text entry.
        _txtBtnUnlock.text = LanguageManager.Instance.GetValue(1009001);
    }
    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnUnlock)
        {
            // A type of None matches no case, so the click is ignored.
            switch (_unlockItemType)
            {
                case UnlockItemType.Gun:
                    UnlockGun(); break;
                case UnlockItemType.Sight:
                    UnlockSight(); break;
                case UnlockItemType.MuzzleParts:
                    UnlockMuzzle(); break;
            }
        }
        else if (btn == _btnClose)
        {
            HideByAnim();
        }
    }
    private void InvokeUnlockSuccessHandle()
    {
        if (_unlockSuccessHandle != null)
        {
            _unlockSuccessHandle();
        }
    }
    private void UnlockGun()
    {
        GunData gunData = SaveDataManager.Instance.FindGunData(_unlockId);
        // If CanUnlock is false, nothing happens: no cost is taken, no notice is shown and the
        // dialog stays open.
        if (gunData.CanUnlock)
        {
            SaveDataManager.Instance.CostUnlockGun(_unlockId);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1009004), false);
            // Disabled so a second click during the out animation cannot run the unlock again.
            _btnUnlock.interactable = false;
            // The callback runs before the close animation starts, while the dialog is still
            // visible.
            InvokeUnlockSuccessHandle();
            HideByAnim();
        }
    }
    private void UnlockSight()
    {
        SightData sightData = SaveDataManager.Instance.FindSightData(_unlockId);
        if (sightData.CanUnlock)
        {
            SaveDataManager.Instance.CostUnlockSight(_unlockId);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1009004), false);
            _btnUnlock.interactable = false;
            InvokeUnlockSuccessHandle();
            HideByAnim();
        }
    }
    private void UnlockMuzzle()
    {
        MuzzlePartsData muzzlePartsData = SaveDataManager.Instance.FindMuzzlePartsData(_unlockId);
        if (muzzlePartsData.CanUnlock)
        {
            SaveDataManager.Instance.CostUnlockMuzzleParts(_unlockId);
            BaseDialog<InformDialog>.Instance.ShowInformOnly(LanguageManager.Instance.GetValue(1009004), false);
            _btnUnlock.interactable = false;
            InvokeUnlockSuccessHandle();
            HideByAnim();
        }
    }
    private void HideByAnim()
    {
        // Only plays the out clip; Hide is called by the event bound to that clip in Init.
        _anim.Play(ANIM_NAME_OUT);
    }
}
