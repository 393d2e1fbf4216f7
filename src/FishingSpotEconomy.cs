/*
 * Runs the gold income of one fishing spot. The Spot's CatIn and CatOut events attach and detach a
 * cat. While a cat is attached, a Fishing coroutine fills goldInSpot in steps, lets the cat rest,
 * then pays out, and each payout starts Fishing again, so the cycle repeats until the cat leaves.
 * Every gold step is broadcast through OnCoinChange to the Basket. Payouts are scaled by the
 * active gold multiplier and the fishing-earn booster before going to GoldController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FishingSpotEconomy : MonoBehaviour
{
    Spot spot;
    double goldInSpot;
    public CatData catData;
    private TemplateList templateList;
    public Action<double> OnCoinChange;
    public Action<int> OnFullBasket;
    public Basket basket;
    public Cat cat;
    public TextMeshPro goldValueText;
    private int coolDownCountForTutorial = 0;

    GoldX2Data goldX2Data;
    GoldX5Data goldX5Data;
    PlayerData playerData;
    BoosterCollection boosterCollection;
    private void OnEnable()
    {
        templateList = gameObject.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
        goldX2Data = gameObject.GetService<DataService>().GetSingleData<GoldX2Data>("X2_DATA");
        goldX5Data = gameObject.GetService<DataService>().GetSingleData<GoldX5Data>("X5_DATA");
        boosterCollection = gameObject.GetService<DataService>().GetSingleData<BoosterCollection>("BOOSTER_COLLECTION");
        playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
        spot = GetComponent<Spot>();
        spot.CatIn += AssignCat;
        spot.CatOut += ClearCat;
        basket.gameObject.SetActive(false);
        coolDownCountForTutorial = 0;
    }

    public void AssignCat(Cat _cat)
    {
        cat = _cat;
        cat.OnUpdateLevel += UpLevelCat;
        catData = cat.GetData();
        basket.gameObject.SetActive(true);
        cat.CatchFish();
        // Stops any cycle still running on this component before starting a fresh one for the new
        // cat.
        StopAllCoroutines();
        StartCoroutine(Fishing());
    }

    private void UpLevelCat()
    {
        // The data switches to the new level first, so the cycle that the payout restarts fishes
        // at the new level's pace; the payout itself does not read the level.
        if (cat != null)
        {
            catData = cat.GetData();
        }
        CollectGoldInSpot();
    }

    public void ClearCat(Cat _cat)
    {
        _cat.OnUpdateLevel -= UpLevelCat;
        // The payout happens while cat is still set, because CollectGoldInSpot does nothing
        // without a cat; StopAllCoroutines then ends the cycle that the payout restarted.
        CollectGoldInSpot();
        cat = null;
        catData = null;
        StopAllCoroutines();
        goldInSpot = 0;
        basket.gameObject.SetActive(false);
    }

    IEnumerator Fishing()
    {
        yield return StartCoroutine(CollectGoldOverTime());
        yield return StartCoroutine(Rest());
        // Reached only if nothing collected earlier; the payout restarts Fishing, which closes the
        // loop.
        CollectGoldInSpot();
    }

    IEnumerator CollectGoldOverTime()
    {
        if (catData == null)
        {
            yield break;
        }
        // Each fishing time is split into a wait, the cat's CatchFish call, and one more second
        // before the gold lands.
        var prepareTimeFish = new WaitForSeconds(catData.GetFishingTime() - 1f);
        var wait = new WaitForSeconds(1f);
        // Capacity is checked after each wait, yet a step that starts below capacity adds a full
        // rate. With capacity 100 and rate 30, gold goes 30, 60, 90, 120 and then the loop ends.
        while (goldInSpot <= catData.GetGoldCapacity())
        {
            yield return prepareTimeFish;
            if (goldInSpot >= catData.GetGoldCapacity())
            {
                yield break;
            }
            cat.CatchFish();
            yield return wait;
            if (goldInSpot >= catData.GetGoldCapacity())
            {
                yield break;
            }
            goldInSpot += catData.GetFishingGoldRate();
            UpdateGoldEvent();
        }
    }

    public void UpdateGoldEvent()
    {
        OnCoinChange?.Invoke(goldInSpot);
    }

    IEnumerator Rest()
    {
        if (catData == null)
        {
            yield break;
        }

        cat.Rest();
        yield return new WaitForSeconds(catData.restTime);
    }

    public void CollectGoldInSpot()
    {
        if (cat == null)
        {
            return;
        }
        var goldCollected = CalculateGold(goldInSpot);
        goldInSpot = 0;
        GoldController.Instance.AddGold(goldCollected);
        cat.CollectGold();
        basket.Reset();
        if (goldCollected > 0)
        {
            goldValueText.text = "+" + templateList.ParseToString(goldCollected);
            goldValueText.gameObject.SetActive(true);
        }
        basket.ShowCollectCoinEffect();
        // Because this stops every coroutine here and starts a new Fishing, a tap, a level-up or
        // the end of a rest all restart the cycle from the beginning with an empty basket.
        StopAllCoroutines();
        StartCoroutine(Fishing());
    }

    private double CalculateGold(double gold)
    {
        // The x5 multiplier takes precedence and does not stack with x2: 100 gold with x5 active
        // and a 1.2 booster pays 600.
        if (goldX5Data.isX5Active)
        {
            return gold * 5 * GetBooster();
        }
        if (goldX2Data.isX2Active)
        {
            return gold * 2 * GetBooster();
        }
        return gold * GetBooster();
    }

    public double GetGold()
    {
        return goldInSpot;
    }
    public void SetGold(double newGold)
    {
        goldInSpot = newGold;
    }
    public double GetMaxGold()
    {
        return catData.GetGoldCapacity();
    }

    public float GetBooster()
    {
        int maxLevelFishingEarn =playerData.fishingEarnLevel;
        // Level 0 gives a factor of 1. Otherwise the value of the booster matching that level is
        // added to 1, so a value of 0.2 gives 1.2.
        if(maxLevelFishingEarn == 0)
        {
            return 1;
        }
        var booster = boosterCollection.list.Find(x => x.boosterType == BoosterType.FishingGoldEarn && x.level == maxLevelFishingEarn);
        return 1 + booster.value;
    }

}
