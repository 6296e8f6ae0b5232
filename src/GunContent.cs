/// <summary>
/// One gun row of Content.json.
/// </summary>
public class GunContent
{
    public int Id;
    public int NameId;
    public GunType GunType;
    public string ExhibitionIcon;
    public UnlockCondition UnlockCondition;
    public int FragmentItemId;
    public string PrefabPath;
    public bool CanEquipSight;
    public bool CanEquipMuzzleParts;
}
