/*
 * Covers the fishing loop. A cat on a fishing spot fills that spot's FishingSpotEconomy basket on
 * a timer, the basket sprite follows the fill, and gold reaches the player through a tap, the
 * spot's own collect cycle or the Skip button. Multipliers from GoldController and the fishing
 * earn level scale what a tap collects.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class FishingTests
{
    [Fact]
    public void ACatOnAFishingSpotFillsTheBasketThatATapOrTheCycleCollects()
    {
        TestGame.New();
        var cat = TestGame.PlaceCat("Spot1", 1);
        TestGame.Do("drag Spot1 FishingSpot1");
        Assert.Same(cat, TestGame.CatOn("FishingSpot1"));
        Assert.True(cat.isFishing);
        var economy = TestGame.Find<FishingSpotEconomy>("FishingSpot1");
        var basket = TestGame.Find<SpriteRenderer>("FishingSpot1/Basket");
        // One level-1 cat fishing averages 2 gold per second, checked to three decimals.
        Assert.Equal(2, GoldController.Instance.CalculateGoldAvg(), 3);

        // By these waits the first catch of 10 comes within 3.2 s, then 10 more every 3 s: 30 at
        // 9.2 s and 50 at 15.2 s, where the basket shows full.
        TestGame.Do("wait 3.2");
        Assert.Equal(10, economy.GetGold());
        Assert.Equal("Basket0", basket.sprite.name);
        TestGame.Do("wait 6");
        Assert.Equal(30, economy.GetGold());
        Assert.Equal("Basket2", basket.sprite.name);
        TestGame.Do("wait 6");
        Assert.Equal(50, economy.GetGold());
        Assert.Equal("Basket4", basket.sprite.name);
        Assert.True(TestGame.Find("FishingSpot1/Basket/FullEffect").activeSelf);
        // Full: no more catches; after the rest the cycle collects and starts again.
        TestGame.Do("wait 10");
        Assert.Equal(50, economy.GetGold());
        Assert.Equal(0, TestGame.Player.Gold);
        // Ten seconds on, the full basket has neither grown nor paid out; three more seconds move
        // its 50 to the player, and three after that the next catch of 10 is in.
        TestGame.Do("wait 3");
        Assert.Equal(50, TestGame.Player.Gold);
        TestGame.Do("wait 3");
        Assert.Equal(10, economy.GetGold());

        // A tap takes the 10 in the basket at once, empties it and shows +10 as floating text.
        TestGame.Do("tap FishingSpot1/Basket");
        Assert.Equal(60, TestGame.Player.Gold);
        Assert.Equal(0, economy.GetGold());
        Assert.Equal("+10", TestGame.Find<TextMeshPro>("FishingSpot1/GoldText").text);

        TestGame.Find<Skip>("Skip").SkipTime();
        // SkipTime is expected to add 2 × 3600 gold, which is one hour at the 2 gold/s average.
        Assert.Equal(60 + 2 * 3600, TestGame.Player.Gold, 3);
    }

    [Fact]
    public void CollectedGoldTakesX5OverX2WithoutStackingAndTheBoosterOnTop()
    {
        TestGame.New();
        TestGame.PlaceCat("FishingSpot1", 1);
        var economy = TestGame.Find<FishingSpotEconomy>("FishingSpot1");
        // With both multipliers on, only x5 applies: 100 becomes 500, not 1000, and the average
        // shows 2 × 5 = 10.
        GoldController.Instance.EnableX2Gold();
        GoldController.Instance.EnableX5Gold();
        economy.SetGold(100);
        TestGame.Do("tap FishingSpot1/Basket");
        Assert.Equal(500, TestGame.Player.Gold);
        Assert.Equal(10, GoldController.Instance.CalculateGoldAvg(), 3);

        // x2 alone then turns 100 into 200, bringing the total to 700.
        GoldController.Instance.DisableX5Gold();
        economy.SetGold(100);
        TestGame.Do("tap FishingSpot1/Basket");
        Assert.Equal(700, TestGame.Player.Gold);

        // Earn level 2 adds a boost on top of x2: 100 becomes 250, total 950, and the average
        // becomes 2 × 2 × 1.25 = 5.
        TestGame.Player.fishingEarnLevel = 2;
        economy.SetGold(100);
        TestGame.Do("tap FishingSpot1/Basket");
        Assert.Equal(950, TestGame.Player.Gold, 3);
        Assert.Equal(5, GoldController.Instance.CalculateGoldAvg(), 3);
    }

    [Fact]
    public void AnEggDroppedOnAFishingSpotFishesThere()
    {
        TestGame.New();
        TestGame.PlaceCat("Spot1", 1, egg: true);
        // Once hatched on the fishing spot, the egg fishes like a placed cat and makes the 10-gold
        // first catch.
        TestGame.Do("drag Spot1 FishingSpot1", "click Cat(Clone)/UnlockButton", "wait 3.2");
        Assert.Equal(10, TestGame.Find<FishingSpotEconomy>("FishingSpot1").GetGold());
    }
}
