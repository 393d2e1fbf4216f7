/*
 * The player's gold and the gold-per-second rate are kept here. The rate is rebuilt from the cats
 * on SpotManager's fishing spots whenever a cat is moved, merged or assigned, or a boost starts or
 * ends, and it is pushed to OnChangeGoldAvg listeners. Update counts down the x2 and x5 boost
 * timers held in shared data objects and ends each boost when it runs out. Gold changes go to
 * PlayerData and are broadcast as MMGoldChangeEvent with the new total.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalnoNex;
using TalnoNex.Booster;

public class GoldController : Singleton<GoldController>,
    MMEventListener<MMFinishMergeCatEvent>,
    MMEventListener<MMMoveCatEvent>,
    MMEventListener<MMFinishMoveCatEvent>
{
    public Action<double> OnChangeGoldAvg;
    public Action OnX2Gold;
    public GameObject goldEffect;
    public List<Spot> fishingSpot;
    private PlayerData playerData;
    private GoldX2Data goldX2Data;
    private GoldX5Data goldX5Data;
    private BoosterCollection boosterCollection;

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Waits until the end of the first frame before loading PLAYER_DATA and reporting the
        // starting rate and gold total.
        yield return new WaitForEndOfFrame();
        playerData = this.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }

        MMEventManager.TriggerEvent(new MMGoldChangeEvent(playerData.Gold));
    }

    // Update is called once per frame
    void Update()
    {
        // goldX2Data and goldX5Data are loaded in OnEnable, which runs before the first Update.
        if (goldX2Data.isX2Active)
        {
            goldX2Data.currentCoolDown -= Time.deltaTime;
            if (goldX2Data.currentCoolDown <= 0)
            {
                DisableX2Gold();
            }
        }
        if (goldX5Data.isX5Active)
        {
            goldX5Data.currentCoolDown -= Time.deltaTime;
            if (goldX5Data.currentCoolDown <= 0)
            {
                DisableX5Gold();
            }
        }
    }

    /// <summary>
    /// The cat argument is not used; the rate is recomputed from all fishing spots, as in
    /// RemoveCatFishing.
    /// </summary>
    public void AssignNewCatToFishing(Cat _cat)
    {
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }
    }

    public void RemoveCatFishing(Cat _cat)
    {
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }
    }

    /// <summary>
    /// Boosts do not stack: x5 takes precedence, so a base of 4 gold/s gives 20 with x5 active
    /// whether or not x2 is also on, and 8 with only x2.
    /// </summary>
    public double CalculateGoldAvg()
    {
        var goldAvg = CalculateBaseGoldAvg();
        if (goldX5Data.isX5Active)
        {
            goldAvg *= 5;
        }
        else if (goldX2Data.isX2Active)
        {
            goldAvg *= 2;
        }
        return goldAvg;
    }

    /// <summary>
    /// The fishing cats' gold per second with boosters, without the live x2 or x5.
    /// </summary>
    public double CalculateBaseGoldAvg()
    {
        var spots = SpotManager.Instance.fishingSpots;
        double goldAvg = 0;
        for (var i = 0; i < spots.Count; i++)
        {
            if (spots[i].cat != null)
            {
                goldAvg += GetGoldAvg(spots[i].cat.GetData());
            }
        }
        return goldAvg;
    }

    public void EnableX2Gold()
    {
        goldX2Data.AddTime();
        if (OnX2Gold != null)
        {
            OnX2Gold();
        }
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }

        goldEffect.SetActive(true);
    }

    /// <summary>
    /// Sets the x2 timer to an exact number of seconds, as CheckingGoldOffline does to resume a
    /// boost after time away, whereas the other overload calls AddTime.
    /// </summary>
    public void EnableX2Gold(int time)
    {
        goldX2Data.SetTime(time);
        if (OnX2Gold != null)
        {
            OnX2Gold();
        }
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }

        goldEffect.SetActive(true);
    }

    public void DisableX2Gold()
    {
        goldX2Data.Reset();
        if (OnX2Gold != null)
        {
            OnX2Gold();
        }
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }

        // The effect stays on while x5 is still running.
        if (!goldX5Data.isX5Active)
        {
            goldEffect.SetActive(false);
        }
    }

    public void EnableX5Gold()
    {
        goldX5Data.AddTime();
        // x5 changes also raise OnX2Gold, the one Action used for boost state changes.
        if (OnX2Gold != null)
        {
            OnX2Gold();
        }
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }

        goldEffect.SetActive(true);
    }

    public void DisableX5Gold()
    {
        goldX5Data.Reset();
        if (OnX2Gold != null)
        {
            OnX2Gold();
        }
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }

        if (!goldX2Data.isX2Active)
        {
            goldEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Capacity divided by rate is always 5, so rest time is divided by 5 and added to fishing
    /// time. At level 1 with restTime 10 and no booster, this gives 10 × 1 / (10 / 5 + 3) = 2
    /// gold/s.
    /// </summary>
    private double GetGoldAvg(CatData catData)
    {
        var cycleTime = (float)catData.GetGoldCapacity() / (float)catData.GetFishingGoldRate();
        var restTime = catData.restTime / cycleTime;

        return (float)catData.GetFishingGoldRate() * GetBooster() / (restTime + catData.GetFishingTime());
    }

    public void AddGold(double gold)
    {
        // The event carries the new total, not the amount added.
        playerData.Gold += gold;
        MMEventManager.TriggerEvent(new MMGoldChangeEvent(playerData.Gold));
    }

    public double GetGold()
    {
        return playerData.Gold;
    }

    public void UpdateGoldInfo()
    {
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }
    }

    public void SpendGold(double goldSpend)
    {
        playerData.Gold -= goldSpend;
        MMEventManager.TriggerEvent(new MMGoldChangeEvent(playerData.Gold));
    }

    public void OnMMEvent(MMFinishMergeCatEvent eventType)
    {
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }
    }

    public void OnMMEvent(MMMoveCatEvent eventType)
    {
        RemoveCatFishing(eventType.cat);
    }

    public void OnMMEvent(MMFinishMoveCatEvent eventType)
    {
        if (OnChangeGoldAvg != null)
        {
            OnChangeGoldAvg(CalculateGoldAvg());
        }
    }

    /// <summary>
    /// Level 0 means no booster and returns 1. Otherwise it looks up the FishingGoldEarn booster at
    /// the player's level, so a value of 0.25 gives 1.25.
    /// </summary>
    public float GetBooster()
    {
        var maxLevelFishingEarn = playerData.fishingEarnLevel;
        if (maxLevelFishingEarn == 0)
        {
            return 1;
        }
        else
        {
            var boosterData = boosterCollection.list.Find(x => x.boosterType == BoosterType.FishingGoldEarn && x.level == maxLevelFishingEarn);
            return 1 + boosterData.value;
        }
    }

    private void OnEnable()
    {
        goldX2Data = this.GetService<DataService>().GetSingleData<GoldX2Data>("X2_DATA");
        goldX5Data = this.GetService<DataService>().GetSingleData<GoldX5Data>("X5_DATA");
        // All three data objects are fetched before listening starts, so event handlers and Update
        // can use them.
        boosterCollection = this.GetService<DataService>().GetSingleData<BoosterCollection>("BOOSTER_COLLECTION");
        // this is how you start listening to events
        EventRegister.MMEventStartListening<MMFinishMergeCatEvent>(this);
        EventRegister.MMEventStartListening<MMMoveCatEvent>(this);
        EventRegister.MMEventStartListening<MMFinishMoveCatEvent>(this);
    }

    //This is how you stop listening to events
    private void OnDisable()
    {
        EventRegister.MMEventStopListening<MMFinishMergeCatEvent>(this);
        EventRegister.MMEventStopListening<MMMoveCatEvent>(this);
        EventRegister.MMEventStopListening<MMFinishMoveCatEvent>(this);
    }
}
