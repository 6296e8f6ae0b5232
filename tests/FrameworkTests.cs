/*
 * Tests the dialog framework the way a player uses it. Each test starts the game with
 * TestGame.Start, clicks buttons by their slash-separated path from a panel root, and then checks
 * which dialogs are visible and what the save data and settings hold. TestGame.Wait lets time pass
 * so that steps which finish later are done before the asserts. A renamed node in a panel's tree
 * breaks the matching path string here.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// Paths of the options window. OPTION and LANGUAGE end in a slash so a child name can be
    /// appended; MUSIC names the toggle itself.
    /// </summary>
    private const string OPTION = "OptionsWindowPanel/Window/";
    private const string LANGUAGE = OPTION + "Content/OthersSettings/ItemLanguage/StateSelect/";
    private const string MUSIC = OPTION + "Content/AudioSettings/ItemMusic/ToggleMusic";

    [Fact]
    public void MainMenuButtonsOpenTheirDialogs()
    {
        TestGame.Start();
        Assert.True(MainMenuDialog.Instance.IsVisible);
        TestGame.Click("MainMenuPanel/BtnStart");
        Assert.True(SelectLevelDialog.Instance.IsVisible);
        Assert.False(MainMenuDialog.Instance.IsVisible);
        TestGame.Click("SelectLevelPanel/TopMenu/BtnBack");
        Assert.True(MainMenuDialog.Instance.IsVisible);

        TestGame.Click("MainMenuPanel/BtnRoom");
        Assert.True(RoomDialog.Instance.IsVisible);
        // The room, store and options are each reached from a fresh start rather than through a
        // back button, so every click is made from the main menu.
        TestGame.Start();
        TestGame.Click("MainMenuPanel/BtnStore");
        Assert.True(RandomStoreDialog.Instance.IsVisible);
        TestGame.Start();
        TestGame.Click("MainMenuPanel/BtnOptions");
        // Options opens on top of the main menu, which stays visible; the level select, by
        // contrast, hid it.
        Assert.True(OptionDialog.Instance.IsVisible);
        Assert.True(MainMenuDialog.Instance.IsVisible);
    }

    /// <summary>
    /// Counts the store cards under their list. The list is empty before the first Show, so the
    /// count is exactly what the dialog has built and not yet removed.
    /// </summary>
    private static int StoreCardsUnderCanvas()
    {
        return TestGame.Find("RandomStorePanel/Window/Content/Content/StoreCardItemList").childCount;
    }

    [Fact]
    public void ShowAndHideRunTheirHooksOnceAndRecycleTheComponents()
    {
        TestGame.Start();
        Assert.Equal(0, StoreCardsUnderCanvas());
        // Show is called twice while the dialog is open. The card count must still equal the
        // number of offers, one card each, so the second call must build nothing.
        RandomStoreDialog.Instance.Show();
        RandomStoreDialog.Instance.Show();
        int offers = SaveDataManager.Instance.Data.RandomStoreItemDatas.Count;
        Assert.True(offers > 0);
        Assert.Equal(offers, StoreCardsUnderCanvas());

        RandomStoreDialog.Instance.Hide();
        // Hide takes every card off the list.
        Assert.Equal(0, StoreCardsUnderCanvas());
        // A second AfterShow would have left a refresh subscription that builds cards again.
        SaveDataManager.Instance.RefreshRandomStoreItem();
        Assert.Equal(0, StoreCardsUnderCanvas());

        // A Show after Hide builds the cards again, the same count as before.
        RandomStoreDialog.Instance.Show();
        Assert.Equal(offers, StoreCardsUnderCanvas());
        RandomStoreDialog.Instance.Hide();
    }

    [Fact]
    public void OptionsSaveAppliesAndCloseDrops()
    {
        TestGame.Start();
        // The sound switch is turned off before the dialog opens, so the toggle reading false
        // proves the dialog loads the saved state on opening.
        PlayerPrefsTools.SetSoundSwitch(false);
        TestGame.Click("MainMenuPanel/BtnOptions");
        Toggle music = TestGame.Find(MUSIC).GetComponent<Toggle>();
        Assert.False(TestGame.Find(OPTION + "Content/AudioSettings/ItemSound/ToggleSound").GetComponent<Toggle>().isOn);
        Assert.Equal("简体中文", TestGame.Txt(LANGUAGE + "TxtState"));
        Assert.False(TestGame.Interactable(LANGUAGE + "BtnArrowL"));

        TestGame.Click(LANGUAGE + "BtnArrowR");
        // The second right click is made at the last choice, and the language stays at English; a
        // single click is enough to reach English, as the Save step further down shows.
        TestGame.Click(LANGUAGE + "BtnArrowR");
        Assert.Equal("English", TestGame.Txt(LANGUAGE + "TxtState"));
        Assert.False(TestGame.Interactable(LANGUAGE + "BtnArrowR"));
        Assert.True(TestGame.Interactable(LANGUAGE + "BtnArrowL"));
        TestGame.Click(MUSIC);
        // Close drops the edits: the language stays Chinese and music stays on even though the
        // toggle was flipped.
        TestGame.Click(OPTION + "BthClose");
        TestGame.Wait(1);
        Assert.False(OptionDialog.Instance.IsVisible);
        Assert.Equal(LanguageType.Chinese, LanguageManager.Instance.CurLanguageType);
        Assert.True(PlayerPrefsTools.MusicSwitchIsOn);

        TestGame.Click("MainMenuPanel/BtnOptions");
        // The toggle found at the first opening is read again, so the reopened dialog reuses the
        // same object. It shows the saved value, not the dropped edit.
        Assert.True(music.isOn);
        Assert.Equal("简体中文", TestGame.Txt(LANGUAGE + "TxtState"));
        TestGame.Click(LANGUAGE + "BtnArrowR");
        TestGame.Click(MUSIC);
        TestGame.Click(OPTION + "BtnSave");
        TestGame.Wait(1);
        Assert.Equal(LanguageType.English, LanguageManager.Instance.CurLanguageType);
        Assert.Equal("Start", TestGame.Txt("MainMenuPanel/BtnStart/TxtBth"));
        Assert.False(PlayerPrefsTools.MusicSwitchIsOn);

        TestGame.Click("MainMenuPanel/BtnOptions");
        Assert.False(music.isOn);
        // The title is compared with the current lookup of its id, so it must follow the newly
        // saved English.
        Assert.Equal(LanguageManager.Instance.GetValue(1003001), TestGame.Txt(OPTION + "TxtTitle"));
        TestGame.Click(LANGUAGE + "BtnArrowL");
        TestGame.Click(LANGUAGE + "BtnArrowL");
        Assert.False(TestGame.Interactable(LANGUAGE + "BtnArrowL"));
        TestGame.Click(OPTION + "BtnSave");
        TestGame.Wait(1);
        Assert.Equal(LanguageType.Chinese, LanguageManager.Instance.CurLanguageType);
    }

    [Fact]
    public void MakeSureRunsTheCallbackOnlyOnSure()
    {
        TestGame.Start();
        int sure = 0;
        MakeSureDialog.Instance.ShowTips("?", () => { sure++; });
        TestGame.Click("MakeSureWindowPanel/Window/BthClose");
        Assert.False(MakeSureDialog.Instance.IsVisible);
        // A fresh callback is passed. A count of exactly 1 shows that the first callback, whose
        // dialog was closed, was not kept and run on Sure as well.
        MakeSureDialog.Instance.ShowTips("?", () => { sure++; });
        TestGame.Click("MakeSureWindowPanel/Window/BtnSure");
        Assert.False(MakeSureDialog.Instance.IsVisible);
        Assert.Equal(1, sure);
    }
}
