/// <summary>
/// Coins and fragments paid to unlock a gun, sight or muzzle part.
/// </summary>
public class UnlockCondition
{
    public int CostMoney;
    public int CostFragment;
}
