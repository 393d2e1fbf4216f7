/*
 * Drives one mission row, showing the description, the progress count and bar, the reward amount
 * and icon, and either a claim button or a done tick. Setup binds the row to a mission definition
 * and its saved progress. Refresh sets what is visible from data.process, mission.target and
 * data.isClaimed, and it runs again on every enable. Claiming pays gems directly, or gold scaled
 * by a stored cat level, then marks the data claimed and spawns a coin effect at the button.
 * MissionPopup reads isFinished and isClaimed to order the rows.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MissionPanelUI : MonoBehaviour
{
	public Text description;

	public Text progressCountText;

	public Text rewardText;

	public Image rewardIcon;

	public GameObject completeIcon;

	public ProcessBarCustom processBarCustom;

	public Sprite diamonIcon;

	public Sprite goldIcon;

	public Button claimButton;

	private PlayerData playerData;

	private MissionData data;

	private Mission mission;

	private TemplateList templateList;

	private CatDataCollection catDataCollection;

	private int highestCat;

	private void OnEnable()
	{
		if (data != null)
		{
			Refresh();
		}
	}

	private void Start()
	{
		playerData = gameObject.GetService<DataService>().GetSingleData<PlayerData>("PLAYER_DATA");
		catDataCollection = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
	}

	public void Setup(Mission _mission, MissionData _data)
	{
		if (templateList == null)
		{
			templateList = gameObject.GetService<DataService>().GetSingleData<TemplateList>("TEMPLATE");
		}
		if (catDataCollection == null)
		{
			catDataCollection = gameObject.GetService<DataService>().GetSingleData<CatDataCollection>("CAT_DATA_COLLECTION");
		}
		// When SaveData.IsDifferenceDayMission() is true, the highest unlocked cat is stored under
		// TempHighCat. Otherwise the stored value is reused, defaulting to 1, so the gold scale
		// holds between those updates.
		if (SaveData.IsDifferenceDayMission())
		{
			PlayerPrefs.SetInt("TempHighCat", SaveData.HighestCatUnlock());
		}
		highestCat = PlayerPrefs.GetInt("TempHighCat", 1);
		data = _data;
		mission = _mission;
		description.text = mission.description;
		if (_mission.rewardType == RewardType.Gold)
		{
			rewardText.text = "" + templateList.ParseToString(GetGoldReward(mission.rewardValue));
		}
		else
		{
			rewardText.text = "" + mission.rewardValue;
		}
		if (mission.rewardType == RewardType.Diamonds)
		{
			rewardIcon.sprite = diamonIcon;
			claimButton.onClick.AddListener(delegate
			{
				AddDiamond(mission.rewardValue);
			});
		}
		if (mission.rewardType == RewardType.Gold)
		{
			rewardIcon.sprite = goldIcon;
			claimButton.onClick.AddListener(delegate
			{
				AddGold(mission.rewardValue);
			});
		}
		Refresh();
		rewardIcon.SetNativeSize();
	}

	private void Refresh()
	{
		progressCountText.text = data.process + "/" + mission.target;
		processBarCustom.SetCurrentProcess((float)data.process / mission.target);
		// A row counts as complete only when progress is at or past the target and above zero. For
		// example, 3 of 5 shows 3/5, a 0.6 bar and no button.
		if (data.process >= mission.target && data.process > 0)
		{
			if (data.isClaimed)
			{
				completeIcon.SetActive(value: true);
				claimButton.gameObject.SetActive(value: false);
			}
			else
			{
				completeIcon.SetActive(value: false);
				claimButton.gameObject.SetActive(value: true);
			}
		}
		else
		{
			completeIcon.SetActive(value: false);
			claimButton.gameObject.SetActive(value: false);
		}
	}

	private void AddGold(int value)
	{
		Singleton<GoldController>.Instance.AddGold(GetGoldReward(value));
		// The claimed flag is kept on the MissionData, which Refresh and the popup's sort both
		// read.
		data.isClaimed = true;
		GameObject go = Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.CollectCoin);
		go.transform.SetXY(claimButton.transform.position.x, claimButton.transform.position.y);
		go.transform.eulerAngles = new Vector2(-90f, 0f);
		completeIcon.SetActive(value: true);
		claimButton.gameObject.SetActive(value: false);
	}

	private void AddDiamond(int value)
	{
		playerData.Gem += value;
		MMEventManager.TriggerEvent(new MMGemChangeEvent(playerData.Gem));
		data.isClaimed = true;
		GameObject go = Singleton<PoolingSystem>.Instance.CreateNewObjectInPool(PoolID.CollectCoin);
		go.transform.SetXY(claimButton.transform.position.x, claimButton.transform.position.y);
		go.transform.eulerAngles = new Vector2(-90f, 0f);
		completeIcon.SetActive(value: true);
		claimButton.gameObject.SetActive(value: false);
	}

	private int GetGoldReward(int value)
	{
		// Gold scales with the capacity of the collection entry at index highestCat and has a
		// floor of 20000. A value of 2 on a capacity of 5000 gives 10000, so 20000 is paid.
		double reward = value * catDataCollection.list[highestCat].GetGoldCapacity();
		if (reward < 20000.0)
		{
			return 20000;
		}
		return (int)reward;
	}

	public bool isFinished()
	{
		return data.process >= mission.target;
	}

	public bool isClaimed()
	{
		return data.isClaimed;
	}
}
