/*
 * Checks that the board and unlocked spots survive a restart. Focus loss writes SpotData only
 * after the first merge; the file lists occupied spots by id with level and egg state, and a
 * restart rebuilds cats and shown spots from it.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void AfterTheFirstMergeFocusLossSavesTheBoardAndTheNextStartPutsItBack()
    {
        TestGame.New();
        TestGame.PlaceCat("Spot1", 1);
        TestGame.PlaceCat("Spot2", 1);
        TestGame.PlaceCat("Spot3", 4, egg: true);
        // Before the first merge, focus loss writes an empty spot list.
        TestGame.Do("focus off");
        Assert.Empty(JsonConvert.DeserializeObject<SpotDataSave>(File.ReadAllText(TestGame.SaveFile("SpotData"))).list);

        // After merging Spot2 into Spot1 the save holds two entries in spot order: the level-2 cat
        // on spot 1 and the level-4 egg on spot 3.
        TestGame.Do("drag Spot2 Spot1", "focus off");
        var saved = JsonConvert.DeserializeObject<SpotDataSave>(File.ReadAllText(TestGame.SaveFile("SpotData"))).list;
        Assert.Equal(2, saved.Count);
        Assert.Equal((2, 1, false), (saved[0].catLevel, saved[0].id, saved[0].isEgg));
        Assert.Equal((4, 3, true), (saved[1].catLevel, saved[1].id, saved[1].isEgg));
        TestGame.Player.Gem = 9;
        TestGame.Do("quit");

        TestGame.Restart();
        Assert.Equal(2, TestGame.CatOn("Spot1").GetLevel());
        Assert.True(TestGame.CatOn("Spot3").isEgg);
        Assert.Equal(4, TestGame.CatOn("Spot3").GetLevel());
        Assert.Null(TestGame.CatOn("Spot2"));
        Assert.Equal(9, TestGame.Player.Gem);

        // ResetGame removes the tutorial progress from PlayerPrefs.
        Object.FindObjectOfType<ServiceCenter>().ResetGame();
        Assert.False(PlayerPrefs.HasKey("Tutorial_2"));
    }

    [Fact]
    public void UnlockedSpotsAreShownAndShownAgainAfterARestart()
    {
        TestGame.NewAfterFirstMerge();
        // Spot10 and FishingSpot3 start hidden, and each unlock call shows one.
        Assert.False(TestGame.Find("Spot10").activeSelf);
        Assert.False(TestGame.Find("FishingSpot3").activeSelf);
        SpotManager.Instance.UnlockNormalSpot();
        SpotManager.Instance.UnlockFishingSpot();
        Assert.True(TestGame.Find("Spot10").activeSelf);
        Assert.True(TestGame.Find("FishingSpot3").activeSelf);
        TestGame.Do("quit");

        TestGame.Restart();
        Assert.True(TestGame.Find("Spot10").activeSelf);
        Assert.True(TestGame.Find("FishingSpot3").activeSelf);
        Assert.False(TestGame.Find("Spot11").activeSelf);
        // spotsUnlocked reads { 10, 103 } even after another fishing unlock following the restart.
        SpotManager.Instance.UnlockFishingSpot();
        Assert.Equal(new[] { 10, 103 }, TestGame.Player.spotsUnlocked);
    }
}
