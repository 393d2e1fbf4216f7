/*
 * Checks the booster shop through TestGame. Each test starts a game and opens the booster popup by
 * clicking. Purchases call a row's buy button directly, and the results are read from the player,
 * PlayerPrefs and scene objects found by path. Rows are looked up by booster ID each time they are
 * needed rather than held. The tests cover row order and lock state, the bonus texts, the
 * once-only marker on newly bought boosters in the room, and the bonus shown after a restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoosterTests
{
    /// <summary>
    /// Walks the popup container's rows in order and returns the BoosterItem whose booster ID
    /// matches, or null when no row has that ID.
    /// </summary>
    static BoosterItem Row(string id)
    {
        foreach (Transform row in TestGame.Find("BoosterPopup/Container").transform)
        {
            var item = row.GetComponent<BoosterItem>();
            if (item.booster.ID == id)
            {
                return item;
            }
        }
        return null;
    }

    [Fact]
    public void BoostersAreListedBuyableFirstAndBuyingOneRaisesItsLevelForItsCost()
    {
        TestGame.New();
        GoldController.Instance.AddGold(100000);
        TestGame.Do("click BoosterButton");
        var container = TestGame.Find("BoosterPopup/Container").transform;
        // With 100000 gold, the first two of the six rows can be bought and the third cannot;
        // FishingNet2 shows its lock until FishingNet1 is owned.
        Assert.Equal(6, container.childCount);
        Assert.True(container.GetChild(0).GetComponent<BoosterItem>().isCanBuy());
        Assert.True(container.GetChild(1).GetComponent<BoosterItem>().isCanBuy());
        Assert.False(container.GetChild(2).GetComponent<BoosterItem>().isCanBuy());
        Assert.Equal("- NO FISHING EARNINGS BONUS", TestGame.Find<Text>("BoosterPopup/FishingEarning").text);
        Assert.Equal("- NO DISCOUNT IN SHOP", TestGame.Find<Text>("BoosterPopup/Discount").text);
        Assert.True(Row("FishingNet2").lockedIcon.activeSelf);

        Row("FishingNet1").buyButton.OnPointerClick(null);
        Assert.Equal(1, TestGame.Player.fishingEarnLevel);
        // 100000 - 99000 shows that FishingNet1 costs 1000 gold.
        Assert.Equal(99000, TestGame.Player.Gold);
        Assert.Contains("FishingNet1", TestGame.Player.boostersUnlocked);
        Assert.True(Row("FishingNet1").ownedIcon.activeSelf);
        Assert.Equal("-FishingNet1", PlayerPrefs.GetString("NewBooster"));
        Assert.True(TestGame.Find("RoomButton/Notify").activeSelf);
        Row("CatTree1").buyButton.OnPointerClick(null);

        // The bonus lines and FishingNet2's state are read after closing and reopening the popup.
        TestGame.Do("click BoosterPopup/CloseButton", "click BoosterButton");
        Assert.Equal("- FISHING EARNINGS INCREASE 10%", TestGame.Find<Text>("BoosterPopup/FishingEarning").text);
        Assert.Equal("- ALL CATS 5% OFF", TestGame.Find<Text>("BoosterPopup/Discount").text);
        Assert.True(Row("FishingNet2").isCanBuy());
        Assert.False(Row("FishingNet2").lockedIcon.activeSelf);
    }

    [Fact]
    public void TheRoomShowsBoughtBoostersAndMarksTheNewOnesOnce()
    {
        TestGame.New();
        GoldController.Instance.AddGold(100000);
        TestGame.Do("click BoosterButton");
        Row("FishingNet1").buyButton.OnPointerClick(null);
        TestGame.Do("click BoosterPopup/CloseButton");
        var booster = TestGame.Find("Room/FishingNet1");
        Assert.False(booster.activeSelf);

        TestGame.Do("click RoomButton");
        // Entering the room moves the camera to x = 10. The bought booster's first child is shown
        // on the first visit and hidden on the second, so the new marker appears once.
        Assert.Equal(10, Camera.main.transform.position.x);
        Assert.True(booster.activeSelf);
        Assert.True(booster.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(TestGame.Find("Room/CatTree1").activeSelf);

        TestGame.Do("click BackButton", "click RoomButton");
        Assert.True(booster.activeSelf);
        Assert.False(booster.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void ALaterStartShowsTheOwnedBoostersBonusAtTheFirstOpening()
    {
        TestGame.NewAfterFirstMerge();
        // The level is set directly, then the game quits and restarts, and the first opening of
        // the popup must already show the 10% bonus.
        TestGame.Player.fishingEarnLevel = 1;
        TestGame.Do("quit");
        TestGame.Restart();
        TestGame.Do("click BoosterButton");
        Assert.Equal("- FISHING EARNINGS INCREASE 10%", TestGame.Find<Text>("BoosterPopup/FishingEarning").text);
    }

    [Fact]
    public void AfterAPurchaseARowThePlayerCanNoLongerAffordCannotBeBought()
    {
        TestGame.New();
        GoldController.Instance.AddGold(2500);
        TestGame.Do("click BoosterButton");
        Assert.True(Row("CatTree1").buyButton.interactable);
        Row("FishingNet1").buyButton.OnPointerClick(null);
        // 2500 - 1000 leaves 1500, below CatTree1's price, so its button turns non-interactable;
        // the Button stub ignores a click on such a button, so the gold stays at 1500.
        Assert.False(Row("CatTree1").buyButton.interactable);
        Row("CatTree1").buyButton.OnPointerClick(null);
        Assert.Equal(1500, TestGame.Player.Gold);
    }
}
