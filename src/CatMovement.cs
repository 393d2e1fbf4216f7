using UnityEngine;

/// <summary>
/// Puts its cat into the spot it is assigned to, and lets the player drag it: onto an empty spot,
/// onto a hatched cat of its level to merge, onto any other cat to swap, or into the recycle bin.
/// </summary>
public class CatMovement : MonoBehaviour, MMEventListener<MMAssignCatToSpotEvent>
{
    public Cat cat;
    private Spot fromSpot;

    public void OnMMEvent(MMAssignCatToSpotEvent eventType)
    {
        if (eventType.cat != cat)
        {
            return;
        }
        transform.SetXY(eventType.spot.transform.position.x, eventType.spot.transform.position.y);
        eventType.spot.AddCat(cat);
        if (eventType.spot.isFishingSpot)
        {
            GoldController.Instance.AssignNewCatToFishing(cat);
        }
    }

    private void OnMouseDown()
    {
        fromSpot = SpotManager.Instance.FindSpotByCat(cat);
        if (fromSpot == null)
        {
            return;
        }
        fromSpot.ClearSpot();
        MMEventManager.TriggerEvent(new MMMoveCatEvent(cat));
    }

    private void OnMouseDrag()
    {
        if (fromSpot == null)
        {
            return;
        }
        var pointer = CameraCache.Main.ScreenToWorldPoint(Input.mousePosition);
        transform.SetXY(pointer.x, pointer.y);
    }

    private void OnMouseUp()
    {
        if (fromSpot == null)
        {
            return;
        }
        var startSpot = fromSpot;
        fromSpot = null;
        var recycle = FindObjectOfType<Recycle>();
        if (recycle != null && Vector2.Distance(recycle.transform.position, transform.position) < 1.5f)
        {
            recycle.DestroyCat(cat);
            MMEventManager.TriggerEvent(new MMFinishMoveCatEvent());
            return;
        }
        var spot = SpotManager.Instance.FindNearestSpot(cat);
        if (spot == null)
        {
            MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent(cat, startSpot));
            MMEventManager.TriggerEvent(new MMFinishMoveCatEvent());
        }
        else if (spot.isEmpty())
        {
            MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent(cat, spot));
        }
        else if (CanMerge(spot.cat))
        {
            Merge(spot.cat);
        }
        else
        {
            var other = spot.cat;
            spot.ClearSpot();
            MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent(other, startSpot));
            MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent(cat, spot));
            MMEventManager.TriggerEvent(new MMSwapCatEvent());
        }
    }

    private bool CanMerge(Cat other)
    {
        var catDataCollection = this.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
        return !cat.isEgg && !other.isEgg && other.GetLevel() == cat.GetLevel() && cat.GetLevel() + 1 < catDataCollection.list.Count;
    }

    /// <summary>
    /// The cat on the spot goes up a level and the dragged one goes back to the pool. A level never
    /// reached before is recorded and shown in the fusion popup.
    /// </summary>
    private void Merge(Cat other)
    {
        other.UpgradeLevel();
        transform.SetParent(PoolingSystem.Instance.transform);
        gameObject.SetActive(false);
        MMEventManager.TriggerEvent(new MMMergeCatEvent());
        int newLevel = other.GetLevel();
        if (newLevel > SaveData.HighestCatUnlock())
        {
            SaveData.SetHighestCatUnlock(newLevel);
            MMEventManager.TriggerEvent(new MMUnlockCatEvent(newLevel));
            var fusionPopup = FindObjectOfType<FusionPopup>(true);
            fusionPopup.gameObject.SetActive(true);
            fusionPopup.Setup(newLevel - 1);
        }
        TutorialManager.Instance.Finish(TutorialManager.FIRST_MERGE);
        MMEventManager.TriggerEvent(new MMFinishMergeCatEvent());
    }

    private void OnEnable()
    {
        this.MMEventStartListening<MMAssignCatToSpotEvent>();
    }

    private void OnDisable()
    {
        this.MMEventStopListening<MMAssignCatToSpotEvent>();
    }
}
