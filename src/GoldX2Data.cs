/// <summary>
/// Serializable state for the double-gold boost: its gem cost, the seconds each purchase adds,
/// whether it is active, and the remaining time capped at maxTime. Nothing in this class counts the
/// time down.
/// </summary>
[System.Serializable]
public class GoldX2Data
{
    public int diamondCost;

    public int time;

    public bool isX2Active;

    public float currentCoolDown;

    public float maxTime;

    public GoldX2Data(int diamondCost, int time, bool isX2Active, int currentCoolDown, float maxTime)
    {
        this.diamondCost = diamondCost;
        this.time = time;
        this.isX2Active = isX2Active;
        this.currentCoolDown = currentCoolDown;
        this.maxTime = maxTime;
    }

    public void AddTime()
    {
        // Example: 500 remaining plus a time of 300 gives 800, which is clamped to a maxTime of
        // 600.
        currentCoolDown += time;
        if (currentCoolDown > maxTime)
        {
            currentCoolDown = maxTime;
        }
        isX2Active = true;
    }

    public void SetTime(int newTime)
    {
        currentCoolDown = newTime;
        if (currentCoolDown > maxTime)
        {
            currentCoolDown = maxTime;
        }
        isX2Active = true;
    }

    public void Reset()
    {
        currentCoolDown = 0f;
        isX2Active = false;
    }
}
