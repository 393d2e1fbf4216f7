/*
 * Tests the service classes one by one: keyed object references, per-object tracking callbacks,
 * data flows that feed IReactive trackers through DataController, the ValueCustom change event,
 * the CameraCache lookup, and DataProviderService's multi-file loading. Tracked and Tracker<T> are
 * minimal implementations for the tests to register.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalnoNex;
using UnityEngine;
using Xunit;

public class ServiceTests
{
    class Tracked : ITracking
    {
    }

    class Tracker<T> : IReactive<T>
    {
        public List<T> heard;

        public void OnDataUpdate(List<T> datas)
        {
            // Copies the list, so later changes to the flow's list do not alter what was heard.
            heard = datas.ToList();
        }
    }

    [Fact]
    public void ObjectReferencesAreFoundByKeyAndType()
    {
        var service = new ObjectReferenceService();
        service.Init();
        var tracked = new Tracked();
        service.AddReference("player", tracked);
        Assert.Same(tracked, service.GetObject<Tracked>("player"));
        // A known key with the wrong type gives null rather than throwing; adding a key twice
        // throws ArgumentException.
        Assert.Null(service.GetObject<string>("player"));
        Assert.Null(service.GetObject<Tracked>("missing"));
        Assert.Throws<ArgumentException>(() => service.AddReference("player", tracked));
    }

    [Fact]
    public void TrackingCallsAnObjectsCallbacksInOrderUntilRemoved()
    {
        var service = new TrackingService();
        var tracked = new Tracked();
        var calls = new List<string>();
        Action first = () => calls.Add("first");
        // A callback added before Init never shows up in the calls, so Init starts from an empty
        // set of callbacks.
        service.AddTracking(tracked, () => calls.Add("lost"));
        service.Init();
        service.AddTracking(tracked, first);
        service.AddTracking(tracked, () => calls.Add("second"));
        // Callbacks run in the order added; after first is removed only second runs, and updating
        // an untracked object calls nothing.
        service.UpdateObject(tracked);
        service.RemoveTracking(tracked, first);
        service.UpdateObject(tracked);
        service.UpdateObject(new Tracked());
        Assert.Equal(new[] { "first", "second", "second" }, calls);
    }

    [Fact]
    public void TrackersAddedThroughTheControllerHearTheirFlowUntilRemoved()
    {
        TestGame.New();
        var controller = UnityEngine.Object.FindObjectOfType<DataController>();
        var cats = new Tracker<Cat>();
        var spots = new Tracker<Spot>();
        controller.AddTracker(cats);
        controller.AddTracker(spots);
        // Each tracker type has exactly one flow in dataFlows, found here by its generic type.
        var catFlow = controller.dataFlows.Keys.OfType<DataFlow<Cat>>().Single();
        var spotFlow = controller.dataFlows.Keys.OfType<DataFlow<Spot>>().Single();
        var cat = TestGame.PlaceCat("Spot1", 1);
        catFlow.AddData(cat);
        spotFlow.AddData(TestGame.Find<Spot>("Spot1"));
        catFlow.UpdateData();
        spotFlow.UpdateData();
        Assert.Equal(new[] { cat }, cats.heard);
        Assert.Equal("Spot1", spots.heard.Single().name);

        // After removal the tracker keeps its last list and hears no more, so heard still holds
        // one cat.
        controller.RemoveTracker(cats);
        catFlow.AddData(cat);
        catFlow.UpdateData();
        Assert.Single(cats.heard);
    }

    [Fact]
    public void ValueCustomTellsItsListenerOfANewValue()
    {
        var value = new ValueCustom<int>();
        var heard = new List<int>();
        value.OnChangeValue += heard.Add;
        value.SetValue(3);
        Assert.Equal(3, value.value);
        Assert.Equal(new[] { 3 }, heard);
    }

    [Fact]
    public void CameraCacheFindsTheMainCameraAgainAfterItIsDestroyed()
    {
        TestGame.New();
        var first = CameraCache.Main;
        Assert.Same(Camera.main, first);
        // Once the cached camera is destroyed, CameraCache must find the camera now tagged
        // MainCamera.
        UnityEngine.Object.Destroy(first.gameObject);
        var second = new GameObject("Second Camera", typeof(Camera));
        second.tag = "MainCamera";
        Assert.Same(second.GetComponent<Camera>(), CameraCache.Main);
    }

    [Fact]
    public void MultipleDataIsSeededFromResourcesOnceThenReadFromTheFolder()
    {
        TestGame.NewFolder();
        var service = new DataProviderService();
        service.Init();
        // With an empty folder the data comes from the TestPlayers resources, gold 5 and 7; an
        // unknown key gives null.
        service.LoadMultipleData<PlayerData>(new DataMapping("PLAYERS", "TestPlayers", "Players"));
        Assert.Equal(new[] { 5.0, 7.0 }, service.GetDataArray<PlayerData>("PLAYERS").Select(x => x.Gold));
        Assert.Null(service.GetDataArray<PlayerData>("MISSING"));

        // Changing one file in the Players folder changes only that entry on the next load, so
        // later loads read the folder, not the resources.
        File.WriteAllText("Players".GetPath() + "/second.json", "{\"Gold\":9}");
        var again = new DataProviderService();
        again.Init();
        again.LoadMultipleData<PlayerData>(new DataMapping("PLAYERS", "TestPlayers", "Players"));
        Assert.Equal(new[] { 5.0, 9.0 }, again.GetDataArray<PlayerData>("PLAYERS").Select(x => x.Gold));
    }
}
