/*
 * Checks that a first start on an empty folder writes the three save files, seeds one
 * zero-progress mission per collection item and shows a free quick buy, and that later restarts
 * load edited saves.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewStartCreatesTheSavesAndSeedsMissionsAndTheNextStartLoadsThem()
    {
        TestGame.New();
        Assert.True(File.Exists(TestGame.SaveFile("PData")));
        Assert.True(File.Exists(TestGame.SaveFile("SpotData")));
        Assert.True(File.Exists(TestGame.SaveFile("MissionData")));
        var missions = TestGame.Data<MissionDataList>("MISSION_DATA").list;
        var collection = Resources.Load<MissionCollection>("Mission Collection").list;
        // Sequence equality is ordered, so seeded missions must match the collection's IDs in the
        // same order.
        Assert.Equal(collection.Select(x => x.ID), missions.Select(x => x.missionID));
        Assert.All(missions, x => Assert.Equal(0, x.process));
        Assert.Contains("Shop/QuickBuyButton/Price: Free", TestGame.Show());

        File.WriteAllText(TestGame.SaveFile("PData"), "{\"Gold\":1234.0,\"Gem\":7}");
        TestGame.Restart();
        Assert.Equal(1234, TestGame.Player.Gold);
        Assert.Equal(7, TestGame.Player.Gem);
        Assert.Equal(collection.Count, TestGame.Data<MissionDataList>("MISSION_DATA").list.Count);

        // A null list must be reseeded to the full collection on restart.
        File.WriteAllText(TestGame.SaveFile("MissionData"), "{\"list\":null}");
        TestGame.Restart();
        Assert.Equal(collection.Count, TestGame.Data<MissionDataList>("MISSION_DATA").list.Count);
    }
}
