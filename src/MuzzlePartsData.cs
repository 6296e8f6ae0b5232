using Newtonsoft.Json;

/// <summary>
/// The saved state of one muzzle part.
/// </summary>
public class MuzzlePartsData
{
    public int MuzzlePartsId;
    public bool Unlock;

    /// <summary> Locked, and the player has the coins and fragments it costs. </summary>
    [JsonIgnore]
    public bool CanUnlock
    {
        get
        {
            MuzzlePartsContent content = ContentManager.Instance.DicMuzzlePartsContents[MuzzlePartsId];
            return !Unlock && SaveDataManager.Instance.HaveEnough(content.UnlockCondition, content.FragmentItemId);
        }
    }
}
