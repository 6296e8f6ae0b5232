/*
 * Checks the language tables: lookups by text id in each language, a chosen language that survives
 * Init, an unknown id that fails with the id in its message, and every text id the content tables
 * use existing in both languages. xUnit builds a new instance of the class for each test, so
 * StartFresh runs before every one of them.
 */
using System;
using Xunit;

public class LanguageTests
{
    public LanguageTests()
    {
        TestGame.StartFresh();
    }

    [Fact]
    public void SwitchedLanguageIsUsedAndKept()
    {
        Assert.Equal("设置", LanguageManager.Instance.GetValue(1003001));
        LanguageManager.Instance.ChangeLanguageType(LanguageType.English);
        Assert.Equal("Options", LanguageManager.Instance.GetValue(1003001));
        // Init after the change still reports English, so the choice is stored and read back, not
        // only held in memory.
        LanguageManager.Instance.Init();
        Assert.Equal(LanguageType.English, LanguageManager.Instance.CurLanguageType);
        // Both arguments are filled into the text's placeholders, the count first and then the
        // money name.
        Assert.Equal("Got 200 Coins", LanguageManager.Instance.GetValueToFormat(1017002, "200", SpecialItemId.MoneyName));
    }

    [Fact]
    public void UnknownIdThrowsNamingIt()
    {
        Exception e = Assert.ThrowsAny<Exception>(() => LanguageManager.Instance.GetValue(1234567));
        Assert.Contains("1234567", e.Message);
    }

    [Fact]
    public void EveryContentTextHasBothLanguages()
    {
        ContentManager content = ContentManager.Instance;
        foreach (LanguageType type in new[] { LanguageType.Chinese, LanguageType.English })
        {
            LanguageManager.Instance.ChangeLanguageType(type);
            // The lookups are made only for their throw on a missing id; nothing else is asserted.
            foreach (GunContent row in content.DicGunContents.Values) LanguageManager.Instance.GetValue(row.NameId);
            foreach (SightingContent row in content.DicSightingContents.Values) LanguageManager.Instance.GetValue(row.NameId);
            foreach (MuzzlePartsContent row in content.DicMuzzlePartsContents.Values) LanguageManager.Instance.GetValue(row.NameId);
            foreach (ItemContent row in content.DicItemContents.Values) LanguageManager.Instance.GetValue(row.NameId);
            foreach (LevelContent row in content.DicLevelContents.Values)
            {
                LanguageManager.Instance.GetValue(row.TitleId);
                LanguageManager.Instance.GetValue(row.SummaryId);
                LanguageManager.Instance.GetValue(row.WarnId);
                LanguageManager.Instance.GetValue(row.Detailed);
                // Each level's map point must also exist in the map point table.
                Assert.True(content.DicMapPointContents.ContainsKey(row.MapPointId));
            }
        }
    }
}
