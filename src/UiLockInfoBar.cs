/*
 * Shows or hides the unlock-cost bar for a locked gun, muzzle part or sight. For an item that is
 * already unlocked, each ShowLockInfo overload hides the whole bar. Otherwise it reads the item's
 * money and fragment costs from its content record and compares them with the player's money and
 * fragment count. It then passes both costs and both results to ShowInfo. HideLockInfo only fades
 * the bar to alpha 0 and leaves its GameObject active; ShowInfo restores alpha 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLockInfoBar
{
    GameObject _obj;
    Transform _root;
    Text _txtTitle;
    Text _txtPrice;
    Text _txtParts;
    GameObject _priceInfo;
    GameObject _partsInfo;
    CanvasGroup _canvasGroup;

    public UiLockInfoBar(Transform root)
    {
        _root = root;

        Init();
    }

    /// <summary>
    /// _priceInfo and _partsInfo are the GameObjects of the same widgets as _txtPrice and
    /// _txtParts, kept so each row can be toggled.
    /// </summary>
    void Init()
    {
        _obj = _root.gameObject;
        _txtTitle = _root.Find("TxtName").GetComponent<Text>();
        _txtPrice = _root.Find("UnlockedList/TxtPrice").GetComponent<Text>();
        _txtParts = _root.Find("UnlockedList/TxtParts").GetComponent<Text>();
        _priceInfo = _root.Find("UnlockedList/TxtPrice").gameObject;
        _partsInfo = _root.Find("UnlockedList/TxtParts").gameObject;
        _canvasGroup = _root.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// An unlocked item deactivates the bar and returns early, so its texts and colors are left as
    /// they were.
    /// </summary>
    public void ShowLockInfo(GunData gunData)
    {
        if (gunData.Unlock == true)
        {
            _obj.SetActive(false);
            return;
        }

        _obj.SetActive(true);

        GunContent gunContent = UtilsTools.FindGunContent(gunData.GunId);

        int costMoney = gunContent.UnlockCondition.CostMoney;
        int costFragment = gunContent.UnlockCondition.CostFragment;
        int curMoney = SaveDataManager.Instance.Money;
        int curFragment = SaveDataManager.Instance.FindItemData(gunContent.FragmentItemId).Count;
        // Both flags use >=, so holding exactly the cost counts as enough.
        ShowInfo(costMoney, costFragment, curMoney >= costMoney, curFragment >= costFragment);

    }

    public void ShowLockInfo(MuzzlePartsData muzzlePartsData)
    {
        if (muzzlePartsData.Unlock == true)
        {
            _obj.SetActive(false);
            return;
        }


        _obj.SetActive(true);


        MuzzlePartsContent content = UtilsTools.FindMuzzlePartsContent(muzzlePartsData.MuzzlePartsId);
        int costMoney = content.UnlockCondition.CostMoney;
        int costFragment = content.UnlockCondition.CostFragment;
        int curMoney = SaveDataManager.Instance.Money;
        int curFragment = SaveDataManager.Instance.FindItemData(content.FragmentItemId).Count;
        ShowInfo(costMoney, costFragment, curMoney >= costMoney, curFragment >= costFragment);
    }

    public void ShowLockInfo(SightData sightData)
    {
        if (sightData.Unlock == true)
        {
            _obj.SetActive(false);
            return;
        }


        _obj.SetActive(true);

        SightingContent content = UtilsTools.FindSightingContent(sightData.SightId);
        int costMoney = content.UnlockCondition.CostMoney;
        int costFragment = content.UnlockCondition.CostFragment;
        int curMoney = SaveDataManager.Instance.Money;
        int curFragment = SaveDataManager.Instance.FindItemData(content.FragmentItemId).Count;
        ShowInfo(costMoney, costFragment,
            curMoney >= costMoney, curFragment >= costFragment);
    }

    /// <summary>
    /// 显示解锁条件
    /// </summary>
    /// <param name="price">金额</param>
    /// <param name="parts">配件数量</param>
    public void ShowInfo(int price, int parts , bool enoughMoney, bool enoughParts)
    {
        _canvasGroup.alpha = 1;

        _txtTitle.text = LanguageManager.Instance.GetValue(1007010);

        if (price == 0)
        {
            _priceInfo.SetActive(false);
        }
        else
        {
            if (enoughMoney == true)
            {
                _txtPrice.color = Color.white;
            }
            else
            {
                _txtPrice.color = Color.red;
            }

            _priceInfo.SetActive(true);
            _txtPrice.text = price.ToString();
        }

        if (parts == 0)
        {
            _partsInfo.SetActive(false);
        }
        else
        {
            if (enoughParts == true)
            {
                _txtParts.color = Color.white;
            }
            else
            {
                _txtParts.color = Color.red;
            }

            _partsInfo.SetActive(true);
            _txtParts.text = parts.ToString();
        }
    }

    /// <summary>
    /// Only the CanvasGroup alpha changes; the GameObject and texts stay as they are, so the next
    /// ShowInfo makes the bar visible again.
    /// </summary>
    public void HideLockInfo()
    {
        _canvasGroup.alpha = 0;
    }
}
