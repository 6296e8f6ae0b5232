/// <summary>
/// One level row of Content.json; the text fields are LanguageManager ids.
/// </summary>
public class LevelContent
{
    public int Id;
    public int MapPointId;
    public int TitleId;
    public int SummaryId;
    public int WarnId;
    public int Detailed;
    public int PlayerLvAstrict;
    public int DropMoney;
    public int Exp;
    public int CostEnery;
    public GunAstrictConfig GunAstrictConfig;
}
