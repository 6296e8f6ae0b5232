using Newtonsoft.Json;

/// <summary>
/// The saved state of one sight.
/// </summary>
public class SightData
{
    public int SightId;
    public bool Unlock;

    /// <summary> Locked, and the player has the coins and fragments it costs. </summary>
    [JsonIgnore]
    public bool CanUnlock
    {
        get
        {
            SightingContent content = ContentManager.Instance.DicSightingContents[SightId];
            return !Unlock && SaveDataManager.Instance.HaveEnough(content.UnlockCondition, content.FragmentItemId);
        }
    }
}
