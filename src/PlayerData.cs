using System.Collections.Generic;

/// <summary>
/// The player's saved progress, written as PData.json.
/// </summary>
public class PlayerData
{
    public double Gold;
    public int Gem;
    public int timeX2;
    public List<int> spotsUnlocked;
    public List<string> boostersUnlocked = new List<string>();
    public int fishingEarnLevel;
    public int discountShopLevel;
    /// <summary>
    /// Gold purchases per cat level, indexed by level.
    /// </summary>
    public List<int> catShoppingTimes = new List<int>();

    public void AddShoppingTimes(int level)
    {
        while (catShoppingTimes.Count <= level)
        {
            catShoppingTimes.Add(0);
        }
        catShoppingTimes[level]++;
    }
}
