/// <summary>
/// One muzzle part row of Content.json.
/// </summary>
public class MuzzlePartsContent
{
    public int Id;
    public int NameId;
    public int FragmentItemId;
    public UnlockCondition UnlockCondition;
    public string PrefabPath;
    public string TexturePath;
}
