/*
 * Covers buying cats: the shop list, quick buy, per-row states, rising prices and the discount,
 * the free-cat ad offer, hatching eggs, and a restart before the first merge. Row finds a level's
 * shop row by its clone index, and Shown tests whether a button is displayed at all, apart from
 * whether it can be clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static ShopItem Row(int level)
    {
        return TestGame.Find<ShopItem>("ShopItem(Clone)#" + level);
    }

    static bool Shown(Button button)
    {
        return button.gameObject.activeSelf;
    }

    [Fact]
    public void TheShopListsCatsAndQuickBuyGivesTheFirstFreeThenBuysForGold()
    {
        TestGame.New();
        TestGame.Do("click ShopButton");
        // The screen dump is searched for a row's name and price, and the container holds 12 rows.
        var screen = TestGame.Show();
        Assert.Contains("ShopItem(Clone)/Name: Mittens", screen);
        Assert.Contains("ShopItem(Clone)/Price: 300", screen);
        Assert.Equal(12, TestGame.Find("ShopView/Container").transform.childCount);

        // The first quick buy is free and gives a hatched level-1 cat; the next costs 100, which 0
        // gold cannot pay.
        TestGame.Do("click QuickBuyButton");
        var free = TestGame.CatOn("Spot1");
        Assert.Equal(1, free.GetLevel());
        Assert.False(free.isEgg);
        Assert.Equal(0, TestGame.Player.Gold);
        Assert.Equal("100", TestGame.Find<Text>("QuickBuyButton/Price").text);
        Assert.False(TestGame.Find<Button>("QuickBuyButton").interactable);

        GoldController.Instance.AddGold(1000);
        // Paid buys deliver an egg: 1000 − 100 = 900 left, and the price rises to 120.
        TestGame.Do("click QuickBuyButton");
        Assert.True(TestGame.CatOn("Spot2").isEgg);
        Assert.Equal(900, TestGame.Player.Gold);
        Assert.Equal("120", TestGame.Find<Text>("QuickBuyButton/Price").text);

        for (int i = 3; i <= 9; i++)
        {
            TestGame.PlaceCat("Spot" + i, 1);
        }
        // With Spot1 to Spot9 all taken, the buy opens FullSlotPopup and charges nothing.
        TestGame.Do("click QuickBuyButton");
        Assert.True(TestGame.Find("FullSlotPopup").activeSelf);
        Assert.Equal(900, TestGame.Player.Gold);
    }

    [Fact]
    public void RowsAreLockedDarkGemOrGoldPricedAndPricesGrowAndTakeTheDiscount()
    {
        TestGame.New();
        // With the highest level at 3, level 1 sells for gold and level 2 for gems, level 3 shows
        // a lock over its picture, and level 4 is a black shape with no buy button.
        SaveData.SetHighestCatUnlock(3);
        TestGame.Restart();
        TestGame.Do("click ShopButton");
        Assert.True(Shown(Row(1).buyButton));
        Assert.True(Shown(Row(2).gemButton) && !Shown(Row(2).buyButton));
        Assert.False(Row(2).gemButton.interactable);
        Assert.True(Shown(Row(3).lockButton) && !Shown(Row(3).buyButton) && !Shown(Row(3).gemButton));
        Assert.Equal(Color.white, Row(3).itemImage.color);
        Assert.Equal(Color.black, Row(4).itemImage.color);
        Assert.False(Shown(Row(4).buyButton) || Shown(Row(4).gemButton));

        TestGame.Player.Gem = 5;
        GoldController.Instance.AddGold(10000);
        Assert.True(Row(2).gemButton.interactable);
        // Five gems buy a level-2 cat, placed on Spot1.
        TestGame.Do("click ShopItem(Clone)#2/GemButton");
        Assert.Equal(2, TestGame.CatOn("Spot1").GetLevel());
        Assert.Equal(0, TestGame.Player.Gem);

        // Eight gold buys raise the level-1 price to 429, counted in PlayerPrefs under the cat's
        // name, and switch level 2 from gems to gold.
        for (int i = 0; i < 8; i++)
        {
            TestGame.Do("click ShopItem(Clone)#1/BuyButton");
        }
        Assert.Equal("429", Row(1).priceText.text);
        Assert.Equal(8, PlayerPrefs.GetInt("Shopping_Mittens"));
        Assert.True(Shown(Row(2).buyButton) && !Shown(Row(2).gemButton));

        // Discount level 1 takes 5% off and shows its label once the shop is reopened.
        TestGame.Player.discountShopLevel = 1;
        TestGame.Do("click ShopView/CloseButton", "click ShopButton");
        Assert.Equal(Row(1).shoppingPrice * 0.95, Row(1).GetPriceWithDiscount(), 3);
        Assert.Contains("5%", Row(1).discountText.text);
        Assert.True(Row(1).discountText.transform.parent.gameObject.activeSelf);
    }

    [Fact]
    public void AfterAMergeAFreeCatOfferPlacesAnEggForAnAd()
    {
        TestGame.New();
        SaveData.SetHighestCatUnlock(3);
        TestGame.Restart();
        // Merge events are fired until the free offer shows, at most 500 times, so a missing offer
        // fails the assert instead of looping forever.
        for (int i = 0; i < 500 && !TestGame.Find("FreeText").activeSelf; i++)
        {
            MMEventManager.TriggerEvent(new MMFinishMergeCatEvent());
        }
        Assert.True(TestGame.Find("FreeText").activeSelf);
        TestGame.Do("click ShopButton");
        Assert.True(Shown(Row(2).adsButton));
        // The ad places a level-2 egg on the first free spot.
        TestGame.Do("click ShopItem(Clone)#2/AdButton");
        Assert.True(TestGame.CatOn("Spot1").isEgg);
        Assert.Equal(2, TestGame.CatOn("Spot1").GetLevel());
    }

    [Fact]
    public void AnEggsUnlockButtonHatchesIt()
    {
        TestGame.New();
        var opened = 0;
        var listener = new Listener<MMOpenEggEvent>(x => opened++);
        var egg = TestGame.PlaceCat("Spot1", 1, egg: true);
        var graphic = egg.GetComponent<CatGraphic>();
        // Hatching shows the on-spot animation, hides the sprite and the unlock button, and raises
        // MMOpenEggEvent once.
        Assert.False(graphic._animationOnSpot.gameObject.activeSelf);
        TestGame.Do("click Cat(Clone)/UnlockButton");
        Assert.False(egg.isEgg);
        Assert.True(graphic._animationOnSpot.gameObject.activeSelf);
        Assert.False(egg.GetComponent<SpriteRenderer>().enabled);
        Assert.False(graphic.unlockButton.activeSelf);
        Assert.Equal(1, opened);
        MMEventManager.RemoveListener(listener);
    }

    [Fact]
    public void ADiscountedWholePriceIsShownWhole()
    {
        TestGame.New();
        TestGame.Player.discountShopLevel = 1;
        TestGame.Do("click ShopView/CloseButton", "click ShopButton");
        // A discounted price that comes out whole, 285, is shown with no decimal part.
        Assert.Equal("285", Row(2).priceText.text);
    }

    [Fact]
    public void ARestartBeforeTheFirstMergeIsANewGameWhoseFirstQuickBuyIsFree()
    {
        TestGame.New();
        // Quitting before any merge keeps no progress: after the restart the quick buy is free
        // again and gives a hatched cat at no cost.
        TestGame.Do("click QuickBuyButton", "quit");
        TestGame.Restart();
        Assert.Equal("Free", TestGame.Find<Text>("QuickBuyButton/Price").text);
        TestGame.Do("click QuickBuyButton");
        Assert.False(TestGame.CatOn("Spot1").isEgg);
        Assert.Equal(0, TestGame.Player.Gold);
    }
}
