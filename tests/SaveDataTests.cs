/*
 * These tests drive the save manager singleton directly, with no UI, covering energy recovery,
 * unlock costs, level settlement, the timed random store and reloading from disk. xUnit builds a
 * new instance of the class for each fact, so the constructor gives every test a fresh player
 * through TestGame.StartFresh. That call points persistent data at a new empty temp folder and
 * runs the Init calls again. Instead of waiting, the tests age the clock by moving the tick fields
 * in Save.Data into the past.
 */
using System;
using Xunit;

public class SaveDataTests
{
    public SaveDataTests()
    {
        TestGame.StartFresh();
    }

    private static SaveDataManager Save
    {
        get { return SaveDataManager.Instance; }
    }

    [Fact]
    public void EnergyComesBackAfterTimeAwayUpToFive()
    {
        int seconds;
        // At full energy there is no countdown, so the call returns false.
        Assert.False(Save.TryGetNextRecoveryEnergyCutDownTime(out seconds));
        Save.CutEnergy(3);
        // Energy starts at 5, so cutting 3 leaves 2. The asserts then expect 25 minutes to give
        // back two points, with the next point due in about 300 seconds.
        Save.Data.LastEnergyRecoveryTicks -= TimeSpan.FromMinutes(25).Ticks;
        Save.CheckEnergyRecovery();
        Assert.Equal(4, Save.Energy);
        Assert.True(Save.TryGetNextRecoveryEnergyCutDownTime(out seconds));
        Assert.InRange(seconds, 290, 300);

        // Five more hours would give far more than the cap, yet energy stops at 5 and the
        // countdown reports nothing.
        Save.Data.LastEnergyRecoveryTicks -= TimeSpan.FromHours(5).Ticks;
        Save.CheckEnergyRecovery();
        Assert.Equal(5, Save.Energy);
        Assert.True(Save.IsFullEnergy);
        Assert.False(Save.TryGetNextRecoveryEnergyCutDownTime(out seconds));
    }

    [Fact]
    public void UnlockNeedsCoinsAndFragmentsAndPaysThem()
    {
        // Adding 5 of item 2002001 is the only change before sight 2001 turns unlockable, so that
        // item's count gates the sight.
        Assert.False(Save.FindGunData(1003).CanUnlock);
        Assert.False(Save.FindSightData(2001).CanUnlock);
        Save.FindItemData(2002001).Count += 5;
        Assert.True(Save.FindSightData(2001).CanUnlock);

        GunData gun = Save.FindGunData(1002);
        Assert.True(gun.CanUnlock);
        // A fresh save has 1000 coins, so unlocking gun 1002 costs 500 coins and consumes the
        // whole stock of item 2001002.
        Save.CostUnlockGun(1002);
        Assert.Equal(500, Save.Money);
        Assert.Equal(0, Save.FindItemData(2001002).Count);
        Assert.True(gun.Unlock);
        Assert.False(gun.CanUnlock);
        // Besides 1002, one more gun is already counted as unlocked in a fresh save.
        Assert.Equal(2, Save.GetUnlockGunDataList().Count);
    }

    [Fact]
    public void SettleLevelPaysUnlocksNextAndFillsTheBarTwice()
    {
        int fullEvents = 0;
        SaveDataManager.OnValueChangeEventHandle onFull = () => { fullEvents++; };
        Save.OnActivenessFullEvent += onFull;
        // A lost settlement neither finishes the level nor adds activeness; the final 0.4 after
        // six wins depends on that.
        Save.SettleLevel(false, 4001);
        Assert.False(Save.GetLevelDataList()[0].Finished);

        // A win pays 200 coins (1000 to 1200) and unlocks only the next level.
        Save.SettleLevel(true, 4001);
        Assert.Equal(1200, Save.Money);
        Assert.True(Save.GetLevelDataList()[0].Finished);
        Assert.True(Save.GetLevelDataList()[1].Unlock);
        Assert.False(Save.GetLevelDataList()[2].Unlock);
        // Six wins in all at 40 activeness each make 240: the bar fills twice, each fill grants
        // one item 3001001, and 40 of 100 remains.
        for (int i = 0; i < 5; i++)
        {
            Save.SettleLevel(true, 4001);
        }
        Save.OnActivenessFullEvent -= onFull;
        Assert.Equal(2, fullEvents);
        Assert.Equal(2, Save.FindItemData(3001001).Count);
        Assert.Equal(0.4f, Save.GetActivenessPercent(), 3);
        Assert.Equal(4, Save.PlayerLv);
    }

    [Fact]
    public void StoreRefreshesOnlyWhenDue()
    {
        int refreshes = 0;
        SaveDataManager.OnValueChangeEventHandle onRefresh = () => { refreshes++; };
        Save.OnRandomStoreRefreshEvent += onRefresh;
        // A fresh save has no offers, so the first check draws four of them; the second finds them
        // still current and does nothing.
        Save.CheckRandomStore();
        Save.CheckRandomStore();
        Assert.Equal(1, refreshes);
        Assert.Equal(4, Save.Data.RandomStoreItemDatas.Count);
        // The next refresh is four hours (14400 s) away, with 5 seconds of slack for elapsed time.
        Assert.InRange(Save.GetNextRefreshTime(), 4 * 3600 - 5, 4 * 3600);

        // A due tick one tick in the past is enough to make the next check draw again.
        Save.Data.NextStoreRefreshTicks = DateTime.UtcNow.Ticks - 1;
        Save.CheckRandomStore();
        Save.OnRandomStoreRefreshEvent -= onRefresh;
        Assert.Equal(2, refreshes);
    }

    [Fact]
    public void StoreOfferIsBoughtOnce()
    {
        Save.CheckRandomStore();
        RandomStoreItemData offer = Save.Data.RandomStoreItemDatas[0];
        int count = Save.FindItemData(offer.ItemId).Count;
        Assert.True(Save.BuyRandomStoreItem(offer));
        // The second buy of the same offer returns false and charges nothing, so money drops by
        // the price only once.
        Assert.False(Save.BuyRandomStoreItem(offer));
        Assert.Equal(1000 - offer.Price, Save.Money);
        Assert.Equal(count + offer.Count, Save.FindItemData(offer.ItemId).Count);
        Assert.True(offer.Sold);
    }

    [Fact]
    public void FreshLoadReadsTheSaveBack()
    {
        Save.CostUnlockGun(1002);
        Save.SetCurUseGun(1002);
        Save.EquipSight(1002, 2001);
        Save.SettleLevel(true, 4001);
        Save.CutEnergy(1);

        // Init reads back from the same persistent folder, so 1000 - 500 + 200 gives 700 coins,
        // and one win leaves activeness at 0.4.
        SaveDataManager.Instance.Init();
        Assert.Equal(700, Save.Money);
        Assert.Equal(4, Save.Energy);
        Assert.Equal(1002, Save.CurUseGunId);
        GunData gun = Save.FindGunData(1002);
        Assert.True(gun.Unlock);
        Assert.True(gun.HaveEuipSight);
        Assert.Equal(2001, gun.EquipSightId);
        Assert.True(Save.GetLevelDataList()[1].Unlock);
        Assert.Equal(0.4f, Save.GetActivenessPercent(), 3);
    }
}
