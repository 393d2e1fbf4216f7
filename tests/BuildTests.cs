/*
 * Checks the game's saving and plumbing mostly apart from play. It covers a DataProviderService
 * round trip of player, spot and mission data through files, the SaveData flag helpers,
 * TemplateList's number abbreviation, reuse of a recycled cat from PoolingSystem, and
 * MMEventManager listener registration. Most tests first reset state through TestGame or by
 * removing all listeners, so their results do not depend on what ran before.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void SavedDataIsWrittenAndReadBackThroughJson()
    {
        // A fresh folder has no saved files, so the loads below start from defaults; the null
        // spotsUnlocked asserted next is that default.
        TestGame.NewFolder();
        var service = new DataProviderService();
        service.Init();
        service.LoadSingleData<PlayerData>(new DataMapping("PLAYER_DATA", "-", "PData"));
        service.LoadSingleData<SpotDataSave>(new DataMapping("SLOT_DATA", "-", "SpotData"));
        service.LoadSingleData<MissionDataList>(new DataMapping("MISSION_DATA", "-", "MissionData"));
        var player = service.GetSingleData<PlayerData>("PLAYER_DATA");
        Assert.Null(player.spotsUnlocked);
        player.Gold = 12.5;
        // After the reload catShoppingTimes reads { 0, 0, 1 }, so the argument 2 bumps the third
        // entry.
        player.AddShoppingTimes(2);
        player.boostersUnlocked.Add("FishingNet1");
        service.GetSingleData<SpotDataSave>("SLOT_DATA").list.Add(new SpotData(3, 7, true));
        service.GetSingleData<MissionDataList>("MISSION_DATA").list.Add(new MissionData(MissionType.Achievement, 101, 4) { isClaimed = true });
        // The second service below has nothing but the written files to read from, so every value
        // it returns proves a round trip through disk.
        service.SaveAll();

        var again = new DataProviderService();
        again.Init();
        again.LoadSingleData<PlayerData>(new DataMapping("PLAYER_DATA", "-", "PData"));
        again.LoadSingleData<SpotDataSave>(new DataMapping("SLOT_DATA", "-", "SpotData"));
        again.LoadSingleData<MissionDataList>(new DataMapping("MISSION_DATA", "-", "MissionData"));
        player = again.GetSingleData<PlayerData>("PLAYER_DATA");
        Assert.Equal(12.5, player.Gold);
        Assert.Equal(new[] { 0, 0, 1 }, player.catShoppingTimes);
        Assert.Equal(new[] { "FishingNet1" }, player.boostersUnlocked);
        var spot = again.GetSingleData<SpotDataSave>("SLOT_DATA").list[0];
        Assert.Equal((3, 7, true), (spot.catLevel, spot.id, spot.isEgg));
        var mission = again.GetSingleData<MissionDataList>("MISSION_DATA").list[0];
        Assert.Equal((MissionType.Achievement, 101, 4, true), (mission.missionType, mission.missionID, mission.process, mission.isClaimed));
    }

    [Fact]
    public void SaveDataKeepsTheFlagsAndTheHighestCat()
    {
        TestGame.NewFolder();
        Assert.False(SaveData.isSoundMute());
        SaveData.MuteSound();
        Assert.True(SaveData.isSoundMute());
        SaveData.MuteSound(mute: false);
        Assert.False(SaveData.isSoundMute());
        Assert.Equal(1, SaveData.HighestCatUnlock());
        SaveData.SetHighestCatUnlock(4);
        Assert.Equal(4, SaveData.HighestCatUnlock());
        Assert.True(SaveData.isTutorialBuy());
        SaveData.AddFirstBuy();
        Assert.False(SaveData.isTutorialBuy());
        // The first call on a fresh folder reports a new day; a second call on the same day
        // reports none.
        Assert.True(SaveData.IsDifferenceDayMission());
        Assert.False(SaveData.IsDifferenceDayMission());
        // Backdating the stored day by one, written here as yyyy-MM-dd, makes the next check see a
        // new day again.
        PlayerPrefs.SetString("MissionDay", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        Assert.True(SaveData.IsDifferenceDayMission());
    }

    [Fact]
    public void NumberTextsUseOneUnitPerThousand()
    {
        var template = Resources.Load<TemplateList>("Template List");
        // 12.7 shows as 12, so small values are cut, not rounded; 1500 gives 1.5K and 2345678
        // gives 2.3M with one decimal kept, while 20000 drops the .0 and reads 20K.
        Assert.Equal("12", template.ParseToString(12.7));
        Assert.Equal("999", template.ParseToString(999));
        Assert.Equal("1.5K", template.ParseToString(1500));
        Assert.Equal("2.3M", template.ParseToString(2345678));
        Assert.Equal("20K", template.ParseToString(20000));
    }

    [Fact]
    public void ThePoolHandsOutAParkedCatAgain()
    {
        TestGame.New();
        var cat = TestGame.PlaceCat("Spot1", 1);
        // Dropping into the bin parks the cat in the pool, inactive.
        TestGame.Do("drag Spot1 Recycle");
        Assert.False(cat.gameObject.activeSelf);
        var again = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat);
        // The pool hands back that same object, active again and with no parent; a second request
        // gets a different object, since the first is in use.
        Assert.Same(cat.gameObject, again);
        Assert.True(again.activeSelf);
        Assert.Null(again.transform.parent);
        Assert.NotSame(again, PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat));
    }

    [Fact]
    public void AnEventReachesEachListenerOnceUntilItStopsListening()
    {
        // Clears listeners left by other tests so that only this one is counted.
        MMEventManager.RemoveAllListeners();
        var heard = 0;
        // The Listener constructor registers itself and MMEventStartListening registers it again,
        // yet heard ends at 1, so a repeated registration does not deliver twice and one stop
        // removes it.
        var listener = new Listener<BuyBoosterEvent>(x => heard++);
        listener.MMEventStartListening();
        MMEventManager.TriggerEvent(new BuyBoosterEvent());
        listener.MMEventStopListening();
        MMEventManager.TriggerEvent(new BuyBoosterEvent());
        Assert.Equal(1, heard);
    }
}
