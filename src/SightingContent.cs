/// <summary>
/// One sight row of Content.json.
/// </summary>
public class SightingContent
{
    public int Id;
    public int NameId;
    public int FragmentItemId;
    public UnlockCondition UnlockCondition;
    public string PrefabPath;
    public string TexturePath;
}
