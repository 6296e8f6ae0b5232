using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The level select opened from the main menu, entering a level, its HUD and the pause window.
/// </summary>
public class LevelTests
{
    private const string ITEMS = "SelectLevelPanel/LevelItemsList/Viewport/Content/";
    private const string INFO = "SelectLevelPanel/LevelInfo/";
    private const string PAUSE = "PauseWindowPanel/BottomMenu/";
    private const string SURE = "MakeSureWindowPanel/Window/BtnSure";

    /// <summary>
    /// Waits half a second after the click so the list has placed its items before a test reads
    /// them.
    /// </summary>
    private static void OpenSelectLevel()
    {
        TestGame.Click("MainMenuPanel/BtnStart");
        TestGame.Wait(0.5f);
    }

    /// <summary> Level ids of the items shown, and the number of items the list holds. </summary>
    private static string ItemsInView(out int itemCount)
    {
        Transform content = TestGame.Find(ITEMS.TrimEnd('/'));
        itemCount = content.childCount;
        // Inactive children are pooled items out of view: they count in itemCount but not among
        // the names. The names are sorted so that order in the child list does not matter.
        return string.Join(",", Enumerable.Range(0, itemCount).Select(content.GetChild)
            .Where(x => x.gameObject.activeSelf).Select(x => x.name).OrderBy(x => x));
    }

    private static void EnterFirstLevel()
    {
        TestGame.Start();
        OpenSelectLevel();
        TestGame.Click(INFO + "ButtonList/BtnStart");
    }

    [Fact]
    public void FirstShowSelectsFirstOpenLevelAndShowsAgainAfterHide()
    {
        TestGame.Start();
        // Winning 4001 opens 4002, so the first open level, 4002, is selected rather than the
        // finished 4001.
        SaveDataManager.Instance.SettleLevel(true, 4001);
        int count;
        // The second pass reopens after Back and must select and place the items the same way,
        // with the item play-in run again.
        for (int i = 0; i < 2; i++)
        {
            OpenSelectLevel();
            Assert.Equal(4002, SelectLevelDialog.Instance.CurSelectLevelData.LevelId);
            Assert.Equal(LanguageManager.Instance.GetValue(1106002), TestGame.Txt(INFO + "TxtTitle"));
            // The camera is on level 4002's point; the point of 4004 is out of view.
            Assert.Equal("4001,4002,4003", ItemsInView(out count));
            Assert.True(TestGame.Active(ITEMS + "4002/StateSelect") && !TestGame.Active(ITEMS + "4001/StateSelect"));
            Assert.True(TestGame.Active(ITEMS + "4001/StateFinished") && TestGame.Active(ITEMS + "4003/StateLocked"));
            Assert.False(TestGame.Interactable(ITEMS + "4003"));
            Assert.True(SelectLevelDialog.Instance.LevelItemHadPlayIn);
            TestGame.Click("SelectLevelPanel/TopMenu/BtnBack");
            Assert.True(MainMenuDialog.Instance.IsVisible);
        }
    }

    [Fact]
    public void DraggingMovesItemsInAndOutOfViewThroughThePool()
    {
        TestGame.Start();
        OpenSelectLevel();
        int count;
        Assert.Equal("4001,4002,4003", ItemsInView(out count));
        // Dragging 720 pixels left brings 4004 in and pushes 4001 out, still with three item
        // objects.
        TestGame.Drag("SelectLevelPanel/LevelItemsList", -720, 0);
        Assert.Equal("4002,4003,4004", ItemsInView(out count));
        Assert.Equal(3, count);
        // After 540 more, only 4004 and 4005 are in view; the third object stays in the list,
        // inactive.
        TestGame.Drag("SelectLevelPanel/LevelItemsList", -540, 0);
        Assert.Equal("4004,4005", ItemsInView(out count));
        Assert.Equal(3, count);
        Assert.True(TestGame.Find(ITEMS + "4004").localPosition.x < 0 && TestGame.Find(ITEMS + "4005").localPosition.x > 0);
        // 1260 is the sum of the two earlier drags, so the view returns to where it started.
        TestGame.Drag("SelectLevelPanel/LevelItemsList", 1260, 0);
        Assert.Equal("4001,4002,4003", ItemsInView(out count));
    }

    [Fact]
    public void LevelsNeedingAHigherLevelOrAnotherGunTypeCannotBeEntered()
    {
        TestGame.Start();
        // Every level is unlocked, so only the player level or the gun type can block starting.
        SaveDataManager.Instance.GetLevelDataList().ForEach(x => x.Unlock = true);
        OpenSelectLevel();
        TestGame.Click(ITEMS + "4003");
        Assert.Equal(4003, SelectLevelDialog.Instance.CurSelectLevelData.LevelId);
        Assert.False(TestGame.Interactable(INFO + "ButtonList/BtnStart") || TestGame.Interactable(INFO + "ButtonList/BtnVideo"));
        // For 4003 the starting gun 1001 is greyed out in the gun list, which shows the gun-type
        // block.
        Assert.False(TestGame.Interactable("SelectLevelPanel/GunSelectSubDialog/GunList/1001"));
        TestGame.Click(ITEMS + "4002");
        Assert.True(TestGame.Interactable(INFO + "ButtonList/BtnStart") && TestGame.Interactable(INFO + "ButtonList/BtnVideo"));
        // 4004 is out of view at first and must be dragged in before it can be clicked.
        TestGame.Drag("SelectLevelPanel/LevelItemsList", -900, 0);
        TestGame.Click(ITEMS + "4004");
        Assert.False(TestGame.Interactable(INFO + "ButtonList/BtnStart") || TestGame.Interactable(INFO + "ButtonList/BtnVideo"));
        // For 4004 the player-level line shows, which marks the level block.
        Assert.True(TestGame.Active(INFO + "TxtPlayerLv"));
    }

    [Fact]
    public void StartSpendsEnergyAndShortEnergyOffersAFreeEntryByVideo()
    {
        EnterFirstLevel();
        Assert.Equal(4, SaveDataManager.Instance.Energy);
        Assert.True(GameDialog.Instance.IsVisible && !SelectLevelDialog.Instance.IsVisible);
        // With no sight equipped, the game shows the front sight. Equipping sight 2001 on gun 1001
        // in the loop switches the game to the sighting view.
        Assert.True(TestGame.Active("GamePanel/FrontSight") && !TestGame.Active("GamePanel/Sighting"));

        // Twice: the video button of a later tips dialog works again.
        for (int i = 0; i < 2; i++)
        {
            TestGame.Start();
            // This leaves too little energy to start, and the video entry spends none, so energy
            // stays 0.
            SaveDataManager.Instance.CutEnergy(5);
            SaveDataManager.Instance.EquipSight(1001, 2001);
            OpenSelectLevel();
            TestGame.Click(INFO + "ButtonList/BtnStart");
            Assert.True(NotEnoughTipsDialog.Instance.IsVisible && !GameDialog.Instance.IsVisible);
            TestGame.Click("NotEnoughTipsWindowPanel/Window/BtnVideo");
            TestGame.Wait(1);
            Assert.True(GameDialog.Instance.IsVisible && !NotEnoughTipsDialog.Instance.IsVisible);
            Assert.Equal(0, SaveDataManager.Instance.Energy);
            Assert.True(TestGame.Active("GamePanel/Sighting") && !TestGame.Active("GamePanel/FrontSight"));
        }
    }

    [Fact]
    public void PauseRestartsUntilNoneAreLeftAndGiveUpReturnsToTheMainMenu()
    {
        EnterFirstLevel();
        TestGame.Click("GamePanel/BtnPause");
        Assert.True(PauseDialog.Instance.IsVisible);
        // Pausing stops time and resuming restores it.
        Assert.Equal(0, Time.timeScale);
        TestGame.Click(PAUSE + "BtnNext");
        TestGame.Wait(1);
        Assert.False(PauseDialog.Instance.IsVisible);
        Assert.Equal(1, Time.timeScale);

        int times;
        for (int left = 2; left > 0; left--)
        {
            TestGame.Click("GamePanel/BtnPause");
            TestGame.Click(PAUSE + "BtnRestart");
            // The confirm text names how many restarts are left. Each confirmed restart lowers the
            // count by one, and at 0 the restart button is off.
            Assert.Contains(left.ToString(), TestGame.Txt("MakeSureWindowPanel/Window/Content/TxtInfo"));
            TestGame.Click(SURE);
            TestGame.Wait(1);
            Assert.True(GameDialog.Instance.IsVisible && !PauseDialog.Instance.IsVisible);
            LevelManager.Instance.CanRestartLevel(out times);
            Assert.Equal(left - 1, times);
        }
        TestGame.Click("GamePanel/BtnPause");
        Assert.False(TestGame.Interactable(PAUSE + "BtnRestart"));

        TestGame.Click(PAUSE + "BtnExit");
        TestGame.Click(SURE);
        TestGame.Wait(1);
        Assert.True(MainMenuDialog.Instance.IsVisible && !GameDialog.Instance.IsVisible);
        // Exiting from a paused game still leaves time running on the main menu.
        Assert.Equal(1, Time.timeScale);
    }

    /// <summary>
    /// Puts a new animal 10 units along the shoot camera's forward direction, which is straight
    /// under the crosshair. The tenth of a second of waiting lets the game check what the crosshair
    /// is on.
    /// </summary>
    private static GameObject PlaceAnimalUnderCrosshair(bool isLevelTarget)
    {
        Transform camera = CameraManageer.Instance.CameraShoot.Camera.transform;
        GameObject animal = Object.Instantiate(Resources.Load<GameObject>("Model/Animal/Animal01"));
        animal.transform.position = camera.position + camera.forward * 10;
        animal.GetComponent<AnimalAi>().IsLevelTarget = isLevelTarget;
        TestGame.Wait(0.1f);
        return animal;
    }

    [Fact]
    public void ShootTargetMarksOnlyALevelTargetUnderTheCrosshair()
    {
        EnterFirstLevel();
        Animation anim = TestGame.Find("GamePanel/ShootTarget").GetComponent<Animation>();
        GameObject other = PlaceAnimalUnderCrosshair(false);
        Assert.False(anim.isPlaying);
        // The first animal is hidden so that the next check sees only the new one.
        other.SetActive(false);
        GameObject target = PlaceAnimalUnderCrosshair(true);
        Assert.True(anim.isPlaying);
        Assert.Equal(1, TestGame.Find("GamePanel/ShootTarget").GetComponent<CanvasGroup>().alpha);

        // Straight from the target onto another animal: the marker goes.
        target.SetActive(false);
        PlaceAnimalUnderCrosshair(false);
        Assert.False(anim.isPlaying);
        // Alpha back at 0 shows the marker is hidden, not only its animation stopped.
        Assert.Equal(0, TestGame.Find("GamePanel/ShootTarget").GetComponent<CanvasGroup>().alpha);
    }
}
