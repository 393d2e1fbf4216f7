/*
 * Tests the timed gold multipliers and offline pay. x2 is bought with an ad or three gems and
 * counts down in X2_DATA; x5 comes from tapping the walking character and watching an ad.
 * StartAway builds a run with one level-1 fishing cat, backdates the saved OfflineTime and
 * restarts, so the offline popup pays for that absence at 30% of the live rate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GoldTests
{
    /// <summary>
    /// Properties, so each read fetches the data object in use at that moment, including after a
    /// restart.
    /// </summary>
    static GoldX2Data X2 => TestGame.Data<GoldX2Data>("X2_DATA");
    static GoldX5Data X5 => TestGame.Data<GoldX5Data>("X5_DATA");

    [Fact]
    public void DoubleGoldComesFromAnAdOrThreeGemsCountsDownAndEnds()
    {
        TestGame.New();
        TestGame.Player.Gem = 3;
        // An ad turns x2 on, and the timer reads 02:29 right after.
        TestGame.Do("click X2Button", "click X2GoldPopup/AdButton");
        Assert.True(X2.isX2Active);
        Assert.Equal("02:29", TestGame.Find<Text>("X2GoldPopup/Time").text);
        // Three gems buy x2 and bring the cooldown to about 300 seconds; with no gems left the
        // button is disabled and a second click changes nothing.
        TestGame.Do("click X2GoldPopup/GemButton");
        Assert.Equal(0, TestGame.Player.Gem);
        Assert.InRange(X2.currentCoolDown, 299, 300);
        Assert.False(TestGame.Find<Button>("X2GoldPopup/GemButton").interactable);
        TestGame.Do("click X2GoldPopup/GemButton");
        Assert.InRange(X2.currentCoolDown, 299, 300);
        // Twelve more ad clicks leave the cooldown at 1800 seconds, shown as 29:59.
        for (int i = 0; i < 12; i++)
        {
            TestGame.Do("click X2GoldPopup/AdButton");
        }
        Assert.InRange(X2.currentCoolDown, 1799, 1800);
        Assert.Equal("29:59", TestGame.Find<Text>("X2GoldPopup/Time").text);

        UnityEngine.Object.FindObjectOfType<ServiceCenter>().Save();
        // Saving stores the remaining x2 time as whole seconds in timeX2.
        Assert.Equal((int)X2.currentCoolDown, TestGame.Player.timeX2);
        TestGame.Do("click X2GoldPopup/CloseButton");
        Assert.True(TestGame.Find("X2SuccessPopup").activeSelf);
        // When the 1800 seconds run out, x2 ends and the gold effect hides.
        TestGame.Do("wait 1800");
        Assert.False(X2.isX2Active);
        Assert.False(TestGame.Find("GoldEffect").activeSelf);
    }

    [Fact]
    public void TappingTheWalkingCharacterOffersFiveTimesGoldForAnAd()
    {
        TestGame.NewAfterFirstMerge();
        var character = TestGame.Find<CharacterMovement>("Character");
        Assert.True(character.girlInRoom.activeSelf);
        // After 31 seconds the character has left the room and is out of its Rest state.
        TestGame.Do("wait 31");
        Assert.NotEqual(CharacterState.Rest, character.state);
        Assert.False(character.girlInRoom.activeSelf);

        TestGame.Do("tap Character");
        Assert.True(TestGame.Find("X5GoldPopup").activeSelf);
        // The ad gives x5 for about 60 seconds, swaps the offer popup for the success popup and
        // sends the character back to rest in the room.
        TestGame.Do("click X5GoldPopup/AdButton");
        Assert.True(X5.isX5Active);
        Assert.InRange(X5.currentCoolDown, 59, 60);
        Assert.True(TestGame.Find("X5SuccessPopup").activeSelf);
        Assert.False(TestGame.Find("X5GoldPopup").activeSelf);
        Assert.Equal(CharacterState.Rest, character.state);
        Assert.True(character.girlInRoom.activeSelf);

        // A failed ad closes the popup and resets the character without the bonus.
        TestGame.Find<GoogleMobileAdsBehaviour>("Services").adFails = true;
        // With adFails set, the same tap and click close the popup and leave the cooldown where it
        // was.
        TestGame.Do("tap Character", "click X5GoldPopup/AdButton");
        Assert.InRange(X5.currentCoolDown, 59, 60);
        Assert.False(TestGame.Find("X5GoldPopup").activeSelf);
        TestGame.Do("wait 61");
        Assert.False(X5.isX5Active);
    }

    // The saved time is in whole seconds, so the same absence may count one second more: one
    // level-1 cat's offline pay for a second (30% of 2 gold/s, and a hair for float error).
    const double OneSecond = 0.601;

    /// <summary>
    /// Quits a run after the first merge with one level-1 cat fishing and optional x2 time and
    /// gems, backdates OfflineTime by the given seconds and restarts; the short wait lets the
    /// offline popup appear.
    /// </summary>
    static void StartAway(int seconds, int timeX2 = 0, int gem = 0)
    {
        TestGame.NewAfterFirstMerge();
        TestGame.PlaceCat("FishingSpot1", 1);
        if (timeX2 > 0)
        {
            GoldController.Instance.EnableX2Gold(timeX2);
        }
        TestGame.Player.Gem = gem;
        TestGame.Do("quit");
        PlayerPrefs.SetString("OfflineTime", DateTime.Now.AddSeconds(-seconds).ToString());
        TestGame.Restart();
        TestGame.Do("wait 0.2");
    }

    [Fact]
    public void TimeAwayPaysThirtyPercentOfTheGoldRateOnceWhicheverWayItIsTaken()
    {
        StartAway(3600, gem: 6);
        Assert.True(TestGame.Find("OfflinePopup").activeSelf);
        // 3600 s × 2 gold/s × 30% = 2160, shown cut down to +2.1K.
        Assert.Equal("+2.1K", TestGame.Find<Text>("OfflinePopup/Earn").text);
        // Away again before taking it: the popup is set up a second time.
        TestGame.Do("focus off");
        PlayerPrefs.SetString("OfflineTime", DateTime.Now.AddSeconds(-3600).ToString());
        // x3 costs three of the six gems and pays 3 × 2160 once, even though the popup was set up
        // twice.
        TestGame.Do("focus on", "wait 0.2", "click OfflinePopup/X3Button");
        Assert.Equal(3, TestGame.Player.Gem);
        Assert.Equal(3 * 2160, TestGame.Player.Gold, 3 * OneSecond);
        Assert.False(TestGame.Find("OfflinePopup").activeSelf);

        StartAway(3600);
        // With no gems the x3 button is disabled, while x2 needs none and pays double.
        Assert.False(TestGame.Find<Button>("OfflinePopup/X3Button").interactable);
        TestGame.Do("click OfflinePopup/X2Button");
        Assert.Equal(2 * 2160, TestGame.Player.Gold, 2 * OneSecond);

        StartAway(3600);
        TestGame.Do("click OfflinePopup/CollectButton");
        Assert.Equal(2160, TestGame.Player.Gold, OneSecond);

        // An absence under a minute shows no popup.
        StartAway(59);
        Assert.False(TestGame.Find("OfflinePopup").activeSelf);
    }

    [Fact]
    public void OfflineGoldDoublesTheTimeUnderX2AndStopsAtThreeDays()
    {
        // Of 3600 s away, the 600 under x2 count twice: (3600 + 600) × 0.6 = 2520, and x2 has run
        // out by the return.
        StartAway(3600, timeX2: 600);
        TestGame.Do("click OfflinePopup/CollectButton");
        Assert.Equal(2520, TestGame.Player.Gold, OneSecond);
        Assert.False(X2.isX2Active);

        // x2 outlasts the absence and resumes; the absence is paid doubled once, not at the live x2.
        StartAway(1000, timeX2: 1800);
        Assert.True(X2.isX2Active);
        // 1000 of the 1800 seconds were spent away, leaving about 800 still running.
        Assert.InRange(X2.currentCoolDown, 790, 800);
        TestGame.Do("click OfflinePopup/CollectButton");
        // The 1000 s away count double at 0.6 per second: 1200.
        Assert.Equal(1000 * 1.2, TestGame.Player.Gold, 2 * OneSecond);

        // Four days away pay for only three: 259200 s × 0.6.
        StartAway(4 * 24 * 3600);
        TestGame.Do("click OfflinePopup/CollectButton");
        Assert.Equal(3 * 24 * 3600 * 0.6, TestGame.Player.Gold, 0);
    }
}
