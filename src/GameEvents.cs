/// <summary>
/// The game's events, sent through MMEventManager.
/// </summary>
public struct MMMoveCatEvent
{
    public Cat cat;
    public MMMoveCatEvent(Cat cat)
    {
        this.cat = cat;
    }
}
/// <summary>
/// Every enabled CatMovement hears it, but only the one holding this cat acts: it moves the cat
/// onto the spot, adds it there and, on a fishing spot, hands it to GoldController.
/// </summary>
public struct MMAssignCatToSpotEvent
{
    public Cat cat;
    public Spot spot;
    public MMAssignCatToSpotEvent(Cat cat, Spot spot)
    {
        this.cat = cat;
        this.spot = spot;
    }
}
/// <summary>
/// CatMovement sends it when a drag ends in the recycle bin or finds no spot and returns the cat to
/// its start spot, not after a drop on an empty spot.
/// </summary>
public struct MMFinishMoveCatEvent
{
}
public struct MMMergeCatEvent
{
}
public struct MMSwapCatEvent
{
}
public struct MMFinishMergeCatEvent
{
}
public struct MMUnlockCatEvent
{
    /// <summary>
    /// The level a merge reached when it is above the highest one recorded before.
    /// </summary>
    public int newLevel;
    public MMUnlockCatEvent(int newLevel)
    {
        this.newLevel = newLevel;
    }
}
public struct MMGoldChangeEvent
{
    public double newGold;
    public MMGoldChangeEvent(double newGold)
    {
        this.newGold = newGold;
    }
}
public struct MMGemChangeEvent
{
    public int gem;
    public MMGemChangeEvent(int gem)
    {
        this.gem = gem;
    }
}
public struct MMBuyCatEvent
{
    public Cat cat;
    public MMBuyCatEvent(Cat cat)
    {
        this.cat = cat;
    }
}
public struct MMOpenEggEvent
{
    public Cat cat;
    public MMOpenEggEvent(Cat cat)
    {
        this.cat = cat;
    }
}
public struct WatchAdsEvent
{
}
public struct BuyBoosterEvent
{
}
public enum GameArea
{
    Main,
    Room
}
public struct SlideCameraEvent
{
    public GameArea area;
    public SlideCameraEvent(GameArea area)
    {
        this.area = area;
    }
}
