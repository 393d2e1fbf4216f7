using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on a data folder of its own, and reads the game's state.
/// </summary>
public static class TestGame
{
    public static string Folder;

    public static void New()
    {
        NewFolder();
        Restart();
    }

    /// <summary>
    /// Points the saves and PlayerPrefs at a new empty folder.
    /// </summary>
    public static void NewFolder()
    {
        Folder = Path.Combine(Path.GetTempPath(), "cat-game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        Application.persistentDataPath = Folder;
    }

    /// <summary>
    /// A new game whose first merge, the tutorial step that saving and the walk wait for, is done.
    /// </summary>
    public static void NewAfterFirstMerge()
    {
        New();
        TutorialManager.Instance.Finish(TutorialManager.FIRST_MERGE);
        Restart();
    }

    /// <summary>
    /// A new start on the same data folder, as after quitting.
    /// </summary>
    public static void Restart()
    {
        Application.persistentDataPath = Folder;
        Engine.Reset();
        MMEventManager.RemoveAllListeners();
        GameHost.Start();
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            GameHost.Execute(command);
        }
    }

    public static string Show()
    {
        return GameHost.Execute("show");
    }

    public static T Data<T>(string key)
    {
        return UnityEngine.Object.FindObjectOfType<ServiceCenter>().GetService<DataService>().GetSingleData<T>(key);
    }

    public static PlayerData Player => Data<PlayerData>("PLAYER_DATA");

    public static T Find<T>(string path) where T : Component
    {
        return GameHost.Find(path).GetComponent<T>();
    }

    public static GameObject Find(string path)
    {
        return GameHost.Find(path);
    }

    public static Cat CatOn(string spot)
    {
        return Find<Spot>(spot).cat;
    }

    public static string SaveFile(string name)
    {
        return Path.Combine(Folder, "DataGame", name + ".json");
    }

    /// <summary>
    /// Puts a cat on a spot as the shop and the restore do.
    /// </summary>
    public static Cat PlaceCat(string spot, int level, bool egg = false)
    {
        var cat = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat).GetComponent<Cat>();
        cat.isEgg = egg;
        cat.SetLevel(level);
        MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent(cat, Find<Spot>(spot)));
        Engine.Step();
        return cat;
    }
}
