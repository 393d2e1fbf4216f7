/*
 * Grants gold as if time had passed: GoldController's average gold per second times timeToSkip, so
 * 12 per second over 60 seconds adds 720. NaughtyAttributes gives SkipTime an inspector button.
 */
using UnityEngine;
public class Skip : MonoBehaviour
{
    public int timeToSkip;
    GoldX2Data goldX2Data;
    GoldX5Data goldX5Data;
    void Start()
    {
        goldX2Data = gameObject.GetService<DataService>().GetSingleData<GoldX2Data>("X2_DATA");
        goldX5Data = gameObject.GetService<DataService>().GetSingleData<GoldX5Data>("X5_DATA");
    }
    [NaughtyAttributes.Button]
    public void SkipTime()
    {
        var avgGoldPerSecond = GoldController.Instance.CalculateGoldAvg();
        var skipGold = avgGoldPerSecond * timeToSkip;
        GoldController.Instance.AddGold(skipGold);
    }
}
