/*
 * Tracks which spots exist and which are unlocked. OnEnable hides every fishing spot except the
 * predefined ones. Start, which runs after it, reactivates each spot whose ID is in the player's
 * unlocked list and drops unlocked fishing spots from orderUnlockFishing. Unlock calls then open
 * the next locked spot and record its ID, and the Find methods search spots for placement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MoreMountains.NiceVibrations;
using UnityEngine;
public class SpotManager : Singleton<SpotManager>
{
    public List<Spot> spots;
    public List<Spot> fishingSpots;
    public List<Spot> preDefineFishingSpot;
    public List<Spot> orderUnlockFishing;
    PlayerData playerData;

    void OnEnable()
    {
        if(fishingSpots == null)
        {
            return;
        }
        for (int i = 0; i < fishingSpots.Count; i++)
        {
            fishingSpots[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < preDefineFishingSpot.Count; i++)
        {
            preDefineFishingSpot[i].gameObject.SetActive(true);
        }        
    }
    void Start()
    {
        playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
        if(spots == null)
        {
            return;
        }
        if(playerData.spotsUnlocked == null)
        {
            return;
        }
        for (int i = 0; i < spots.Count; i++)
        {
            if(playerData.spotsUnlocked.Contains(spots[i].ID))
            {
                spots[i].gameObject.SetActive(true);
                if (spots[i].isFishingSpot)
                {
                    // Keeps the head of the queue on the next locked fishing spot: with the queue
                    // A, B, C and A already unlocked, the next unlock opens B.
                    orderUnlockFishing.Remove(spots[i]);
                }

            }
        }
    }

    public void UnlockFishingSpot()
    {
        if(orderUnlockFishing.Count<=0)
        {
            return;
        }
        if(playerData.spotsUnlocked == null)
        {
            playerData.spotsUnlocked = new List<int>();
        }
        orderUnlockFishing[0].gameObject.SetActive(true);
        playerData.spotsUnlocked.Add(orderUnlockFishing[0].ID);
        orderUnlockFishing.RemoveAt(0);
    }
    public void UnlockNormalSpot()
    {
        // Picks the first inactive normal spot in list order; when none is left, nothing is
        // unlocked.
        var normal = spots.Find(spot=>!spot.isFishingSpot && !spot.gameObject.activeSelf);
        if (playerData.spotsUnlocked == null)
            {
                playerData.spotsUnlocked = new List<int>();
            }
        if(normal!= null)
        {
            playerData.spotsUnlocked.Add(normal.ID);
            normal.gameObject.SetActive(true);
        }
    }
    public Spot FindNearestSpot(Cat cat)
    {
        // Returns the first active spot in list order within 1.5 units, which is not necessarily
        // the closest one.
        var nearestSpot = spots.Find(x => Vector2.Distance(x.transform.position, cat.transform.position) < 1.5f && x.gameObject.activeSelf);
        return nearestSpot;
    }

    public Spot FindSpotByCat(Cat cat)
    {
        // Returns null when no spot holds the cat.
        return spots.Find(x => x.cat == cat);
    }
    public List<Spot> FindEmptySpots()
    {
        // Only active, empty, normal spots count, so fishing spots are never offered.
        return spots.FindAll(x=>x.isEmpty() && !x.isFishingSpot && x.gameObject.activeSelf);
    }
}
