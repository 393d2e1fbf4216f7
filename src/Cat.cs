/*
 * A cat's state is held here: its level, whether it is still an egg and whether it is fishing. An
 * Action is raised after each change so that listeners such as CatGraphic can redraw. Per-level
 * stats come from the shared CatDataCollection asset, indexed by the cat's level. CatData turns a
 * level into a fishing gold rate, a fishing time and a gold capacity, which GoldController
 * combines into gold per second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TalnoNex;

public class Cat : MonoBehaviour, IData
{
    public bool isEgg;
    public bool isFishing;
    /// <summary>
    /// Used directly as an index into CatDataCollection.list, so level 0 reads the first entry and
    /// every level in use needs an entry.
    /// </summary>
    [SerializeField] private int level = 0;
    public Action OnUpdateLevel;
    public Action OnUnlockCat;
    public Action OnFishing;
    public Action OnSpot;
    public Action OnCatchFish;
    public Action OnCollectGold;
    public Action OnRest;

    private CatDataCollection catData;
    private void Start()
    {
        catData = this.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
    }

    public void UpgradeLevel()
    {
        level++;
        if (OnUpdateLevel != null)
        {
            OnUpdateLevel();
        }
    }
    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int _level)
    {
        level = _level;
    }

    /// <summary>
    /// isEgg is cleared before OnUnlockCat fires, so handlers such as CatGraphic.ChangeGraphic
    /// already draw the hatched cat. The pooled effect is then placed at the cat's position, a tap
    /// sound plays and MMOpenEggEvent is broadcast.
    /// </summary>
    public void Unlock()
    {
        isEgg = false;
        if (OnUnlockCat != null)
        {
            OnUnlockCat();
        }
        var effect = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.UnlockCat);
        effect.transform.position = this.transform.position;
        SoundManager.PlaySFX("Tap_Item", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
        MMEventManager.TriggerEvent(new MMOpenEggEvent(this));
    }

    /// <summary>
    /// The flag is set before the event so the redraw picks the fishing pose; GoSpot clears it the
    /// same way.
    /// </summary>
    public void GoFishing()
    {
        isFishing = true;
        if (OnFishing != null)
        {
            OnFishing();
        }
    }

    public void CatchFish()
    {
        if (OnCatchFish != null)
        {
            OnCatchFish();
        }
    }

    public void CollectGold()
    {
        if (OnCollectGold != null)
        {
            OnCollectGold();
        }
    }

    public void Rest()
    {
        if (OnRest != null)
        {
            OnRest();
        }
    }

    public void GoSpot()
    {
        isFishing = false;
        if (OnSpot != null)
        {
            OnSpot();
        }
    }

    /// <summary>
    /// The collection is loaded here too because other components, such as CatGraphic in its Start,
    /// may call this before this Start has run.
    /// </summary>
    public CatData GetData()
    {
        if (catData == null)
        {
            catData = this.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
        }
        return catData.list[level];
    }


    Type IData.GetType()
    {
        return GetType();
    }
}

[CreateAssetMenu]
public class CatDataCollection : ScriptableObject
{
    public static double basicFishingGoldRate = 10;
    public static float basicFishingTime = 3f;
    public List<CatData> list = new List<CatData>();
}

[Serializable]
public class CatData
{
    public int level;
    public string catName;
    public Sprite EggImage;
    public Sprite catIcon;
    public Spine.Unity.SkeletonDataAsset OnSpotAnim;
    public Spine.Unity.SkeletonDataAsset fishingAnim;
    public float restTime;
    public float fistTimeConfig = 0.5f;

    /// <summary>
    /// The rate roughly doubles per level: level 1 gives 10, and level 3 gives 10 × 2.03² ≈ 41.2.
    /// </summary>
    public double GetFishingGoldRate()
    {
        return CatDataCollection.basicFishingGoldRate * Mathf.Pow(2.03f, level - 1);
    }

    //math: y = 3x0.96^(t-1) t=level  
    public float GetFishingTime()
    {
        return CatDataCollection.basicFishingTime * Mathf.Pow(0.96f, level - 1);
    }

    /// <summary>
    /// Capacity is five times the rate, so it is 50 at level 1; GoldController divides it back by
    /// the rate and always gets 5.
    /// </summary>
    public double GetGoldCapacity()
    {
        return GetFishingGoldRate() * 5;
    }

}
