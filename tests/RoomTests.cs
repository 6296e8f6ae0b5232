using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The weapon room opened from the main menu: previews, unlocking, equipping, the 3D preview and
/// the store button.
/// </summary>
public class RoomTests
{
    private const string ROOM = "RoomPanel/Window/";
    private const string BTNS = ROOM + "InteractiveInfo/";
    private const string GUNS = ROOM + "ItemList/GunSubDialog/Viewport/Content/";
    private const string SIGHTS = ROOM + "ItemList/SightSubDialog/Viewport/Content/";

    private static void OpenRoom()
    {
        TestGame.Start();
        TestGame.Click("MainMenuPanel/BtnRoom");
        TestGame.Wait(0.5f);
    }

    /// <summary>
    /// Finds the scene root that has UiRoomModelShow and returns its GunModelPos child. The
    /// preview's gun model is that child's first child; First throws if no such root exists.
    /// </summary>
    private static Transform GunModelPos()
    {
        GameObject show = StandInPlayer.RootObjects.First(x => x.GetComponent<UiRoomModelShow>() != null);
        return show.transform.Find("GunModelPos");
    }

    [Fact]
    public void LockedGunShowsItsCostAndUnlocksOnlyWhenPaid()
    {
        OpenRoom();
        // A new player has gun 1001 equipped and gun 1003 locked. An owned gun shows Use and
        // Upgrade, and Buy is hidden.
        Assert.True(TestGame.Active(GUNS + "1001/StateEquiped"));
        Assert.True(TestGame.Active(GUNS + "1003/StateLocked"));
        Assert.True(TestGame.Active(BTNS + "BtnUse") && TestGame.Active(BTNS + "BtnUpgrade") && !TestGame.Active(BTNS + "BtnBuy"));

        // A new player has the coins and fragments for gun 1002 but not for gun 1003.
        TestGame.Click(GUNS + "1002");
        // The light on Buy marks an unlock the player can already pay for.
        Assert.True(TestGame.Active(BTNS + "BtnBuy/LightTips"));
        TestGame.Click(GUNS + "1003");
        Assert.True(TestGame.Active(ROOM + "StateUnlocked"));
        Assert.Equal("3000", TestGame.Txt(ROOM + "StateUnlocked/UnlockedList/TxtPrice"));
        // The red fragments line marks the fragments the player is short of.
        Assert.Equal(Color.red, TestGame.Find(ROOM + "StateUnlocked/UnlockedList/TxtParts").GetComponent<Text>().color);
        Assert.True(TestGame.Active(BTNS + "BtnBuy") && !TestGame.Active(BTNS + "BtnUse") && !TestGame.Active(BTNS + "BtnBuy/LightTips"));

        TestGame.Click(BTNS + "BtnBuy");
        TestGame.Click("UnlockItemWindowPanel/Window/BtnUnlock");
        // With too little to pay, the gun stays locked and the player's 1000 coins are untouched;
        // the unlock window stays open for the second try.
        Assert.False(SaveDataManager.Instance.FindGunData(1003).Unlock);
        Assert.Equal(1000, SaveDataManager.Instance.Money);

        SaveDataManager.Instance.AddMoney(2000);
        SaveDataManager.Instance.FindItemData(2001003).Count += 20;
        TestGame.Click("UnlockItemWindowPanel/Window/BtnUnlock");
        TestGame.Wait(1);
        Assert.True(SaveDataManager.Instance.FindGunData(1003).Unlock);
        // Coins and fragments both drop to 0, so the unlock took the full price and every fragment
        // held.
        Assert.Equal(0, SaveDataManager.Instance.FindItemData(2001003).Count);
        Assert.Equal("0", TestGame.Txt("RoomPanel/TopMenu/BtnMoney/TxtMoney"));
        Assert.False(TestGame.Active(GUNS + "1003/StateLocked"));
        Assert.True(TestGame.Active(BTNS + "BtnUse") && TestGame.Active(BTNS + "BtnUpgrade") && !TestGame.Active(BTNS + "BtnBuy"));
        Assert.Equal("装备", TestGame.Txt(BTNS + "BtnUse/TxtBth"));

        // Use equips the gun: the label changes and the equipped marker moves from 1001 to 1003.
        TestGame.Click(BTNS + "BtnUse");
        Assert.Equal(1003, SaveDataManager.Instance.CurUseGunId);
        Assert.Equal("已装备", TestGame.Txt(BTNS + "BtnUse/TxtBth"));
        Assert.True(TestGame.Active(GUNS + "1003/StateEquiped") && !TestGame.Active(GUNS + "1001/StateEquiped"));
    }

    [Fact]
    public void SightTriedOnAGunThatTakesNoneShowsTheNoticeAndKeepsTheGun()
    {
        OpenRoom();
        TestGame.Click(GUNS + "1003");
        TestGame.Click(ROOM + "ItemType/Sight");
        TestGame.Wait(0.5f);

        // Gun 1003 takes no sight, so opening the sight tab raises the notice. No part name is
        // shown, and the preview keeps Gun03 with nothing on its sight mount.
        Assert.True(BaseDialog<InformDialog>.Instance.IsVisible);
        Assert.Equal(LanguageManager.Instance.GetValue(1007049), TestGame.Txt("InformDialog/Window/TxtInfo"));
        Assert.Equal("", TestGame.Txt(ROOM + "ItemInfo/TxtPartsName"));
        Assert.True(TestGame.Active(SIGHTS + "2001/StateSelect"));
        Transform gun = GunModelPos().GetChild(0);
        Assert.StartsWith("Gun03", gun.name);
        Assert.Equal(0, gun.Find("SightPos").childCount);
    }

    [Fact]
    public void EquippedSightSitsOnTheGunOnceEveryPartHasLoaded()
    {
        OpenRoom();
        TestGame.Click(ROOM + "ItemType/Sight");
        TestGame.Click(SIGHTS + "2002");
        Assert.Equal(LanguageManager.Instance.GetValue(1103002), TestGame.Txt(ROOM + "ItemInfo/TxtPartsName"));
        TestGame.Click(BTNS + "BtnBuy");
        TestGame.Click("UnlockItemWindowPanel/Window/BtnUnlock");
        TestGame.Wait(1);
        // Unlocking sight 2002 leaves 200 of the new player's 1000 coins.
        Assert.Equal(200, SaveDataManager.Instance.Money);
        TestGame.Click(BTNS + "BtnUse");
        Assert.Equal(2002, SaveDataManager.Instance.FindGunData(1001).EquipSightId);
        Assert.True(TestGame.Active(SIGHTS + "2002/StateEquiped"));

        // Reopened, the room loads every model again: the tip shows until the gun and its sight are in.
        TestGame.Click("RoomPanel/TopMenu/BtnBack");
        Assert.False(BaseDialog<RoomDialog>.Instance.IsVisible);
        TestGame.Click("MainMenuPanel/BtnRoom");
        // The loading tip is read right after the click, before the wait, because it goes away
        // once the models have loaded.
        bool tipSeen = TestGame.Active(ROOM + "RawImgModel/StateLoading");
        TestGame.Wait(0.5f);
        Assert.True(tipSeen);
        Assert.False(TestGame.Active(ROOM + "RawImgModel/StateLoading"));
        Transform gun = GunModelPos().GetChild(0);
        Assert.StartsWith("Gun01", gun.name);
        Assert.StartsWith("Sight02", gun.Find("SightPos").GetChild(0).name);
        // Nothing is on the muzzle mount, since only a sight was equipped.
        Assert.Equal(0, gun.Find("MuzzlePartsPos").childCount);
    }

    [Fact]
    public void StoreButtonOpensRechargeWhoseVideosGiveCoinsAndEnergy()
    {
        OpenRoom();
        TestGame.Click(BTNS + "BtnStore");
        Assert.False(BaseDialog<RoomDialog>.Instance.IsVisible);
        Assert.True(BaseDialog<RechargeDialog>.Instance.IsVisible);
        string energyBtn = "RechargeWindowPanel/Window/Content/EnergyRecharge/RechargeItemList/EnergyVideoGetItem/BtnVideo";
        // Energy starts full, so the energy video is off.
        Assert.False(TestGame.Find(energyBtn).GetComponent<Button>().interactable);

        // Losing one energy turns the energy video on. The money video adds 200 coins and the
        // energy video refills to 5, which turns its button off again.
        SaveDataManager.Instance.CutEnergy(1);
        TestGame.Click("RechargeWindowPanel/Window/Content/MoneyRecharge/RechargeItemList/MoneyVideoGetItem/BtnVideo");
        Assert.Equal(1200, SaveDataManager.Instance.Money);
        TestGame.Click(energyBtn);
        Assert.Equal(5, SaveDataManager.Instance.Energy);
        Assert.False(TestGame.Find(energyBtn).GetComponent<Button>().interactable);

        // With one of item 3001002 held, the same store button opens the loot box instead of the
        // recharge window.
        SaveDataManager.Instance.FindItemData(3001002).Count += 1;
        TestGame.Click("MainMenuPanel/BtnRoom");
        TestGame.Click(BTNS + "BtnStore");
        Assert.True(BaseDialog<LootBoxDialog>.Instance.IsVisible);
    }
}
