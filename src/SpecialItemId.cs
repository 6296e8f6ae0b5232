/// <summary>
/// Names of the things the player holds that are not items: coins and energy.
/// </summary>
public static class SpecialItemId
{
    private const int MONEY_NAME_ID = 1101001;
    private const int ENERGY_NAME_ID = 1101002;

    public static string MoneyName
    {
        get { return LanguageManager.Instance.GetValue(MONEY_NAME_ID); }
    }

    public static string EnergyName
    {
        get { return LanguageManager.Instance.GetValue(ENERGY_NAME_ID); }
    }
}
