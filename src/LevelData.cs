using Newtonsoft.Json;

/// <summary>
/// The saved state of one level.
/// </summary>
public class LevelData
{
    public int LevelId;
    public bool Unlock;
    public bool Finished;

    [JsonIgnore]
    public LevelContent LevelContent
    {
        get { return ContentManager.Instance.DicLevelContents[LevelId]; }
    }
}
