/*
 * Rebuilds saved cats at start. For each saved slot with a cat level above zero, it activates the
 * spot with the matching ID and takes a cat from the pool. It restores the cat's egg flag and
 * level, places it 2.5 units above the spot and raises MMAssignCatToSpotEvent for it.
 */
using UnityEngine;
public class GameSetup : MonoBehaviour
{
    public Cat catPrefab;
    SpotManager spotManager;
    void Start()
    {
        // Saved cats are restored only after the first merge.
        if (!TutorialManager.Instance.isFinish(TutorialManager.FIRST_MERGE))
        {
            return;
        }
        spotManager = FindObjectOfType<SpotManager>();
        var spotSaved = gameObject.GetService<DataService>().GetSingleData<SpotDataSave>("SLOT_DATA");
        var spots = spotManager.spots;
        for (int i = 0; i < spotSaved.list.Count; i++)
        {
            if (spotSaved.list[i].catLevel > 0)
            {
                var spot = spots.Find(x=>x.ID == spotSaved.list[i].id);
                // The spot is activated before the assign event, since Spot only fetches its level
                // label in OnEnable.
                spot.gameObject.SetActive(true);
                var newCat = PoolingSystem.Instance.CreateNewObjectInPool(PoolID.Cat).GetComponent<Cat>();
                newCat.isEgg = spotSaved.list[i].isEgg;
                newCat.SetLevel(spotSaved.list[i].catLevel);
                newCat.transform.position = spot.transform.position + new Vector3(0, 2.5f);
                MMEventManager.TriggerEvent(new MMAssignCatToSpotEvent(newCat, spot));
            }
        }
    }
}
