/*
 * Keeps the room scene in step with progress. At start it pins the left wall relative to the
 * screen's edge and shows the on-spot animation of the highest unlocked cat. On every camera slide
 * it refreshes that animation and turns on unlocked boosters. When the slide lands in the room, it
 * marks the boosters named in the "NewBooster" preference.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class RoomSetup : MonoBehaviour, MMEventListener<SlideCameraEvent>
{
    public Transform room;
    public GameObject leftWall;
    public List<GameObject> boosters;
    public SkeletonAnimation skeletonAnimation;
    CatDataCollection catDataCollection;
    PlayerData playerData;
    private void Start()
    {
        playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
        maxX = CameraCache.Main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)).x;
        maxY = CameraCache.Main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height)).y;
        // The screen's top-right corner in world space gives maxX; with maxX 5 and the room at x
        // 20, the wall lands at 15.25.
        leftWall.transform.SetX(room.transform.position.x - maxX + 0.25f);
        catDataCollection = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
        UpdateCatSlot();
    }
    void UpdateCatSlot()
    {
        var catType = SaveData.HighestCatUnlock();
        skeletonAnimation.skeletonDataAsset = catDataCollection.list[catType].OnSpotAnim;
        skeletonAnimation.Initialize(true);
    }
    float maxX = 0;
    float maxY = 0;
    public void OnMMEvent(SlideCameraEvent eventType)
    {
        UpdateCatSlot();
        for (int i = 0; i < boosters.Count; i++)
        {
            // Boosters are matched by GameObject name and are only ever switched on here, never
            // off.
            if (isPlayerUnlocked(boosters[i].name))
            {
                boosters[i].SetActive(true);
            }
        }
        
        if (eventType.area == GameArea.Room)
        {
            var newBoosters = PlayerPrefs.GetString("NewBooster");
            for (int i = 0; i < boosters.Count; i++)
            {
                // The first child of every booster is hidden, then shown again for each booster
                // whose name appears anywhere in the stored string.
                boosters[i].transform.GetChild(0).gameObject.SetActive(false);                
            }
            for (int i = 0; i < boosters.Count; i++)
            {
                if (newBoosters.Contains(boosters[i].name))
                {
                    boosters[i].transform.GetChild(0).gameObject.SetActive(true);
                }      
            }
        }
        // Cleared after every slide, not only slides to the room, so a slide elsewhere first
        // discards the pending names.
        PlayerPrefs.SetString("NewBooster",string.Empty);
    }

    bool isPlayerUnlocked(string boosterName)
    {
        for (int i = 0; i < playerData.boostersUnlocked.Count; i++)
        {
            if (playerData.boostersUnlocked[i] == boosterName)
            {
                return true;
            }
        }
        return false;
    }

    private void OnEnable()
    {
        this.MMEventStartListening<SlideCameraEvent>();
    }

    private void OnDisable()
    {
        this.MMEventStopListening<SlideCameraEvent>();
    }
}
