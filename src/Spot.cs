/*
 * A slot a cat can occupy, either a fishing spot or a normal one. AddCat and ClearSpot change the
 * occupant and keep the level label in step through the cat's OnUpdateLevel event. They also raise
 * CatIn and CatOut, which FishingSpotEconomy uses to start and stop income.
 */
using System;
using TalnoNex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Spot : MonoBehaviour, MMEventListener<MMMoveCatEvent>, MMEventListener<MMFinishMoveCatEvent>,IData
{
    public int ID;
    public Cat cat;
    public bool isFishingSpot;
    public Action<Cat> CatIn;
    public Action<Cat> CatOut;
    public int layerOrder;
    public GameObject catNumber;
    private TextMeshPro numberText;

    /// <summary>
    /// CatOut is invoked after cat is cleared, with the cat that left.
    /// </summary>
    public void ClearSpot()
    {
        // Unsubscribed before the reference is dropped; otherwise the old cat's level-ups would
        // keep rewriting this spot's label.
        cat.OnUpdateLevel -= UpgradeCat;
        var leavingCat = cat;
        cat = null;
        CatOut?.Invoke(leavingCat);
        catNumber.SetActive(false);
    }
    public void AddCat(Cat _cat)
    {
        // numberText is fetched in OnEnable, so the spot must have been enabled before a cat is
        // added.
        cat = _cat;
        cat.OnUpdateLevel += UpgradeCat;
        numberText.text = string.Empty + cat.GetLevel();
        catNumber.SetActive(true);
        if (isFishingSpot)
        {
            cat.GoFishing();
        }
        else
        {
            cat.GoSpot();
        }
        // CatIn fires last, after the cat has been sent fishing or to the spot.
        CatIn?.Invoke(cat);
    }
    public void UpgradeCat()
    {
        numberText.text = string.Empty+ cat.GetLevel();
    }

    public void OnMMEvent(MMMoveCatEvent eventType)
    {
        if(isEmpty())
        {
            return;
        }
        if(eventType.cat.isEgg || cat.isEgg)
        {
            return;
        }        
    }
    public bool isEmpty()
    {
        return cat == null;
    }

    public void OnMMEvent(MMFinishMoveCatEvent eventType)
    {
    }

    private void OnEnable()
    {
        numberText = catNumber.GetComponentInChildren<TextMeshPro>();
        this.MMEventStartListening<MMMoveCatEvent>();
        this.MMEventStartListening<MMFinishMoveCatEvent>();
    }
    private void OnDisable()
    {
        this.MMEventStopListening<MMMoveCatEvent>();
        this.MMEventStopListening<MMFinishMoveCatEvent>();
    }
    Type IData.GetType()
    {
        return base.GetType();
    }
}
