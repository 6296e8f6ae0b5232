using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved state and the rules that change it: coins, energy and its recovery over real
/// time, experience, unlocks, levels, activeness and the random store. Every change is written at
/// once to a JSON file in Application.persistentDataPath.
/// </summary>
public class SaveDataManager : BaseSinglton<SaveDataManager>
{
    public delegate void OnValueChangeEventHandle();

    private const string SAVE_FILE_NAME = "SaveData.json";

    /// <summary> 体力上限，SelectLevelDialog 显示为 x/5 </summary>
    public const int MAX_ENERGY = 5;
    /// <summary> 每恢复一点体力的秒数 </summary>
    private const int ENERGY_RECOVERY_SECONDS = 600;
    private const int EXP_PER_PLAYER_LV = 100;
    private const int ACTIVENESS_PER_LEVEL = 40;
    private const int ACTIVENESS_FULL = 100;
    /// <summary> 活跃度满一次奖励的战利品箱 </summary>
    private const int ACTIVENESS_LOOT_BOX_ITEM_ID = 3001001;
    private const int STORE_ITEM_COUNT = 4;
    private const int STORE_REFRESH_SECONDS = 4 * 60 * 60;

    private const int START_MONEY = 1000;
    private const int START_GUN_ID = 1001;
    private const int START_FRAGMENT_ITEM_ID = 2001002;
    private const int START_FRAGMENT_COUNT = 10;

    public event OnValueChangeEventHandle OnMoneyValueChangeEvent;
    public event OnValueChangeEventHandle OnEnergyValueChangeEvent;
    /// <summary> Raised once for every activeness bar filled by a settlement. </summary>
    public event OnValueChangeEventHandle OnActivenessFullEvent;
    public event OnValueChangeEventHandle OnRandomStoreRefreshEvent;

    private SaveData _data;
    private System.Random _random = new System.Random();

    #region Property

    public SaveData Data
    {
        get { return _data; }
    }

    public int Money
    {
        get { return _data.Money; }
    }

    public int Energy
    {
        get { return _data.Energy; }
    }

    public bool IsFullEnergy
    {
        get { return _data.Energy >= MAX_ENERGY; }
    }

    public int PlayerLv
    {
        get { return 1 + _data.Exp / EXP_PER_PLAYER_LV; }
    }

    public int CurUseGunId
    {
        get { return _data.CurUseGunId; }
    }

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); }
    }

    #endregion

    /// <summary>
    /// Loads the save file, or starts a new player's save when there is none.
    /// </summary>
    public void Init()
    {
        if (File.Exists(SavePath))
        {
            _data = JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(SavePath));
            return;
        }
        _data = new SaveData();
        _data.Money = START_MONEY;
        _data.Energy = MAX_ENERGY;
        _data.LastEnergyRecoveryTicks = DateTime.UtcNow.Ticks;
        _data.CurUseGunId = START_GUN_ID;
        FindGunData(START_GUN_ID).Unlock = true;
        FindItemData(START_FRAGMENT_ITEM_ID).Count = START_FRAGMENT_COUNT;
        GetLevelDataList()[0].Unlock = true;
        Save();
    }

    private void Save()
    {
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(_data, Formatting.Indented));
    }

    #region Money

    public void AddMoney(int count)
    {
        _data.Money += count;
        Save();
        if (OnMoneyValueChangeEvent != null)
        {
            OnMoneyValueChangeEvent();
        }
    }

    public void CutMoney(int count)
    {
        AddMoney(-count);
    }

    #endregion

    #region Energy

    public void AddEnergy(int count)
    {
        _data.Energy += count;
        Save();
        if (OnEnergyValueChangeEvent != null)
        {
            OnEnergyValueChangeEvent();
        }
    }

    /// <summary>
    /// Spends energy; leaving a full bar starts the recovery clock from now.
    /// </summary>
    public void CutEnergy(int count)
    {
        if (IsFullEnergy)
        {
            _data.LastEnergyRecoveryTicks = DateTime.UtcNow.Ticks;
        }
        AddEnergy(-count);
    }

    /// <summary>
    /// Gives back one energy for every full recovery interval passed since the last one, time away
    /// included, up to the cap.
    /// </summary>
    public void CheckEnergyRecovery()
    {
        if (IsFullEnergy)
        {
            return;
        }
        long interval = TimeSpan.TicksPerSecond * ENERGY_RECOVERY_SECONDS;
        long times = (DateTime.UtcNow.Ticks - _data.LastEnergyRecoveryTicks) / interval;
        if (times <= 0)
        {
            return;
        }
        _data.LastEnergyRecoveryTicks += times * interval;
        AddEnergy((int)Math.Min(times, MAX_ENERGY - _data.Energy));
    }

    /// <summary>
    /// Seconds until the next energy comes back; false when the energy is full.
    /// </summary>
    public bool TryGetNextRecoveryEnergyCutDownTime(out int seconds)
    {
        CheckEnergyRecovery();
        if (IsFullEnergy)
        {
            seconds = 0;
            return false;
        }
        long left = _data.LastEnergyRecoveryTicks + TimeSpan.TicksPerSecond * ENERGY_RECOVERY_SECONDS - DateTime.UtcNow.Ticks;
        seconds = (int)Math.Ceiling((double)left / TimeSpan.TicksPerSecond);
        return true;
    }

    #endregion

    #region Items and unlocks

    /// <summary>
    /// The record of the item, added with Count 0 when the player has none.
    /// </summary>
    public ItemData FindItemData(int itemId)
    {
        ItemData itemData = _data.ItemDatas.Find(x => x.ItemId == itemId);
        if (itemData == null)
        {
            itemData = new ItemData();
            itemData.ItemId = itemId;
            _data.ItemDatas.Add(itemData);
        }
        return itemData;
    }

    public GunData FindGunData(int gunId)
    {
        GunData gunData = _data.GunDatas.Find(x => x.GunId == gunId);
        if (gunData == null)
        {
            gunData = new GunData();
            gunData.GunId = gunId;
            _data.GunDatas.Add(gunData);
        }
        return gunData;
    }

    public SightData FindSightData(int sightId)
    {
        SightData sightData = _data.SightDatas.Find(x => x.SightId == sightId);
        if (sightData == null)
        {
            sightData = new SightData();
            sightData.SightId = sightId;
            _data.SightDatas.Add(sightData);
        }
        return sightData;
    }

    public MuzzlePartsData FindMuzzlePartsData(int muzzlePartsId)
    {
        MuzzlePartsData muzzlePartsData = _data.MuzzlePartsDatas.Find(x => x.MuzzlePartsId == muzzlePartsId);
        if (muzzlePartsData == null)
        {
            muzzlePartsData = new MuzzlePartsData();
            muzzlePartsData.MuzzlePartsId = muzzlePartsId;
            _data.MuzzlePartsDatas.Add(muzzlePartsData);
        }
        return muzzlePartsData;
    }

    /// <summary> The unlocked guns, in the content's order. </summary>
    public List<GunData> GetUnlockGunDataList()
    {
        List<GunData> list = new List<GunData>();
        foreach (int gunId in ContentManager.Instance.DicGunContents.Keys)
        {
            GunData gunData = FindGunData(gunId);
            if (gunData.Unlock)
            {
                list.Add(gunData);
            }
        }
        return list;
    }

    /// <summary>
    /// Whether the player has the coins and fragments of the condition (the CanUnlock of the data
    /// classes).
    /// </summary>
    public bool HaveEnough(UnlockCondition condition, int fragmentItemId)
    {
        return Money >= condition.CostMoney && FindItemData(fragmentItemId).Count >= condition.CostFragment;
    }

    public void CostUnlockGun(int gunId)
    {
        GunContent content = ContentManager.Instance.DicGunContents[gunId];
        FindGunData(gunId).Unlock = true;
        CostUnlockCondition(content.UnlockCondition, content.FragmentItemId);
    }

    public void CostUnlockSight(int sightId)
    {
        SightingContent content = ContentManager.Instance.DicSightingContents[sightId];
        FindSightData(sightId).Unlock = true;
        CostUnlockCondition(content.UnlockCondition, content.FragmentItemId);
    }

    public void CostUnlockMuzzleParts(int muzzlePartsId)
    {
        MuzzlePartsContent content = ContentManager.Instance.DicMuzzlePartsContents[muzzlePartsId];
        FindMuzzlePartsData(muzzlePartsId).Unlock = true;
        CostUnlockCondition(content.UnlockCondition, content.FragmentItemId);
    }

    /// <summary> Takes the fragments, then the coins (which saves and raises the money event). </summary>
    private void CostUnlockCondition(UnlockCondition condition, int fragmentItemId)
    {
        FindItemData(fragmentItemId).Count -= condition.CostFragment;
        CutMoney(condition.CostMoney);
    }

    public void EquipSight(int gunId, int sightId)
    {
        GunData gunData = FindGunData(gunId);
        gunData.HaveEuipSight = true;
        gunData.EquipSightId = sightId;
        Save();
    }

    public void EquipMuzzleParts(int gunId, int muzzlePartsId)
    {
        GunData gunData = FindGunData(gunId);
        gunData.HaveEquipMuzzleParts = true;
        gunData.EquipMuzzlePartsId = muzzlePartsId;
        Save();
    }

    public void SetCurUseGun(int gunId)
    {
        _data.CurUseGunId = gunId;
        Save();
    }

    #endregion

    #region Levels and activeness

    /// <summary> Every level, in the content's (id) order. </summary>
    public List<LevelData> GetLevelDataList()
    {
        List<LevelData> list = new List<LevelData>();
        foreach (int levelId in ContentManager.Instance.DicLevelContents.Keys)
        {
            LevelData levelData = _data.LevelDatas.Find(x => x.LevelId == levelId);
            if (levelData == null)
            {
                levelData = new LevelData();
                levelData.LevelId = levelId;
                _data.LevelDatas.Add(levelData);
            }
            list.Add(levelData);
        }
        return list;
    }

    /// <summary>
    /// A success pays the level's coins and experience, finishes it, unlocks the next one and adds
    /// activeness: each full bar gives a loot box and raises OnActivenessFullEvent once. A failure
    /// changes nothing.
    /// </summary>
    public void SettleLevel(bool success, int levelId)
    {
        if (!success)
        {
            return;
        }
        LevelContent content = ContentManager.Instance.DicLevelContents[levelId];
        List<LevelData> levelDatas = GetLevelDataList();
        int index = levelDatas.FindIndex(x => x.LevelId == levelId);
        levelDatas[index].Finished = true;
        if (index + 1 < levelDatas.Count)
        {
            levelDatas[index + 1].Unlock = true;
        }
        _data.Exp += content.Exp;

        int fullTimes = 0;
        _data.Activeness += ACTIVENESS_PER_LEVEL;
        while (_data.Activeness >= ACTIVENESS_FULL)
        {
            _data.Activeness -= ACTIVENESS_FULL;
            FindItemData(ACTIVENESS_LOOT_BOX_ITEM_ID).Count++;
            fullTimes++;
        }
        AddMoney(content.DropMoney);

        for (int i = 0; i < fullTimes; i++)
        {
            if (OnActivenessFullEvent != null)
            {
                OnActivenessFullEvent();
            }
        }
    }

    /// <summary> How full the current activeness bar is, 0 to 1. </summary>
    public float GetActivenessPercent()
    {
        return (float)_data.Activeness / ACTIVENESS_FULL;
    }

    #endregion

    #region RandomStore

    /// <summary> Seconds left until the store's offers reset (0 or below: due). </summary>
    public float GetNextRefreshTime()
    {
        return (float)TimeSpan.FromTicks(_data.NextStoreRefreshTicks - DateTime.UtcNow.Ticks).TotalSeconds;
    }

    /// <summary> Refreshes the offers when the reset is due or there are none. </summary>
    public void CheckRandomStore()
    {
        if (GetNextRefreshTime() <= 0 || _data.RandomStoreItemDatas.Count == 0)
        {
            RefreshRandomStoreItem();
        }
    }

    /// <summary>
    /// Draws new offers from the items sold in the store (Price above 0), each at most once, and
    /// sets the next reset time.
    /// </summary>
    public void RefreshRandomStoreItem()
    {
        List<ItemContent> sellList = new List<ItemContent>();
        foreach (ItemContent itemContent in ContentManager.Instance.DicItemContents.Values)
        {
            if (itemContent.Price > 0)
            {
                sellList.Add(itemContent);
            }
        }
        _data.RandomStoreItemDatas.Clear();
        for (int i = 0; i < STORE_ITEM_COUNT && sellList.Count > 0; i++)
        {
            int index = _random.Next(sellList.Count);
            RandomStoreItemData storeItemData = new RandomStoreItemData();
            storeItemData.ItemId = sellList[index].Id;
            storeItemData.Count = sellList[index].StoreCount;
            storeItemData.Price = sellList[index].Price;
            _data.RandomStoreItemDatas.Add(storeItemData);
            sellList.RemoveAt(index);
        }
        _data.NextStoreRefreshTicks = DateTime.UtcNow.Ticks + TimeSpan.TicksPerSecond * STORE_REFRESH_SECONDS;
        Save();
        if (OnRandomStoreRefreshEvent != null)
        {
            OnRandomStoreRefreshEvent();
        }
    }

    /// <summary>
    /// Pays the offer's price and adds its items; false when it is already sold or coins are short.
    /// </summary>
    public bool BuyRandomStoreItem(RandomStoreItemData data)
    {
        if (data.Sold || Money < data.Price)
        {
            return false;
        }
        data.Sold = true;
        FindItemData(data.ItemId).Count += data.Count;
        CutMoney(data.Price);
        return true;
    }

    #endregion
}
