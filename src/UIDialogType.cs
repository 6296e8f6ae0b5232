/// <summary>
/// 面板类型
/// </summary>
public enum UIDialogType
{
    /// <summary>
    /// Values are implicit, counting from 0 in declaration order, so inserting a member shifts
    /// every value after it.
    /// </summary>
    Curtain,
    Inform,
    Game,
    MainMenu,
    Settle,
    LootBox,
    Option,
    MakeSure,
    GetParts,
    Room,
    Upgrade,
    UnlockItem,
    SelectLevel,
    Fail,
    Pause,
    RandomStore,
    BuyItemChcek,
    NotEnough,
    Recharge,
    HitInfo,
    AboutUs,
}
