using System.Collections.Generic;

/// <summary>
/// Everything kept between runs, written as JSON by SaveDataManager. Times are DateTime ticks (UTC).
/// </summary>
public class SaveData
{
    public int Money;
    public int Energy;
    /// <summary> When the energy last came back (or the recovery clock started). </summary>
    public long LastEnergyRecoveryTicks;
    public int Exp;
    /// <summary> Activeness of the current bar, below a full bar. </summary>
    public int Activeness;
    public int CurUseGunId;
    public long NextStoreRefreshTicks;
    public List<GunData> GunDatas = new List<GunData>();
    public List<SightData> SightDatas = new List<SightData>();
    public List<MuzzlePartsData> MuzzlePartsDatas = new List<MuzzlePartsData>();
    public List<ItemData> ItemDatas = new List<ItemData>();
    public List<LevelData> LevelDatas = new List<LevelData>();
    public List<RandomStoreItemData> RandomStoreItemDatas = new List<RandomStoreItemData>();
}
