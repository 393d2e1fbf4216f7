/*
 * Holds the game's services in an inspector-serialized list, keeps itself across scene loads, and
 * initializes every service when enabled. Services are fetched by type. Save gathers spot and x2
 * state into the data service's objects before writing all mapped files.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class ServiceCenter : SerializedMonoBehaviour
{
    [SerializeField] List<IGameService> services;

    void OnEnable()
    {
        DontDestroyOnLoad(this);
        InitServices();
        InitReference();
    }
    private void InitServices()
    {
        services.ForEach(x => x.Init());
    }
    private void InitReference()
    {
        ObjectReferenceService objectReferenceService = services.Find(x => x is ObjectReferenceService) as ObjectReferenceService;
    }


    public T GetService<T>() where T : IGameService
    {
        // Returns the first service assignable to T, so GetService<DataService>() yields a
        // DataProviderService; with no match the result is null.
        return (T)services.Find(x => x is T);
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Saving is skipped until the FIRST_MERGE tutorial step is finished, so early state is never
    /// written. Only losing the focus saves: the focus that every start gets would write the x2
    /// time away before the offline check reads it.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus && Singleton<TutorialManager>.Instance.isFinish(TutorialManager.FIRST_MERGE))
            Save();
    }

    void OnApplicationQuit()
    {
        if(Singleton<TutorialManager>.Instance.isFinish(TutorialManager.FIRST_MERGE))
        Save();
    }

    public void ResetGame()
    {
        // Only PlayerPrefs are cleared; the JSON files under DataGame stay.
        PlayerPrefs.DeleteAll();
    }

    public void Save()
    {
        List<Spot> spots = Singleton<SpotManager>.Instance.spots;
        if (spots == null)
            return;

        DataService dataService = GetService<DataService>();

        var saveData = GetService<DataService>().GetSingleData<SpotDataSave>("SLOT_DATA");
        // Cleared before refilling, so spots emptied since the last save drop out of the saved
        // list.
        saveData.list.Clear();

        var playerData = GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");

        var goldX2 = GetService<DataService>().GetSingleData<GoldX2Data>("X2_DATA");
        // The cooldown is truncated to whole seconds, so 1799.6 becomes 1799.
        playerData.timeX2 = (int)goldX2.currentCoolDown;

        for (int i = 0; i < spots.Count; i++)
        {
            if (spots[i].cat != null)
                saveData.list.Add(new SpotData(spots[i].cat.GetLevel(), spots[i].ID, spots[i].cat.isEgg));
        }
        // Runs only after the in-memory objects above are updated, since SaveAll serializes them
        // as they are.
        dataService.SaveAll();
    }
}
public static class ServiceExtension
{
    static ServiceCenter serviceCenter;
    public static T GetService<T>(this GameObject gameObject) where T : IGameService
    {
        if (serviceCenter == null)
        {
            // The first ServiceCenter found is cached; Unity's null check makes it search again
            // after that object is destroyed.
            serviceCenter = GameObject.FindObjectOfType<ServiceCenter>();
        }
        return serviceCenter.GetService<T>();
    }
    public static T GetService<T>(this Component component) where T : IGameService
    {
        return component.gameObject.GetService<T>();
    }
}
