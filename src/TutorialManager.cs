using UnityEngine;

/// <summary>
/// Keeps which tutorial steps are finished in PlayerPrefs. Step 2 is the first merge.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
    public const int FIRST_MERGE = 2;

    private void Awake()
    {
        // Nothing is saved or restored before the first merge, so a start before it is a new
        // game, whose first quick buy is free again.
        if (!isFinish(FIRST_MERGE))
        {
            SaveData.ResetFirstBuy();
        }
    }

    public bool isFinish(int step)
    {
        return PlayerPrefs.GetInt("Tutorial_" + step) == 1;
    }

    public void Finish(int step)
    {
        PlayerPrefs.SetInt("Tutorial_" + step, 1);
    }
}
