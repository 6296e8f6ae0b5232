/// <summary>
/// Kind of a gun; a level's GunAstrictConfig lists the kinds it lets in.
/// </summary>
public enum GunType
{
    Rifle,
    Shotgun,
}
