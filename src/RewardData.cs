/// <summary>
/// Pairs a reward item type with its amount for RewardPopup.
/// </summary>
public struct RewardData
{
	public RewardItem item;

	public int value;

	public RewardData(RewardItem item, int value)
	{
		this.item = item;
		this.value = value;
	}
}
