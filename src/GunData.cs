using Newtonsoft.Json;

/// <summary>
/// The saved state of one gun: unlocked or not, and the sight and muzzle part it has equipped.
/// </summary>
public class GunData
{
    public int GunId;
    public bool Unlock;
    public bool HaveEuipSight;
    public bool HaveEquipMuzzleParts;
    public int EquipSightId;
    public int EquipMuzzlePartsId;

    /// <summary> Locked, and the player has the coins and fragments it costs. </summary>
    [JsonIgnore]
    public bool CanUnlock
    {
        get
        {
            GunContent content = GetGunContent();
            return !Unlock && SaveDataManager.Instance.HaveEnough(content.UnlockCondition, content.FragmentItemId);
        }
    }

    [JsonIgnore]
    public bool CanEquipSight
    {
        get { return GetGunContent().CanEquipSight; }
    }

    [JsonIgnore]
    public bool CanEquipMuzzleParts
    {
        get { return GetGunContent().CanEquipMuzzleParts; }
    }

    public GunContent GetGunContent()
    {
        return ContentManager.Instance.DicGunContents[GunId];
    }
}
