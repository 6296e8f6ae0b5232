/// <summary>
/// 可复用组件类型
/// </summary>
public enum UIComType
{
    /// <summary>
    /// UIContent.GetComPath maps each value to a prefab, and UIManager keeps one pool per value.
    /// </summary>
    MessageItem,
    GetPartsComponet,
    GunComponet,
    MuzzlePartsComponet,
    SightComponet,
    LevelItem,
    GunSelectItem,
    StoreCardItem,
    HitInfoItem,
    HpBarItem,
}
