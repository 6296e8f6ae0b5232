using System.Collections.Generic;

/// <summary>
/// The gun types a level lets in; without HaveAstrict every gun may enter.
/// </summary>
public class GunAstrictConfig
{
    public bool HaveAstrict;
    public List<GunType> ListGunType = new List<GunType>();
}
