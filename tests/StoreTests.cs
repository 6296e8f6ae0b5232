/*
 * These tests play the game through its UI. They start it with TestGame, click nodes found by
 * their path under the canvas, and advance time frame by frame. After each step they check both
 * the save data and that the store cards mirror the current offers. The settlement test follows
 * the activeness bar animation frame by frame, then checks the double reward video button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
    private const string STORE = "RandomStorePanel/Window/Content/";
    private const string SETTLE = "SettlementCompletePanel/Content/";

    private static List<RandomStoreItemData> Offers
    {
        get { return SaveDataManager.Instance.Data.RandomStoreItemDatas; }
    }

    /// <summary>
    /// CutMoney by the difference sets the balance to exactly the given amount; from 1000,
    /// OpenStore(100) cuts 900.
    /// </summary>
    private static void OpenStore(int money)
    {
        TestGame.Start();
        SaveDataManager.Instance.CutMoney(SaveDataManager.Instance.Money - money);
        TestGame.Click("MainMenuPanel/BtnStore");
    }

    /// <summary>
    /// Cards are children of the list in the same order as the offers.
    /// </summary>
    private static Transform Card(int index)
    {
        return TestGame.Find(STORE + "Content/StoreCardItemList").GetChild(index);
    }

    /// <summary> Each card shows its offer: name, count, price, and the sold mark. </summary>
    private static void AssertCardsShowOffers()
    {
        // There is one card per offer, in the same order. A sold card shows its mark and disables
        // its buy button, and an unsold one does the opposite.
        Transform list = TestGame.Find(STORE + "Content/StoreCardItemList");
        Assert.Equal(Offers.Count, list.childCount);
        for (int i = 0; i < Offers.Count; i++)
        {
            ItemContent content = UtilsTools.FindItemContent(Offers[i].ItemId);
            Assert.Equal(LanguageManager.Instance.GetValue(content.NameId), list.GetChild(i).Find("TxtName").GetComponent<Text>().text);
            Assert.Contains(Offers[i].Count.ToString(), list.GetChild(i).Find("TxtCount").GetComponent<Text>().text);
            Assert.Equal(Offers[i].Price.ToString(), list.GetChild(i).Find("BtnBuy/TxtPrice").GetComponent<Text>().text);
            // The icon sprite is expected to carry the content's IconPath as its name.
            Assert.Equal(content.IconPath, list.GetChild(i).Find("ImgIcon").GetComponent<Image>().sprite.name);
            Assert.Equal(Offers[i].Sold, list.GetChild(i).Find("ImgSold").gameObject.activeSelf);
            Assert.Equal(!Offers[i].Sold, list.GetChild(i).Find("BtnBuy").GetComponent<Button>().interactable);
        }
    }

    [Fact]
    public void BuyingMarksTheCardSoldAndResetsAndRefreshesDrawNewCards()
    {
        OpenStore(1000);
        Assert.Equal(4, Offers.Count);
        AssertCardsShowOffers();

        RandomStoreItemData offer = Offers[0];
        int count = SaveDataManager.Instance.FindItemData(offer.ItemId).Count;
        // The buy button only opens the confirm dialog; money and items change after its own Buy
        // button is clicked.
        StandInPlayer.Click(Card(0).Find("BtnBuy"));
        Assert.True(BuyItemCheckDialog.Instance.IsVisible);
        TestGame.Click("BuyItemWindowPanel/Window/BtnBuy");
        // The dialog closes only after this one-second wait.
        TestGame.Wait(1);
        Assert.False(BuyItemCheckDialog.Instance.IsVisible);
        Assert.Equal(1000 - offer.Price, SaveDataManager.Instance.Money);
        Assert.Equal(count + offer.Count, SaveDataManager.Instance.FindItemData(offer.ItemId).Count);
        Assert.True(offer.Sold);
        AssertCardsShowOffers();

        // The countdown: a reset time in the past draws new offers on the next frame.
        SaveDataManager.Instance.Data.NextStoreRefreshTicks = DateTime.UtcNow.Ticks - 1;
        // A few frames let the store's countdown see the due time and redraw the cards.
        TestGame.Wait(0.1f);
        Assert.DoesNotContain(offer, Offers);
        Assert.True(SaveDataManager.Instance.GetNextRefreshTime() > 0);
        AssertCardsShowOffers();

        int money = SaveDataManager.Instance.Money;
        RandomStoreItemData first = Offers[0];
        // The Pay button refreshes early for 200 coins and replaces the offers, including the
        // first one.
        TestGame.Click(STORE + "Tips/BtnList/BtnPay");
        Assert.Equal(money - 200, SaveDataManager.Instance.Money);
        Assert.DoesNotContain(first, Offers);
        AssertCardsShowOffers();
    }

    [Fact]
    public void TooFewCoinsOpenTheTipsAndTakeNothing()
    {
        // 100 coins is below the 200 that an early refresh costs.
        OpenStore(100);
        RandomStoreItemData first = Offers[0];
        TestGame.Click(STORE + "Tips/BtnList/BtnPay");
        Assert.True(NotEnoughTipsDialog.Instance.IsVisible);
        // The same object still at index 0 shows that no new offers were drawn.
        Assert.Same(first, Offers[0]);
        NotEnoughTipsDialog.Instance.Hide();

        // With too few coins, confirming a purchase opens the tips dialog, takes no coins and
        // leaves the card unsold.
        StandInPlayer.Click(Card(0).Find("BtnBuy"));
        TestGame.Click("BuyItemWindowPanel/Window/BtnBuy");
        Assert.True(NotEnoughTipsDialog.Instance.IsVisible);
        Assert.Equal(100, SaveDataManager.Instance.Money);
        Assert.False(first.Sold);
        AssertCardsShowOffers();
    }

    [Fact]
    public void SettlementPaysFillsTheBarOncePerFillThenTheDoubleVideoPaysOnce()
    {
        TestGame.Start();
        // As after two levels: this one fills the bar once and leaves 0.2.
        SaveDataManager.Instance.Data.Activeness = 80;
        LevelContent level = UtilsTools.FindLevelContent(4001);
        int money = SaveDataManager.Instance.Money;
        // Showing the settlement pays the level's drop money at once, before any animation.
        BaseDialog<SettleDialog>.Instance.ShowSettleInfo(4001);
        Assert.Equal(money + level.DropMoney, SaveDataManager.Instance.Money);

        RectTransform bar = TestGame.Find(SETTLE + "TxtActive/UIProgress/Value") as RectTransform;
        // Bar width is 22 plus 278 times the fill fraction, so it starts at the old 0.8: 22 +
        // 222.4 = 244.4.
        Assert.Equal(22 + 278 * 0.8f, bar.sizeDelta.x, 2);
        // A fill moves the bar up to full, starts the tip animation and empties the bar.
        Animation tipAnim = TestGame.Find(SETTLE + "TxtActive").GetComponent<Animation>();
        int fulls = 0;
        float last = bar.sizeDelta.x;
        // 90 frames of 1/30 s cover three seconds. Any drop in width between frames counts as one
        // fill, and it must come just after the bar passed 290 of its 300 width while the tip
        // animation plays.
        for (int i = 0; i < 90; i++)
        {
            TestGame.Wait(TestGame.FRAME);
            if (bar.sizeDelta.x < last)
            {
                fulls++;
                Assert.True(last > 290 && tipAnim.isPlaying);
            }
            last = bar.sizeDelta.x;
        }
        Assert.Equal(1, fulls);
        // After its single fill the bar settles at 0.2: 22 + 55.6 = 77.6, with its height
        // unchanged at 22.
        Assert.Equal(22 + 278 * 0.2f, bar.sizeDelta.x, 2);
        Assert.Equal(22f, bar.sizeDelta.y);
        Transform tip = TestGame.Find(SETTLE + "TxtActive/TxtMax");
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal(1f, tip.GetComponent<CanvasGroup>().alpha);

        // The video button pays the drop money a second time, hides itself and shows the doubled
        // amount.
        TestGame.Click(SETTLE + "ButtonList/BtnVideo");
        Assert.Equal(money + 2 * level.DropMoney, SaveDataManager.Instance.Money);
        Assert.False(TestGame.Find(SETTLE + "ButtonList/BtnVideo").gameObject.activeSelf);
        Assert.Equal((2 * level.DropMoney).ToString(), TestGame.Txt(SETTLE + "TxtMoney/TxtNumber"));
    }
}
